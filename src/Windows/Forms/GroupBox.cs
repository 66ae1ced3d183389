/*
 * Owner-drawn group container that paints its caption at the top left and a border whose top edge
 * sits at half the caption height, broken around the text. OnPaint clears the whole area with
 * BackColor, draws the caption with a brush kept in step with ForeColor, then draws single or 3D
 * border lines chosen by BorderStyle. Resizing or changing the style invalidates so the lines
 * follow. The constructor also records a native window handle through mouse capture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brarira.Windows.Forms
{
  /// <summary>
  /// Container that draws its caption at the top left, with the border broken around the text.
  /// </summary>
  public class GroupBox : ContainerControl
  {
    private SolidBrush brushText;
    private Pen penBorderSingle = new Pen(System.Drawing.SystemColors.WindowFrame);
    private Pen penBorder3DDark = new Pen(System.Drawing.SystemColors.ControlDark);
    private Pen penBorder3DLight = new Pen(System.Drawing.SystemColors.ControlLight);
    private BorderStyle borderStyle;
    /// <summary>
    /// _offset is where the top border stops before the caption gap; _space pads each side of the
    /// caption. With a caption 50 pixels wide, the gap spans x 8 to 66 and the text 12 to 62.
    /// </summary>
    private int _offset = 8;
    private int _space = 4;
    private IntPtr m_hWnd = IntPtr.Zero;
    private string m_name = "";

    [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetCapture", SetLastError = true)]
    private static extern IntPtr GetCapture();

    public GroupBox()
    {
      brushText = new SolidBrush(this.ForeColor);
      // While this control holds mouse capture, GetCapture returns the capturing window, which is
      // this control's own; capture is released straight after.
      this.Capture = true;
			this.m_hWnd = GetCapture();
      this.Capture = false;
    }

    ~GroupBox()
    {
      this.brushText.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      // Closing the form disposes this control and skips the finalizer, so the brush goes here too.
      if (disposing)
      {
        this.brushText.Dispose();
        this.penBorderSingle.Dispose();
        this.penBorder3DDark.Dispose();
        this.penBorder3DLight.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Left empty because OnPaint clears the whole area itself, so the background is not painted
    /// twice.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.Clear(this.BackColor);
      // The measured height sets the y of the top border: Convert.ToInt32 rounds, so a
      // 13-pixel-high caption puts the line at y 6, as 6.5 rounds to even.
      SizeF size = e.Graphics.MeasureString(this.Text, this.Font);
      e.Graphics.DrawString(this.Text, this.Font, this.brushText, _offset + _space, 0.0f);
      // BorderStyle.None, the field's default, matches no case, so only the caption is drawn.
      switch (this.borderStyle)
      {
        case BorderStyle.FixedSingle:
          e.Graphics.DrawLine(penBorderSingle, 0,
              Convert.ToInt32(size.Height / 2),
              _offset,
              Convert.ToInt32(size.Height / 2));

          // Resumes the top edge past the caption plus one _space of padding and runs to the right
          // edge.
          e.Graphics.DrawLine(
              this.penBorderSingle,
              _offset + _space * 2 + Convert.ToInt32(size.Width),
              Convert.ToInt32(size.Height / 2),
              this.Width - 1,
              Convert.ToInt32(size.Height / 2));

          e.Graphics.DrawLine(
              this.penBorderSingle,
              this.Width - 1,
              Convert.ToInt32(size.Height / 2),
              this.Width - 1,
              this.Height - 1);

          e.Graphics.DrawLine(
              this.penBorderSingle,
              0,
              this.Height - 1,
              this.Width - 1,
              this.Height - 1);

          e.Graphics.DrawLine(
              this.penBorderSingle,
              0,
              Convert.ToInt32(size.Height / 2),
              0,
              this.Height - 1);

          break;

        case BorderStyle.Fixed3D:
          // Each edge is drawn twice, a dark line and a light line one pixel to the right of or
          // below it, for an etched look; the dark rectangle stops at Width-2 and Height-2 so the
          // light one fits outside it.
          e.Graphics.DrawLine(
              this.penBorder3DDark,
              0,
              Convert.ToInt32(size.Height / 2),
              _offset,
              Convert.ToInt32(size.Height / 2));

          e.Graphics.DrawLine(
              penBorder3DLight,
              1,
              Convert.ToInt32(size.Height / 2) + 1,
              _offset,
              Convert.ToInt32(size.Height / 2) + 1);

          e.Graphics.DrawLine(
              this.penBorder3DDark,
              _offset + _space * 2 + Convert.ToInt32(size.Width),
              Convert.ToInt32(size.Height / 2),
              this.Width - 2,
              Convert.ToInt32(size.Height / 2));

          e.Graphics.DrawLine(
              this.penBorder3DLight,
              _offset + _space * 2 + Convert.ToInt32(size.Width),
              Convert.ToInt32(size.Height / 2) + 1,
              this.Width - 3,
              Convert.ToInt32(size.Height / 2) + 1);

          e.Graphics.DrawLine(
              this.penBorder3DDark,
              this.Width - 2,
              Convert.ToInt32(size.Height / 2),
              this.Width - 2,
              this.Height - 2);

          e.Graphics.DrawLine(
              this.penBorder3DLight,
              this.Width - 1,
              Convert.ToInt32(size.Height / 2) + 1,
              this.Width - 1,
              this.Height - 1);

          e.Graphics.DrawLine(
              this.penBorder3DDark,
              0,
              this.Height - 2,
              this.Width - 2,
              this.Height - 2);

          e.Graphics.DrawLine(
              this.penBorder3DLight,
              1,
              this.Height - 1,
              this.Width - 1,
              this.Height - 1);

          e.Graphics.DrawLine(
              this.penBorder3DDark,
              0,
              Convert.ToInt32(size.Height / 2),
              0,
              this.Height - 2);

          e.Graphics.DrawLine(
              this.penBorder3DLight,
              1,
              Convert.ToInt32(size.Height / 2) + 1,
              1,
              this.Height - 3);
          break;
      }
      base.OnPaint(e);
    }


    protected override void OnResize(EventArgs e)
    {
      // Border lines are placed from Width and Height, so the whole control is repainted on every
      // size change.
      this.Invalidate();
      base.OnResize(e);
    }

		public IntPtr hWnd
		{
			get
			{
				return this.m_hWnd;
			}
	}
  public string Name
  {
      get
      {
          return this.m_name;
      }
      set
      {
          this.m_name = value;
      }
  }
    public override Color ForeColor
    {
      get
      {
        return base.ForeColor;
      }
      set
      {
        // Updates the cached caption brush so the next paint uses the new color; the base setter
        // alone would not change it.
        this.brushText.Color = value;
        base.ForeColor = value;
      }
    }

    public BorderStyle BorderStyle
    {
      get
      {
        return this.borderStyle;
      }
      set
      {
        this.borderStyle = value;
        this.Invalidate();
      }
    }
  }
}
