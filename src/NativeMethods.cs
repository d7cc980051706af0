using System.Drawing;

/// <summary>
/// Text drawing helpers, done with System.Drawing's DrawString.
/// </summary>
static class NativeMethods
{
    /// <summary>
    /// Draws the text in black with the given alpha (0-255).
    /// </summary>
    public static void Text(Graphics g, Font font, string text, int x, int y, int alpha)
    {
        using (var brush = new SolidBrush(Color.FromArgb(alpha, Color.Black)))
        {
            g.DrawString(text, font, brush, x, y);
        }
    }

    public static void Text(Graphics g, string text, float x, float y, Brush brush)
    {
        g.DrawString(text, Constants.font14, brush, x, y);
    }

    public static void TextUnderline(Graphics g, string text, float x, float y, Brush brush)
    {
        using (var font = new Font(Constants.font14, FontStyle.Underline))
        {
            g.DrawString(text, font, brush, x, y);
        }
    }
}
