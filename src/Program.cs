using System;
using System.Windows.Forms;
using RabcrServer;
using rabcrClient;

static class Program
{
    [STAThread]
    static void Main()
    {
        Log.Init();
        Application.Run(new ChatForm());
    }
}

/// <summary>
/// The chat window: a lined caption, the chat text drawn by GeDo once a frame, and a box to type a
/// line into. Links to "#clear" empty the chat. Mouse presses repaint at once, so that GeDo sees
/// even a short click as press-then-release.
/// </summary>
class ChatForm : Form
{
    readonly GeDo gedo = new GeDo();
    readonly GTextPanelLined caption = new GTextPanelLined() { Dock = DockStyle.Top, Height = 30, Text = "Chat" };
    readonly TextBox input = new TextBox() { Dock = DockStyle.Bottom };
    readonly Timer timer = new Timer() { Interval = 30 };

    public ChatForm()
    {
        Text = Global.GameName + " " + Version.This;
        DoubleBuffered = true;
        Controls.Add(caption);
        Controls.Add(input);
        gedo.GeDoEvents.Add(new GeDoEvent() { ID = "#clear", Event = (s, e) => gedo.BuildString("") });
        input.KeyDown += Input_KeyDown;
        timer.Tick += (s, e) => Invalidate();
        timer.Start();
    }

    void Input_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
        e.SuppressKeyPress = true;
        Log.WriteLine(input.Text);
        gedo.BuildString(string.IsNullOrEmpty(gedo.Text) ? input.Text : gedo.Text + "\n" + input.Text);
        input.Text = "";
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        gedo.mouseX = e.X;
        gedo.mouseY = e.Y;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        gedo.Click = true;
        Refresh();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        gedo.Click = false;
        Refresh();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        gedo.DrawGedo(e.Graphics, 10, caption.Bottom + 5);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        timer.Stop();
        gedo.Dispose();
        base.OnFormClosed(e);
    }
}
