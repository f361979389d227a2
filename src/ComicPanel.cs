/*
 * Panel that shows the visible part of a ComicBook page: OnPaint copies ViewRectangle from
 * RawImage, scaled into OutputRectangle. Background erasing is skipped whenever the view lies
 * inside the page.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PictoPocket
{
	public class ComicPanel : System.Windows.Forms.Panel
	{
		private ComicBook			_cb;
		
		#region Properties
 
		public ComicBook ActiveComicBook
		{
			get { return _cb; }
			set { _cb = value; }
		}
		#endregion

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (_cb == null || _cb.PageHeight < _cb.ViewY + _cb.ViewHeight || _cb.PageWidth < _cb.ViewX + _cb.ViewWidth)
			{
				base.OnPaintBackground(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_cb != null)
			{
				// draw comic image in panel
				e.Graphics.DrawImage(_cb.RawImage, _cb.OutputRectangle, _cb.ViewRectangle, GraphicsUnit.Pixel);
			}

			base.OnPaint(e);
		}

	}
}
