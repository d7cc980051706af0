using System;
using System.Drawing;

/// <summary>
/// Fonts and shared values used by GeDo and GTextPanelLined.
/// </summary>
static class Constants
{
    public static readonly Font font14 = new Font(FontFamily.GenericSansSerif, 14f);
    public static readonly Font font10 = new Font(font14.FontFamily, 10f);
    /// <summary>
    /// Alpha of text shadows, from 0 to 1.
    /// </summary>
    public static readonly float TextTransparency = 0.3f;
    public static readonly Random random = new Random();
}
