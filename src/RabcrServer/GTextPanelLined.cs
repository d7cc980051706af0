/*
 * Draws the control's Text horizontally centred at the top, with a 2 px black rule on each side at
 * half the text height, each followed by a translucent shadow copy. The rules stop 5 px short of
 * the text, and OnResize invalidates the control so the layout follows the new width.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RabcrServer
{
    // Text lined panel
    public class GTextPanelLined : Control
    {
        public GTextPanelLined()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // A transparent BackColor is accepted only because SupportsTransparentBackColor was
            // enabled just before; without that style WinForms rejects the colour.
            BackColor = Color.Transparent;
        }

        bool center = true;
        public bool Center
        {
            get => center;
            set
            {
                center = value;
                Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;

            int TextW = (int)g.MeasureString(Text, Constants.font14).Width;
            int TextH = (int)g.MeasureString(Text, Constants.font14).Height;

            
            using var pen = new Pen(Color.Black, 2);
            // With Width 200 and TextW 60, the left rule runs from x 0 to 200/2 - 60/2 - 5 = 65
            // and the right one from 135 to 200, leaving a 5 px gap on each side of the text.
            g.DrawLine(pen,new Point(0, TextH / 2),new Point(Width / 2 - TextW / 2 - 5, TextH / 2));
            g.DrawLine(pen, new Point(Width / 2 + TextW / 2 + 5, TextH / 2), new Point(Width,TextH / 2));
            // Shadow copies are offset 1 px right and down. Their alpha is TextTransparency
            // scaled to 0-255.
            using var shadow = new Pen(Color.FromArgb(((int)(Constants.TextTransparency * 255)),0,0,0), 2);
            g.DrawLine(shadow, new Point(Width / 2 + TextW / 2 + 5+1, TextH / 2+1), new Point(Width+1, TextH / 2+1));
            g.DrawLine(shadow, new Point(1, TextH / 2 + 1), new Point(Width / 2 - TextW / 2 - 5 + 1, TextH / 2 + 1));

            NativeMethods.Text(g,Constants.font14, Text, Width / 2 - TextW / 2, 0, 255);
        }
    }
}
