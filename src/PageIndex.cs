/*
 * Fills an image list with each page's thumbnail and adds one item per page whose image index is
 * page - 1; a one-click activation maps the selected index back to a page number and closes with
 * OK, while closing any other way leaves SelectedPage at 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PictoPocket
{
	/// <summary>
	/// Shows every page's thumbnail with its number; choosing one sets SelectedPage and closes
	/// with OK.
	/// </summary>
	public class PageIndex : System.Windows.Forms.Form
	{
		private int _selectedPage;
		private System.Windows.Forms.ListView listPages;
		private System.Windows.Forms.ImageList imagePages;

		public PageIndex(ComicBook cb)
		{
			InitializeComponent();

			// Without positive thumb sizes the ImageList keeps its own default size.
			if(cb.CBDS.ThumbWidth>0 && cb.CBDS.ThumbHeight>0)
				imagePages.ImageSize = new Size(cb.CBDS.ThumbWidth,cb.CBDS.ThumbHeight);
			for(int page=1;page<=cb.TotalPages;page++) {
				imagePages.Images.Add(cb.Thumb(page));
				listPages.Items.Add(new ListViewItem(page.ToString(),page-1));
			}
		}

		public int SelectedPage
		{
			get { return _selectedPage; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listPages = new System.Windows.Forms.ListView();
			this.imagePages = new System.Windows.Forms.ImageList();
			this.SuspendLayout();
			// 
			// imagePages
			// 
			this.imagePages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			// 
			// listPages
			// 
			this.listPages.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listPages.LargeImageList = this.imagePages;
			this.listPages.MultiSelect = false;
			this.listPages.Name = "listPages";
			this.listPages.ItemActivate += new System.EventHandler(this.listPages_ItemActivate);
			// 
			// PageIndex
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.listPages);
			this.Name = "PageIndex";
			this.Text = "Index";
			this.ResumeLayout(false);
		}
		#endregion

		private void listPages_ItemActivate(object sender, System.EventArgs e)
		{
			if(listPages.SelectedIndices.Count>0) {
				_selectedPage = listPages.SelectedIndices[0]+1;
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
