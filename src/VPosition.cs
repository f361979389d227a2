using System.Drawing;
using System.Windows.Forms;

namespace PictoPocket
{
	/// <summary>
	/// The vertical twin of HPosition: the view's share of the page height and its place on it.
	/// </summary>
	public class VPosition : System.Windows.Forms.UserControl
	{
		// Display Fields
		private ComicBook	_cb;
		private Color		_forecolor = Color.White;

		public VPosition()
		{
			SetStyle(ControlStyles.Selectable, false);
		}

		public ComicBook ActiveComicBook
		{
			get { return _cb; }
			set { _cb = value; }
		}

		public override System.Drawing.Color ForeColor
		{
			get { return _forecolor; }
			set { _forecolor = value; }
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_cb != null)
			{
				// draw background portion
				Brush backBrush = new SolidBrush(Color.Black);
				e.Graphics.FillRectangle(backBrush, new Rectangle(0, 0, this.Width, this.Height));
				backBrush.Dispose();

				backBrush = new SolidBrush(_forecolor);

				int lineHeight = (int) ((double) this.Height * ((double) _cb.ViewHeight / (double) _cb.PageHeight));
				int lineY      = (int) ((double) this.Height * ((double) _cb.ViewY / (double) _cb.PageHeight));

				// A one pixel wide line drawn at x = 1 over the black background.
				e.Graphics.FillRectangle(backBrush, new Rectangle(1, lineY, 1, lineHeight));
				backBrush.Dispose();
			}

			base.OnPaint(e);
		}
	}
}
