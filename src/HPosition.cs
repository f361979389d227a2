/*
 * Horizontal position indicator for a ComicBook: a black strip with a one-pixel line in ForeColor
 * whose offset and length show which share of the page width is in view.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PictoPocket
{
	public class HPosition : System.Windows.Forms.UserControl
	{
		// Display Fields
		private ComicBook	_cb;
		private Color		_forecolor = Color.White;

		// Designer Fields
		private System.ComponentModel.IContainer components = null;

		public HPosition()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Clicking the indicator does not move focus to it.
			SetStyle(ControlStyles.Selectable, false);
		}

		public ComicBook ActiveComicBook
		{
			get { return _cb; }
			set { _cb = value; }
		}

		/// <summary>
		/// ForeColor is kept in its own field, white by default, instead of the base property.
		/// </summary>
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

				// Page coordinates are scaled to the control width: with Width 150, PageWidth
				// 1000, ViewWidth 250 and ViewX 500, lineWidth is 37 (37.5 truncated) and lineX is
				// 75.
				int lineWidth = (int) ((double) this.Width * ((double) _cb.ViewWidth / (double) _cb.PageWidth));
				int lineX     = (int) ((double) this.Width * ((double) _cb.ViewX / (double) _cb.PageWidth));

				e.Graphics.FillRectangle(backBrush, new Rectangle(lineX, 1, lineWidth, 1));
				backBrush.Dispose();
			}

			base.OnPaint(e);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// HPosition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "HPosition";
			this.Size = new System.Drawing.Size(150, 19);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
