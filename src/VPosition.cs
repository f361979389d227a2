using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PictoPocket
{
	public class VPosition : System.Windows.Forms.UserControl
	{
		// Display Fields
		private ComicBook	_cb;
		private Color		_forecolor = Color.White;

		// Designer Fields
		private System.ComponentModel.IContainer components = null;

		public VPosition()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

				// Bar length is the view's share of the page height, and its start the view's
				// place on it.
				int lineHeight = (int) ((double) this.Height * (double) ((double) _cb.ViewHeight / (double) _cb.PageHeight));
				int lineY      = (int) ((double) this.Height * (double) ((double) _cb.ViewY / (double) _cb.PageHeight));

				// A one pixel wide line drawn at x = 1 over the black background.
				e.Graphics.FillRectangle(backBrush, new Rectangle(1, lineY, 1, lineHeight));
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
			// VPosition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "VPosition";
			this.Size = new System.Drawing.Size(19, 150);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
