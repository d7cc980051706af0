/*
 * Drives a shown ChatForm end to end: it points the log at a fresh temporary folder, types a link
 * line and presses Enter, checks the log file, the emptied box and new ink in the chat area, then
 * clicks the link and checks that the chat area is white again. The protected handlers are raised
 * through reflection, not by real input.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using rabcrClient;
using Xunit;

/// <summary>
/// Shares the Log collection with LogTests, so the two tests that set Setting.Path and call
/// Log.Init do not run at the same time.
/// </summary>
[Collection("Log")]
public class ChatFormTests
{
    /// <summary>
    /// OnKeyDown and the mouse handlers are protected, so they are looked up on Control and invoked
    /// with one event-args argument.
    /// </summary>
    static void Raise(Control control, string method, object args)
    {
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { args });
    }

    /// <summary>
    /// Whether anything but white is drawn in the chat area, below the caption.
    /// </summary>
    static bool ChatDrawn(Form form, int top)
    {
        using (var bitmap = new Bitmap(form.Width, form.Height))
        {
            form.DrawToBitmap(bitmap, new Rectangle(0, 0, form.Width, form.Height));
            // Only the first 200 columns and the 30 rows from top are scanned, and a pixel with
            // brightness under 0.8 counts as drawn.
            for (int x = 0; x < 200; x++)
                for (int y = top; y < top + 30; y++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.8f) return true;
        }
        return false;
    }

    [Fact]
    public void TypedLineIsLoggedAndShownAndItsClearLinkEmptiesTheChat()
    {
        Setting.Path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
        Log.Init();
        using (var form = new ChatForm() { BackColor = Color.White, Width = 400, Height = 200 })
        {
            Assert.Equal(Global.GameName + " " + Version.This, form.Text);
            form.Show();
            int top = form.Controls.OfType<RabcrServer.GTextPanelLined>().Single().Bottom + 5;
            TextBox box = form.Controls.OfType<TextBox>().Single();
            Assert.False(ChatDrawn(form, top));

            box.Text = "<Link>#clear|clear</Link>";
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal("", box.Text);
            // Setting.Path is a new random folder, so the first file under Logs is this run's log.
            string log = File.ReadAllText(Directory.GetFiles(Setting.Path + "Logs")[0]);
            Assert.EndsWith("\r\n<Link>#clear|clear</Link>", log);
            Assert.True(ChatDrawn(form, top));

            Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 20, top + 10, 0));
            Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, top + 10, 0));
            Raise(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, top + 10, 0));
            // Press and release at one point over the link fire #clear, which empties the chat.
            Assert.False(ChatDrawn(form, top));
        }
    }
}
