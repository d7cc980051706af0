/*
 * Checks GeDo by drawing markup onto white bitmaps and reading back pixels. A red tag must give
 * red ink, and text after a tag that spans two lines must go on after that tag's second line. A
 * target-label link must take only its label's width, and a # link must fire its event once per
 * press and release over it, and only if its ID is registered.
 */
using System.Drawing;
using Xunit;

public class GeDoTests
{
    /// <summary>
    /// Draws the text with GeDo at (0, 0) on white, as the window does.
    /// </summary>
    static Bitmap Draw(GeDo gedo, string text)
    {
        var bitmap = new Bitmap(300, 60);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            gedo.BuildString(text);
            gedo.DrawGedo(g, 0, 0);
        }
        return bitmap;
    }

    /// <summary>
    /// The x of the rightmost drawn pixel in the rows of the given line (30 px each), or -1.
    /// </summary>
    static int RightmostInk(Bitmap bitmap, int line)
    {
        // Scans from the right edge inward, so the first pixel found with a channel sum under 600
        // is the line's rightmost ink.
        for (int x = bitmap.Width - 1; x >= 0; x--)
            for (int y = line * 30; y < line * 30 + 30; y++)
            {
                Color c = bitmap.GetPixel(x, y);
                if (c.R + c.G + c.B < 600) return x;
            }
        return -1;
    }

    [Fact]
    public void TaggedTextIsColouredAndFollowsItsLastLine()
    {
        using (var gedo = new GeDo())
        {
            using (Bitmap red = Draw(gedo, "<Red>Red</Red>"))
            {
                bool found = false;
                for (int x = 0; x < red.Width; x++)
                    for (int y = 0; y < 30; y++)
                    {
                        Color c = red.GetPixel(x, y);
                        found |= c.R > 200 && c.G < 80 && c.B < 80;
                    }
                Assert.True(found);
            }
            using (Bitmap span = Draw(gedo, "<Blue>aaaaaaaa\nb</Blue>"))
            using (Bitmap after = Draw(gedo, "<Blue>aaaaaaaa\nb</Blue> c"))
            {
                Assert.Equal(RightmostInk(span, 0), RightmostInk(after, 0));
                Assert.True(RightmostInk(after, 1) > RightmostInk(span, 1));
                Assert.True(RightmostInk(after, 1) < RightmostInk(span, 0));
            }
        }
    }

    [Fact]
    public void PieceAfterTargetLabelLinkStartsAfterTheLabel()
    {
        using (var gedo = new GeDo())
        using (Bitmap labelled = Draw(gedo, "<Link>#shop|Shop</Link> next"))
        using (Bitmap plain = Draw(gedo, "<Link>Shop</Link> next"))
        {
            // The labelled link must end where a plain link with the same label does, give or take
            // one pixel, so the #shop target takes no width.
            Assert.InRange(RightmostInk(labelled, 0), RightmostInk(plain, 0) - 1, RightmostInk(plain, 0) + 1);
        }
    }

    [Fact]
    public void HashLinkFiresOnPressThenReleaseOverIt()
    {
        int fired = 0;
        using (var gedo = new GeDo())
        using (var bitmap = new Bitmap(300, 60))
        using (var g = Graphics.FromImage(bitmap))
        {
            gedo.GeDoEvents.Add(new GeDoEvent() { ID = "#a", Event = (s, e) => fired++ });
            void Frame(int mouseX, bool click)
            {
                gedo.mouseX = mouseX;
                gedo.mouseY = 10;
                gedo.Click = click;
                gedo.DrawGedo(g, 50, 0);
            }
            gedo.BuildString("<Link>#a|go there</Link>");
            Frame(60, true);
            Frame(60, false);
            // A second frame after the release must not fire the event again.
            Frame(60, false);
            Assert.Equal(1, fired);

            Frame(60, true);
            // Releasing at x 5, left of the link drawn from x 50, must not fire.
            Frame(5, false);
            Assert.Equal(1, fired);

            // #b has no registered event, so clicking it leaves the count at 1.
            gedo.BuildString("<Link>#b|go there</Link>");
            Frame(60, true);
            Frame(60, false);
            Assert.Equal(1, fired);
        }
    }
}
