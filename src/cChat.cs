/*
 * Parses chat text marked up with paired tags such as <Bold>…</Bold> into positioned pieces, then
 * draws them with per-tag colours, fonts and clickable links. BuildString resets a cursor (line
 * index and x offset) and calls BuildWord repeatedly. Each call consumes a tag at the start of the
 * remaining string, emits the plain text up to the nearest tag, or emits the plain remainder.
 * Every step appends GeDoString pieces and advances the cursor by widths measured on a private 1x1
 * bitmap surface. DrawGedo then walks the pieces relative to a given origin. Callers must call
 * BuildString before drawing, and must update mouseX, mouseY and Click before each DrawGedo so
 * that link hover and release clicks work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

/// <summary>
/// Binds a link target to a handler: DrawGedo compares ID with the whole link text, '#' included,
/// and calls Event with the clicked GeDoString as sender.
/// </summary>
public class GeDoEvent
{
    public string ID;
    public EventHandler Event;
}
/// <summary>
/// An instance keeps one parsed text at a time; each BuildString replaces the pieces, and the
/// brushes, bitmap and measuring Graphics it creates stay alive until Dispose.
/// </summary>
class GeDo : IDisposable
{
    /// <summary>
    /// Set by BuildString to the input after line breaks are normalised; parsing works on the copy
    /// in _str, not on this field.
    /// </summary>
    public string Text;
    public List<GeDoEvent> GeDoEvents;
    /// <summary>
    /// Pieces in the order they were parsed; each carries its own pixel offsets, so DrawGedo can
    /// place them at any origin without re-measuring the layout.
    /// </summary>
    List<GeDoString> gedoLine = new List<GeDoString>();
    /// <summary>
    /// Current mouse-button state, set by the caller before each DrawGedo; a link fires when this
    /// turns false while the pointer is over it.
    /// </summary>
    public bool Click;
    /// <summary>
    /// Value of Click at the end of the previous DrawGedo, used to detect the change from pressed
    /// to released.
    /// </summary>
    bool clicked = false;
    /// <summary>
    /// Pointer position in the same coordinate space as the posX and posY passed to DrawGedo.
    /// </summary>
    public int mouseX;
    public int mouseY;
    private readonly Graphics g;
    private readonly GeDoType[] tags;
    private string _str;
    /// <summary>
    /// Line index of the build cursor, reset to 0 by BuildString and incremented once per '\n'
    /// consumed.
    /// </summary>
    private int line;
    const int LineHeight = 30;
    private readonly SolidBrush brushBlack = new SolidBrush(Color.Black);
    readonly Bitmap bitmap;
    /// <summary>
    /// Horizontal cursor in pixels on the current line, where the next piece starts. It goes back
    /// to 0 at each line break and then takes the width of the text after the break.
    /// </summary>
    private float TextW;

    /// <summary>
    /// Describes one recognised opening tag. Pos is scratch space that First overwrites on every
    /// call with the tag's index in _str, or -1.
    /// </summary>
    private class GeDoType
    {
        public int Pos;
        public string Text;
        public bool Link;
        public GeDoString.Type Type;
    }

    public GeDo()
    {
        Text = null;
        GeDoEvents = new List<GeDoEvent>();
        // The 1x1 bitmap exists only to give g, a Graphics used to measure text widths while
        // building; nothing is drawn on it.
        bitmap = new Bitmap(1, 1);
        g = Graphics.FromImage(bitmap);
        // Every tag listed here must also have a BuildPart or BuildLinkPart branch in
        // BuildWord; BuildPostPart depends on that to make progress.
        tags = new GeDoType[] {
            new GeDoType() { Text = "<Bold>", Type = GeDoString.Type.Bold },
            new GeDoType() { Text = "<Italic>", Type = GeDoString.Type.Italic },
            new GeDoType() { Text = "<Underline>", Type = GeDoString.Type.Underline },
            new GeDoType() { Text = "<Random>", Type = GeDoString.Type.Random },
            new GeDoType() { Text = "<Mark>", Type = GeDoString.Type.Mark },
            new GeDoType() { Text = "<Blue>", Type = GeDoString.Type.Blue },
            new GeDoType() { Text = "<Green>", Type = GeDoString.Type.Green },
            new GeDoType() { Text = "<Red>", Type = GeDoString.Type.Red },
            new GeDoType() { Text = "<Brown>", Type = GeDoString.Type.Brown },
            new GeDoType() { Text = "<Yellow>", Type = GeDoString.Type.Yellow },
            new GeDoType() { Text = "<Link>", Link = true, Type = GeDoString.Type.Link },
            new GeDoType() { Text = "<Gold>", Type = GeDoString.Type.Gold },
            new GeDoType() { Text = "<Pink>", Type = GeDoString.Type.Pink },
            new GeDoType() { Text = "<Purple>", Type = GeDoString.Type.Purple },
            new GeDoType() { Text = "<Teal>", Type = GeDoString.Type.Teal },
            new GeDoType() { Text = "<Gray>", Type = GeDoString.Type.Gray },
            new GeDoType() { Text = "<LightBlue>", Type = GeDoString.Type.LightBlue },
            new GeDoType() { Text = "<LightGreen>", Type = GeDoString.Type.LightGreen },
            new GeDoType() { Text = "<Orange>", Type = GeDoString.Type.Orange },
            new GeDoType() { Text = "<DarkRed>", Type = GeDoString.Type.DarkRed },
            new GeDoType() { Text = "<DarkGreen>", Type = GeDoString.Type.DarkGreen },
            new GeDoType() { Text = "<DarkBlue>", Type = GeDoString.Type.DarkBlue },
            new GeDoType() { Text = "<DarkGray>", Type = GeDoString.Type.DarkGray },
            new GeDoType() { Text = "<Animated>", Type = GeDoString.Type.Animated },
            new GeDoType() { Text = "<DownIndex>", Type = GeDoString.Type.DownIndex }
        };
        // Width of a single space less 2. Advances are measured as the width of the text plus a
        // space, minus spaceW: if "ab " measures 30 and spaceW is 6, the cursor moves 24.
        spaceW = g.MeasureString(" ", Constants.font14).Width - 2;
        SolidBrushGreen = new SolidBrush(Color.FromArgb(32, 128, 0));
        SolidBrushRed = new SolidBrush(Color.FromArgb(255, 0, 0));
        SolidBrushBlack = new SolidBrush(Color.Black);
    }
    /// <summary>
    /// Returns the opening tag that appears earliest anywhere in the remaining text, or the empty
    /// string when none appears. Closing tags and unknown tags are not searched for, so they stay
    /// as plain text.
    /// </summary>
    private string First()
    {
        // Sentinel larger than any realistic index, so a tag found in the string replaces it.
        int f = 32000000;
        string res = "";
        for (int i = 0; i < tags.Length; i++)
        {
            GeDoType val = tags[i];
            val.Pos = _str.IndexOf(val.Text);
            if (val.Pos != -1)
            {
                if (val.Pos < f)
                {
                    f = val.Pos;
                    res = val.Text;
                }
            }

        }
        return res;
    }
    private void BuildWord()
    {
        // Each call consumes a prefix of _str. These branches only match a tag at index 0, and
        // their order does not matter because every tag ends in '>' and so no two tags can match
        // the same start.
        if (BuildPart("Bold", GeDoString.Type.Bold)) return;
        if (BuildLinkPart("Link", GeDoString.Type.Link)) return;
        if (BuildPart("Blue", GeDoString.Type.Blue)) return;
        if (BuildPart("Green", GeDoString.Type.Green)) return;
        if (BuildPart("Red", GeDoString.Type.Red)) return;
        if (BuildPart("DarkBlue", GeDoString.Type.DarkBlue)) return;
        if (BuildPart("DarkGray", GeDoString.Type.DarkGray)) return;
        if (BuildPart("DarkGreen", GeDoString.Type.DarkGreen)) return;
        if (BuildPart("DarkRed", GeDoString.Type.DarkRed)) return;
        if (BuildPart("LightBlue", GeDoString.Type.LightBlue)) return;
        if (BuildPart("LightGreen", GeDoString.Type.LightGreen)) return;
        if (BuildPart("Orange", GeDoString.Type.Orange)) return;
        if (BuildPart("Gold", GeDoString.Type.Gold)) return;
        if (BuildPart("Gray", GeDoString.Type.Gray)) return;
        if (BuildPart("Pink", GeDoString.Type.Pink)) return;
        if (BuildPart("Purple", GeDoString.Type.Purple)) return;
        if (BuildPart("Teal", GeDoString.Type.Teal)) return;
        if (BuildPart("Yellow", GeDoString.Type.Yellow)) return;
        if (BuildPart("Brown", GeDoString.Type.Brown)) return;
        if (BuildPart("Underline", GeDoString.Type.Underline)) return;
        if (BuildPart("Italic", GeDoString.Type.Italic)) return;
        if (BuildPart("Mark", GeDoString.Type.Mark)) return;
        if (BuildPart("Animated", GeDoString.Type.Animated)) return;
        if (BuildPart("Random", GeDoString.Type.Random)) return;
        if (BuildPart("DownIndex", GeDoString.Type.DownIndex)) return;
        // Tags only reach this point when they are not at index 0, since index 0 would have
        // matched above. A tag listed in tags without a branch above would leave _str unchanged
        // here and make BuildString loop forever.
        string text = First();

        if (text != "")
        {
            BuildPostPart(text);
        }
        else
        {
            // No tags remain, so the rest becomes plain pieces, one per line: the first continues
            // at the cursor's X and the others start at X 0 on new lines.
            if (_str.Contains('\n'))
            {
                _str = _str.Replace(Environment.NewLine, "\n");
                string[] array = _str.Split(new char[] { '\n' });
                for (int i = 0; i < array.Length; i++)
                {

                    if (i == 0)
                    {
                        gedoLine.Add(
                            new GeDoString()
                            {
                                type = GeDoString.Type.None,
                                Text = array[i],
                                LineD = line * LineHeight,
                                Line = line,
                                X = TextW
                            });
                        line++;
                        TextW = 0;
                    }
                    else
                    {
                        if (i == array.Length - 1)
                        {
                            gedoLine.Add(new GeDoString()
                            {
                                type = GeDoString.Type.None,
                                Text = array[i],
                                LineD = line * LineHeight,
                                Line = line,
                                X = 0
                            });
                            // The last segment ends the parse: it stays on the current line
                            // without incrementing line, and _str is emptied so BuildString's loop
                            // stops.
                            TextW = g.MeasureString(array[i] + " ", Constants.font14).Width - spaceW;
                            _str = "";
                            return;
                        }
                        else
                        {
                            gedoLine.Add(
                                new GeDoString()
                                {
                                    type = GeDoString.Type.None,
                                    Text = array[i],
                                    LineD = line * LineHeight,
                                    Line = line,
                                    X = 0
                                });
                            line++;
                        }
                    }
                }
                _str = "";
            }
            else
            {
                // The piece's type is left at its default, None, so DrawGedo draws it in black
                // through the default branch.
                gedoLine.Add(new GeDoString()
                {
                    Text = _str,
                    Line = line,
                    LineD = line * LineHeight,
                    X = TextW
                });
                _str = "";
            }
        }
    }
    public void BuildString(string text)
    {
        gedoLine = new List<GeDoString>();
        // Environment.NewLine is turned into '\n' so the splitting below only has to handle one
        // line-break character.
        _str = Text = text.Replace(Environment.NewLine, "\n");
        line = 0;
        TextW = 0;
        while (_str != "") BuildWord();
    }
    /// <summary>
    /// Consumes a "&lt;strType&gt;…&lt;/strType&gt;" block at the start of _str and returns true,
    /// or returns false and changes nothing. Tags do not nest: the text up to the first matching
    /// closing tag, other tags included, becomes pieces of pieceType. Without a closing tag the
    /// rest of _str is consumed.
    /// </summary>
    bool BuildPart(string strType, GeDoString.Type pieceType)
    {
        if (_str.StartsWith("<" + strType + ">"))
        {
            // b is the opening tag's length and b + 1 is the closing tag's length; for "Red", b is
            // 5 ("<Red>") and "</Red>" is 6 long.
            int b = strType.Length + 2;
            string text;
            if (_str.Contains("</" + strType + ">"))
            {
                text = _str.Substring(b, _str.IndexOf("</" + strType + ">") - b);
                // Example: "<Red>ab</Red>cd" has the closing tag at 7, so the piece is
                // Substring(5, 2) = "ab" and _str becomes Substring(7 + 6) = "cd".
                _str = _str.Substring(_str.IndexOf("</" + strType + ">") + b + 1);
            }
            else
            {
                text = _str;
                _str = "";
            }
            // A block spanning lines is split into one piece per line, all with the same type. The
            // first continues at the cursor, later ones start at X 0, and the cursor ends after
            // the last line's width.
            if (text.Contains('\n'))
            {
                string[] array = text.Split(new char[] { '\n' });
                for (int i = 0; i < array.Length; i++)
                {

                    if (i == 0)
                    {
                        gedoLine.Add(new GeDoString() { type = pieceType, Text = array[i], Line = line, LineD = line * LineHeight, X = TextW });
                        line++;
                        TextW = 0;
                    }
                    else if (i == array.Length - 1)
                    {
                        gedoLine.Add(new GeDoString() { type = pieceType, Text = array[i], LineD = line * LineHeight, Line = line, X = 0 });
                        TextW = g.MeasureString(array[i] + " ", Constants.font14).Width - spaceW;
                    }
                    else
                    {
                        gedoLine.Add(new GeDoString() { type = pieceType, LineD = line * LineHeight, Text = array[i], Line = line, X = 0 });
                        line++;
                    }
                }
            }
            else
            {
                gedoLine.Add(
                    new GeDoString()
                    {
                        type = pieceType,
                        Text = text,
                        Line = line,
                        LineD = line * LineHeight,
                        X = TextW
                    });
                // DownIndex pieces are drawn in an 11 pt font, so their advance is measured in
                // that font and corrected by its own space width rather than by spaceW.
                if (pieceType == GeDoString.Type.DownIndex) using (var font11 = new Font(Constants.font14.FontFamily, 11f)) TextW += g.MeasureString(text + " ", font11).Width - g.MeasureString(" ", font11).Width;
                else TextW += g.MeasureString(text + " ", Constants.font14).Width - spaceW;
            }
            return true;
        }
        else return false;
    }
    /// <summary>
    /// Works like BuildPart but for link blocks: the piece gets a Link target and a Width, and line
    /// breaks inside the block are not split into separate lines.
    /// </summary>
    bool BuildLinkPart(string strType, GeDoString.Type pieceType)
    {
        if (_str.StartsWith("<" + strType + ">"))
        {
            int b = strType.Length + 2;
            string text;
            if (_str.Contains("</" + strType + ">"))
            {
                text = _str.Substring(b, _str.IndexOf("</" + strType + ">") - b);
                _str = _str.Substring(_str.IndexOf("</" + strType + ">") + b + 1);
            }
            else
            {
                text = _str;
                _str = "";
            }
            // A '|' separates the target from the label: "#help|Help" stores Link "#help" and
            // shows "Help".
            if (text.Contains('|'))
            {
                // Only parts[0] and parts[1] are used, so any text after a second '|' is ignored.
                string[] parts = text.Split(new char[] { '|' });
                // The advance is measured on the label alone. That width is also stored in Width.
                float labelW = g.MeasureString(parts[1] + " ", Constants.font14).Width - spaceW;
                gedoLine.Add(
                    new GeDoString()
                    {
                        type = pieceType,
                        Text = parts[1],
                        Link = parts[0],
                        Line = line,
                        LineD = line * LineHeight,
                        X = TextW,
                        Width = (int)labelW
                    });
                TextW += labelW;
            }
            else
            {
                // Without a '|', the shown text is also the target.
                float labelW = g.MeasureString(text + " ", Constants.font14).Width - spaceW;
                gedoLine.Add(
                    new GeDoString()
                    {
                        type = pieceType,
                        Text = text,
                        Link = text,
                        Line = line,
                        LineD = line * LineHeight,
                        X = TextW,
                        Width = (int)labelW
                    });
                TextW += labelW;
            }
            return true;
        }
        else return false;
    }
    /// <summary>
    /// Emits the plain text that precedes the nearest tag strType, then cuts _str so that tag sits
    /// at index 0 and the next BuildWord consumes it. Example: "ab&lt;Bold&gt;c&lt;/Bold&gt;" gives
    /// a plain "ab" piece and leaves "&lt;Bold&gt;c&lt;/Bold&gt;".
    /// </summary>
    void BuildPostPart(string strType)
    {
        string text = _str.Substring(0, _str.IndexOf(strType));
        if (text.Contains('\n'))
        {
            string[] array = text.Split(new char[] { '\n' });
            for (int i = 0; i < array.Length; i++)
            {
                if (i == 0)
                {
                    gedoLine.Add(new GeDoString() { Text = array[i], Line = line, X = TextW, LineD = line * LineHeight }) ;
                    line++;
                    TextW = 0;
                }
                else if (i == array.Length - 1)
                {
                    gedoLine.Add(new GeDoString() { Text = array[i], Line = line, LineD = line * LineHeight, X = 0 });
                    TextW = g.MeasureString(array[i], Constants.font14).Width;
                }
                else
                {
                    gedoLine.Add(new GeDoString() { Text = array[i], Line = line, LineD = line * LineHeight, X = 0 });
                    line++;
                }
            }
        }
        else
        {
            gedoLine.Add(
                new GeDoString()
                {
                    Text = text,
                    Line = line,
                    LineD = line * LineHeight,
                    X = TextW
                });
            TextW += g.MeasureString(text + " ", Constants.font14).Width - spaceW;
        }
        _str = _str.Substring(_str.IndexOf(strType));
    }
    /// <summary>
    /// Brushes reused across draws for green, red and the Animated style; Dispose releases them.
    /// </summary>
    readonly SolidBrush SolidBrushBlack;
    readonly SolidBrush SolidBrushGreen;
    readonly SolidBrush SolidBrushRed;
    /// <summary>
    /// Draws every piece at (posX + X, posY + LineD) in the style of its type, and handles link
    /// hover and clicks from mouseX, mouseY and Click. Call it after BuildString; before any build
    /// the piece list is empty and nothing is drawn.
    /// </summary>
    public void DrawGedo(Graphics gg, int posX, int posY)
    {
        gg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        gg.InterpolationMode = InterpolationMode.HighQualityBicubic;
        for (int i = 0; i < gedoLine.Count; i++)
        {
            GeDoString val = gedoLine[i];
            switch (val.type)
            {
                case GeDoString.Type.Green:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, SolidBrushGreen);
                    break;
                case GeDoString.Type.Animated:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, SolidBrushBlack);
                    break;
                case GeDoString.Type.Red:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, SolidBrushRed);
                    break;
                case GeDoString.Type.DarkRed:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(128, 0, 0)));
                    break;
                case GeDoString.Type.DarkGray:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(64, 64, 64)));
                    break;
                case GeDoString.Type.DarkBlue:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 0, 64)));
                    break;
                case GeDoString.Type.DarkGreen:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 64, 0)));
                    break;
                case GeDoString.Type.Random:
                    // Random gets a new colour on every call, with each channel from 0 to 254, so
                    // its text changes colour on each draw.
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(Constants.random.Next(255), Constants.random.Next(255), Constants.random.Next(255))));
                    break;
                case GeDoString.Type.Mark:
                    // Mark first fills a light-blue box that starts 1 px left of and above the
                    // text, is 2 px wider than the text's measured width and is 22 px tall, then
                    // draws the text on top in black.
                    gg.FillRectangle(new SolidBrush(Color.FromArgb(173, 216, 255)), new RectangleF(posX + val.X - 1, posY - 1 + val.LineD, (int)gg.MeasureString(val.Text, Constants.font14).Width + 2, 22));
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, brushBlack);
                    break;
                case GeDoString.Type.LightGreen:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 255, 0)));
                    break;
                case GeDoString.Type.LightBlue:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(128, 192, 255)));
                    break;
                case GeDoString.Type.Pink:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(255, 128, 172)));
                    break;
                case GeDoString.Type.Purple:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(255, 0, 255)));
                    break;
                case GeDoString.Type.Orange:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(255, 92, 0)));
                    break;
                case GeDoString.Type.Gray:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(128, 128, 128)));
                    break;
                case GeDoString.Type.Yellow:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(220, 220, 0)));
                    break;
                case GeDoString.Type.Blue:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 64, 224)));
                    break;
                case GeDoString.Type.Teal:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 128, 128)));
                    break;
                case GeDoString.Type.Italic:
                    using (var italic = new Font(Constants.font14, FontStyle.Italic)) NativeMethods.Text(gg, italic, val.Text, posX + (int)val.X, posY + val.LineD, 255);
                    break;
                case GeDoString.Type.Gold:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(120, 120, 0)));

                    break;
                case GeDoString.Type.DownIndex:
                    // Subscript text is drawn at 11 pt and shifted 8 px down from the top of the
                    // line.
                    using (var font11 = new Font(Constants.font10.FontFamily, 11f)) NativeMethods.Text(gg, font11, val.Text, posX + (int)val.X, posY + val.LineD + 8, 255);
                    break;
                case GeDoString.Type.Bold:
                    using (var bold = new Font(Constants.font14, FontStyle.Bold)) NativeMethods.Text(gg, bold, val.Text, posX + (int)val.X, posY + val.LineD, 255);
                    break;
                case GeDoString.Type.Underline:
                    NativeMethods.TextUnderline(gg, val.Text, posX + val.X, posY + val.LineD, brushBlack);

                    break;
                case GeDoString.Type.Link:
                    // Hover test: the pointer must be strictly inside a box that starts at the
                    // piece's origin, is as wide as the measured label and is 29 px tall, just
                    // under one LineHeight.
                    if ((mouseX > posX + val.X && mouseY > posY + val.LineD && mouseX < posX + val.X + (int)gg.MeasureString(val.Text, Constants.font14).Width && mouseY < posY + val.LineD + 29))
                    {
                        // While the button is held over the link it is drawn in a lighter blue; a
                        // hovered link that is not pressed uses a brighter blue than an idle one.
                        if (Click)
                        {
                            NativeMethods.TextUnderline(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(25, 125, 255)));
                        }
                        else
                        {
                            NativeMethods.TextUnderline(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(5, 60, 255)));
                        }
                        // A click is a release over the link: clicked holds the previous call's
                        // Click, so the link fires once when Click goes from true to false. Only
                        // the release position is checked, not where the press began. Resetting
                        // clicked stops a link drawn later in the same call from also firing.
                        if (clicked && !Click)
                        {
                            clicked = false;
                            // Links starting with '#' are internal: the first GeDoEvent whose ID
                            // equals the whole link runs, and if none matches nothing happens.
                            if (val.Link.StartsWith("#"))
                            {
                                for (int j = 0; j < GeDoEvents.Count; j++)
                                {
                                    GeDoEvent geDoEvent = GeDoEvents[j];
                                    if (geDoEvent.ID == val.Link)
                                    {
                                        geDoEvent.Event.Invoke(val, new EventArgs());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Any other link is opened as a web address. If WebAddress rejects
                                // it or it fails to start, an error message box is shown instead
                                // of the exception escaping the draw.
                                try
                                {
                                    System.Diagnostics.Process.Start(WebAddress(val.Link));
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Nejprve zkontrolujte zda se jedná o webovou adresu, pokud problém přetrvává zkuste přidat www, \"http://\" či \"https://\".\"", "Web nenalezen.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                    else
                    {
                        NativeMethods.TextUnderline(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(0, 0, 200)));
                    }

                    break;
                case GeDoString.Type.Brown:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, new SolidBrush(Color.FromArgb(128, 30, 0)));

                    break;
                default:
                    NativeMethods.Text(gg, val.Text, posX + val.X, posY + val.LineD, brushBlack);
                    break;
            }
        }
        // Storing this call's Click is what lets the next call detect a release.
        clicked = Click;
    }

    static string WebAddress(string link)
    {
        string url = link.StartsWith("www.") ? "http://" + link : link;
        // AbsoluteUri returns the normalised form, for example with a trailing '/' added after a
        // bare host.
        if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) return uri.AbsoluteUri;
        throw new ArgumentException(link);
    }

    /// <summary>
    /// Releases the measuring surface and the brushes. The instance cannot measure or draw
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        brushBlack.Dispose();
        SolidBrushBlack.Dispose();
        SolidBrushGreen.Dispose();
        SolidBrushRed.Dispose();
        g.Dispose();
        bitmap.Dispose();
    }
    readonly float spaceW;
}
/// <summary>
/// One drawable run of text produced by GeDo's build methods, positioned relative to the origin
/// passed to DrawGedo.
/// </summary>
public class GeDoString
{
    /// <summary>
    /// A new style needs an entry in GeDo's tags and a branch in BuildWord; for any look other than
    /// plain black it also needs a case in DrawGedo.
    /// </summary>
    public enum Type
    {
        None,
        Bold,
        Italic,
        Underline,
        Link,
        Animated,
        Gray,
        LightGreen,
        Red,
        Blue,
        Purple,
        Teal,
        Pink,
        LightBlue,
        Gold,
        Green,
        Yellow,
        Orange,
        Brown,
        Mark,
        Random,
        DarkRed,
        DarkBlue,
        DarkGreen,
        DarkGray,
        DownIndex
    }
    public Type type;

    public string Text;
    /// <summary>
    /// Target of a Link piece, either a '#' event ID or a web address; null for other types.
    /// </summary>
    public string Link;
    /// <summary>
    /// Label width in pixels, set only for Link pieces.
    /// </summary>
    public int Width;
    public int timer;
    /// <summary>
    /// Pixel offset from the left of the draw origin.
    /// </summary>
    public float X;
    public int Line;
    /// <summary>
    /// Pixel offset from the top of the draw origin, set by GeDo as Line times LineHeight.
    /// </summary>
    public int LineD;
}
