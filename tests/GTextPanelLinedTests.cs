/*
 * Renders a 300 by 40 caption titled Chat and checks that the rule at half the text height is
 * black near both edges but not just beside the centred text, whose width is measured in the same
 * 14-point font.
 */
using System.Drawing;
using RabcrServer;
using Xunit;

public class GTextPanelLinedTests
{
    [Fact]
    public void RulesAtHalfTheCaptionHeightLeaveTheCaptionFree()
    {
        var panel = new GTextPanelLined() { Width = 300, Height = 40, Text = "Chat", BackColor = Color.White };
        using (var bitmap = new Bitmap(300, 40))
        using (var g = Graphics.FromImage(bitmap))
        {
            panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 300, 40));
            SizeF size = g.MeasureString("Chat", Constants.font14);
            int y = (int)size.Height / 2, textW = (int)size.Width;
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, y).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(290, y).ToArgb());
            // 150 is the panel's centre, so 2 px past half the text width must still be in the
            // gap.
            Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(150 - textW / 2 - 2, y).ToArgb());
            Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(150 + textW / 2 + 2, y).ToArgb());
        }
    }
}
