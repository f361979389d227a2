/*
 * Main window of the reader. It opens books into a ComicBook and shares that book with the page
 * panel and the two thin position bars, which are repainted through UpdateView. Keys, pen drags
 * and menu commands change the book's view, then invalidate the controls. Settings give the last
 * book and the recent list, and they are saved with the book's bookmark on close. Full-screen mode
 * hides the menu and taskbar through the shell.
 */
using MobilePractices.OpenFileDialogEx;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;


namespace PictoPocket
{
	public class Form1 : System.Windows.Forms.Form
	{
#region P/Invoke
		[DllImport("AYGShell.dll", EntryPoint="SHFullScreen")]
		private static extern Int32 SHFullScreen(IntPtr hwndRequester, uint dwState);
		public const uint	SHFS_SHOWTASKBAR              = 0x0001,
			SHFS_HIDETASKBAR              = 0x0002,
			SHFS_SHOWSIPBUTTON            = 0x0004,
			SHFS_HIDESIPBUTTON            = 0x0008,
			SHFS_SHOWSTARTICON            = 0x0010,
			SHFS_HIDESTARTICON            = 0x0020;

		[DllImport("coredll", EntryPoint = "SetForegroundWindow")]
		private static extern int SetForegroundWindow(IntPtr hwnd);
#endregion
		protected ComicBook _cb;
		protected ComicSettings _cs;
		/// <summary>
		/// Last laid-out client area. It starts empty, so the first resize always lays out the
		/// controls.
		/// </summary>
		protected Rectangle _clientRect = new Rectangle();
		protected bool _smartLeft = false;
		protected bool _smartRight = false;
		/// <summary>
		/// Maps each recent-book menu item to its full path.
		/// </summary>
		private Dictionary<MenuItem,string> _recentBooks = new System.Collections.Generic.Dictionary<MenuItem,string>();
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;

		/// <summary>
		/// Pen position for dragging; -1 means no drag is under way.
		/// </summary>
		private int _lastX;
		private int _lastY;
		private int _redraws = 0;

		private System.Windows.Forms.MenuItem menuFullScreen;
		private System.Windows.Forms.MenuItem menuMenu;
		internal ComicPanel Panel1;
		private System.Windows.Forms.MenuItem menuZoom;
		private System.Windows.Forms.MenuItem menuZoomFit;
		private System.Windows.Forms.MenuItem menuPrev;
		private System.Windows.Forms.MenuItem menuOpenOther;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.MenuItem menuIndex;
		private System.Windows.Forms.MenuItem menuZoom100Percent;
		private System.Windows.Forms.MenuItem menuZoomIn;
		private System.Windows.Forms.MenuItem menuZoomOut;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuZoomInMore;
		private System.Windows.Forms.MenuItem menuZoomOutMore;
		private System.Windows.Forms.MenuItem menuExit;
		private HPosition hsb1;
		private VPosition vsb1;
		private System.Windows.Forms.MenuItem menuOpenRecent;
		private System.Windows.Forms.MenuItem menuItem5;

		/// <summary>
		/// Zoom and position saved before key 0 switches to smart fit, so that a second press can
		/// return to them.
		/// </summary>
		double _zoomCustomSave = 1;
		int _zoomCustomViewXSave = 0;
		int _zoomCustomViewYSave = 0;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Lays the panel out before the last book opens, so it opens at the panel's size.
			Form1_Resize(this, EventArgs.Empty);
			_cs  = ComicSettings.Load();
			BuildRecentMenu();

			if(_cs.LastBookPath.Length>0)
				OpenComicBook(_cs.LastBookPath);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFullScreen = new System.Windows.Forms.MenuItem();
			this.menuMenu = new System.Windows.Forms.MenuItem();
			this.menuPrev = new System.Windows.Forms.MenuItem();
			this.menuZoom = new System.Windows.Forms.MenuItem();
			this.menuZoom100Percent = new System.Windows.Forms.MenuItem();
			this.menuZoomFit = new System.Windows.Forms.MenuItem();
			this.menuZoomIn = new System.Windows.Forms.MenuItem();
			this.menuZoomOut = new System.Windows.Forms.MenuItem();
			this.menuZoomInMore = new System.Windows.Forms.MenuItem();
			this.menuZoomOutMore = new System.Windows.Forms.MenuItem();
			this.menuIndex = new System.Windows.Forms.MenuItem();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuOpenRecent = new System.Windows.Forms.MenuItem();
			this.menuOpenOther = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.vsb1 = new PictoPocket.VPosition();
			this.hsb1 = new PictoPocket.HPosition();
			this.Panel1 = new PictoPocket.ComicPanel();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuFullScreen);
			this.mainMenu1.MenuItems.Add(this.menuMenu);
			// 
			// menuFullScreen
			// 
			this.menuFullScreen.Text = "Full";
			this.menuFullScreen.Popup += new System.EventHandler(this.menuFullScreen_Popup);
			this.menuFullScreen.Click += new System.EventHandler(this.menuFull_Click);
			// 
			// menuMenu
			// 
			this.menuMenu.MenuItems.Add(this.menuPrev);
			this.menuMenu.MenuItems.Add(this.menuZoom);
			this.menuMenu.MenuItems.Add(this.menuIndex);
			this.menuMenu.MenuItems.Add(this.menuFile);
			this.menuMenu.MenuItems.Add(this.menuAbout);
			this.menuMenu.Text = "Menu";
			this.menuMenu.Popup += new System.EventHandler(this.menuMenu_Popup);
			// 
			// menuPrev
			// 
			this.menuPrev.Text = "Prev";
			this.menuPrev.Click += new System.EventHandler(this.menuPrev_Click);
			// 
			// menuZoom
			// 
			this.menuZoom.MenuItems.Add(this.menuZoom100Percent);
			this.menuZoom.MenuItems.Add(this.menuZoomFit);
			this.menuZoom.MenuItems.Add(this.menuZoomIn);
			this.menuZoom.MenuItems.Add(this.menuZoomOut);
			this.menuZoom.MenuItems.Add(this.menuZoomInMore);
			this.menuZoom.MenuItems.Add(this.menuZoomOutMore);
			this.menuZoom.Text = "Zoom";
			// 
			// menuZoom100Percent
			// 
			this.menuZoom100Percent.Text = "100%";
			this.menuZoom100Percent.Click += new System.EventHandler(this.menuZoom100Percent_Click);
			// 
			// menuZoomFit
			// 
			this.menuZoomFit.Text = "Fit";
			this.menuZoomFit.Click += new System.EventHandler(this.menuZoomFit_Click);
			// 
			// menuZoomIn
			// 
			this.menuZoomIn.Text = "Zoom In";
			this.menuZoomIn.Click += new System.EventHandler(this.menuZoomIn_Click);
			// 
			// menuZoomOut
			// 
			this.menuZoomOut.Text = "Zoom Out";
			this.menuZoomOut.Click += new System.EventHandler(this.menuZoomOut_Click);
			// 
			// menuZoomInMore
			// 
			this.menuZoomInMore.Text = "Zoom In More";
			this.menuZoomInMore.Click += new System.EventHandler(this.menuZoomInMore_Click);
			// 
			// menuZoomOutMore
			// 
			this.menuZoomOutMore.Text = "Zoom Out More";
			this.menuZoomOutMore.Click += new System.EventHandler(this.menuZoomOutMore_Click);
			// 
			// menuIndex
			// 
			this.menuIndex.Text = "Index";
			this.menuIndex.Click += new System.EventHandler(this.menuIndex_Click);
			// 
			// menuFile
			// 
			this.menuFile.MenuItems.Add(this.menuOpenOther);
			this.menuFile.MenuItems.Add(this.menuOpenRecent);
			this.menuFile.MenuItems.Add(this.menuExit);
			this.menuFile.Text = "File";
			// 
			// menuOpenRecent
			// 
			this.menuOpenRecent.Text = "Recent";
			// 
			// menuOpenOther
			// 
			this.menuOpenOther.Text = "Open";
			this.menuOpenOther.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuExit
			// 
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// vsb1
			// 
			this.vsb1.BackColor = System.Drawing.Color.Black;
			this.vsb1.ForeColor = System.Drawing.Color.White;
			this.vsb1.Location = new System.Drawing.Point(10, 151);
			this.vsb1.Name = "vsb1";
			this.vsb1.Size = new System.Drawing.Size(159, 23);
			this.vsb1.TabIndex = 6;
			// 
			// hsb1
			// 
			this.hsb1.BackColor = System.Drawing.Color.Black;
			this.hsb1.ForeColor = System.Drawing.Color.White;
			this.hsb1.Location = new System.Drawing.Point(17, 194);
			this.hsb1.Name = "hsb1";
			this.hsb1.Size = new System.Drawing.Size(159, 23);
			this.hsb1.TabIndex = 5;
			// 
			// Panel1
			// 
			this.Panel1.Location = new System.Drawing.Point(5, 5);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(175, 125);
			this.Panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel1_MouseMove);
			this.Panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel1_MouseDown);
			this.Panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Panel1_MouseUp);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.vsb1);
			this.Controls.Add(this.hsb1);
			this.Controls.Add(this.Panel1);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "PictoPocket";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A step is one sixteenth of the view size. The sideways keys use SmartLeft/SmartRight as
		/// a two-press mode at the edges: the first press at an edge arms the mode and turns the
		/// bar red, and the second moves to the previous or next row of panels or to another page.
		/// The final position is clamped by ChangeView.
		/// </summary>
		private void Form1_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			if(_cb==null) return;
			int deltaX = _cb.ViewWidth/16;
			int deltaY = _cb.ViewHeight/16;

			int xchange = _cb.ViewX;
			int ychange = _cb.ViewY;

			//0 - smart fit
			if(e.KeyCode == Keys.D0) {
				// A fitted view means a second press, so the saved custom zoom and position are
				// restored.
				if(_cb.IsZoomFit) {
					xchange = _zoomCustomViewXSave;
					ychange = _zoomCustomViewYSave;
					_cb.ChangeViewZoom(_zoomCustomSave);
				} else {
					_zoomCustomSave = _cb.ZoomLevel;
					_zoomCustomViewXSave = _cb.ViewX;
					_zoomCustomViewYSave = _cb.ViewY;
					xchange = 0;
					ychange = 0;
					_cb.ChangeViewFitSmart();
				}
			}

			//Up
			if(e.KeyCode == Keys.Up) {
				SmartLeft = SmartRight = false;
				if((ychange-deltaY)>0) 
					ychange-=deltaY;
				else 
					ychange = 0;
			}
			//Down
			if(e.KeyCode == Keys.Down) {
				SmartLeft = SmartRight = false;
				if((ychange+deltaY)<_cb.ViewYMax)
					ychange+=deltaY;
				else
					ychange = _cb.ViewYMax;
			}

			//Left-Arrow = 37
			if(e.KeyCode == Keys.Left) {
				SmartRight = false;
				if((xchange-deltaX)>0) {
					SmartLeft = false;
					xchange-=deltaX;
				} else {
					// Armed and at the left edge: go up one view height to the right edge. If
					// already within ViewYMax/16 of the top, go instead to the bottom-right of the
					// previous page.
					if(SmartLeft) {
						SmartLeft = false;
						if(ychange>(_cb.ViewYMax/16)) {
							xchange = _cb.ViewXMax;
							ychange-=_cb.ViewHeight;
							if(ychange<0)
								ychange = 0;
						} else {
							PrevPage();
							ychange = _cb.ViewYMax;
							xchange = _cb.ViewXMax;
						}
					} else {
						// A press that only snaps to 0 from inside the page does not arm. Only a
						// press made while already at 0 arms.
						if(xchange<=0) {
							SmartLeft = true;
							xchange = 0;
						} else {
							xchange = 0;
						}
					}
				}
			}

			//Right-Arrow = 39
			if(e.KeyCode == Keys.Right) {		
				SmartLeft = false;
				if(xchange>=_cb.ViewXMax) {
					if(!_smartRight)
						SmartRight = true;
					else {
						// Armed at the right edge: go down a view height to the left edge unless
						// past 7/8 of ViewYMax. For example, with ViewYMax 800 the cut-off is 700,
						// so Y 650 moves down and Y 750 turns to the next page.
						if(ychange<(_cb.ViewYMax*(7.0/8.0))) {
							SmartRight = false;
							xchange = 0;
							ychange+=_cb.ViewHeight;
							// Keeps the new row on the page by snapping to the bottom.
							if(ychange+_cb.ViewHeight>_cb.PageHeight)
								ychange = _cb.ViewYMax;
						} else {
							NextPage();
							xchange = 0;
							ychange = 0;
						}
					}
				} else {
					if(xchange+deltaX<_cb.ViewXMax) {
						SmartRight = false;
						xchange += deltaX;
					} else {
						SmartRight = false;
						xchange = _cb.ViewXMax;
					}
				}
			}

			//Enter = 13
			if(e.KeyCode == Keys.Enter) {
				SmartLeft = SmartRight = false;
				// Returns early, so the ChangeView below is skipped.
				menuNext_Click(null,null);
				return;
			}

			_cb.ChangeView(xchange,ychange);
			UpdateView();

		}

		/// <summary>
		/// Each flag's setter colours the horizontal bar from its own value, so the bar shows
		/// whichever flag was set last.
		/// </summary>
		bool SmartRight
		{
			get { return _smartRight; }
			set { 
				_smartRight = value;
				hsb1.ForeColor = _smartRight?System.Drawing.Color.Red:System.Drawing.Color.White;
				hsb1.Invalidate();
			}
		}

		bool SmartLeft
		{
			get { return _smartLeft; }
			set { _smartLeft = value;  
				hsb1.ForeColor = _smartLeft?System.Drawing.Color.Red:System.Drawing.Color.White;
				hsb1.Invalidate();
			}
		}

		private void menuFull_Click(object sender, System.EventArgs e)
		{
			// Toggles between maximized with the taskbar hidden and no menu, and normal with the
			// menu and taskbar back.
			if(this.WindowState == FormWindowState.Maximized) {
				this.WindowState = FormWindowState.Normal;
				this.Menu = mainMenu1;
				Form1.SHFullScreen(this.Handle, Form1.SHFS_SHOWTASKBAR );
			} else {
				this.WindowState = FormWindowState.Maximized;
				this.Menu = null;
				Form1.SHFullScreen(this.Handle, Form1.SHFS_HIDETASKBAR );
			}
			UpdateView();
		}

		private void NextPage() 
		{
			if(_cb!=null) {
				Cursor.Current = Cursors.WaitCursor;
				_cb.NextPage();
				UpdateTitle();
				Cursor.Current = Cursors.Default;
			}
		}

		private void PrevPage() 
		{
			if(_cb!=null) {
				Cursor.Current = Cursors.WaitCursor;
				_cb.PrevPage();
				UpdateTitle();
				Cursor.Current = Cursors.Default;
			}
		}

		private void UpdateTitle()
		{
			if(_cb==null)
				this.Text = "PictoPocket";
			else 
				this.Text = string.Format("Picto {0}/{1}",_cb.PageNumber,_cb.TotalPages);
		}

		/// <summary>
		/// Does nothing for a missing file. The old book is disposed first, which saves its
		/// bookmark, and the new book is sized to the panel.
		/// </summary>
		private void OpenComicBook(string fileName)
		{
			
			if(File.Exists(fileName)) {
				Cursor.Current = Cursors.WaitCursor;
				if(_cb!=null) _cb.Dispose();
				_cb = null;
				UpdateTitle();
				
				_cb = new ComicBook(fileName,Panel1.Width,Panel1.Height);
				UpdateTitle();

				Panel1.ActiveComicBook = _cb;
				hsb1.ActiveComicBook = _cb;
				vsb1.ActiveComicBook = _cb;

				_cs.LastBookPath = fileName;
				// At six entries the last one is dropped before any existing copy is removed. The
				// path then goes to the front.
				if(_cs.RecentBooks.Count==6)
					_cs.RecentBooks.RemoveAt(5);
				if(_cs.RecentBooks.Contains(fileName))
					_cs.RecentBooks.Remove(fileName);
				_cs.RecentBooks.Insert(0,fileName);
				BuildRecentMenu();

				// A restored bookmark has only a zoom and a position, so the view size is rebuilt
				// from the zoom; a new book gets smart fit.
				if(_cb.BookmarkRestored) {
					_cb.ChangeViewZoom(_cb.ZoomLevel);
				} else {
					_cb.ChangeViewFitSmart();
				}
				UpdateView();

				Cursor.Current = Cursors.Default;
			}
		}

		private void Panel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// With no menu in full screen, a tap in the bottom 26 pixels leaves full screen;
			// otherwise the tap starts a drag.
			if(this.Menu==null && e.Y>(Panel1.Height-26)) {
				menuFull_Click(null,null);
			} else {
				_lastX = e.X;
				_lastY = e.Y;
			}
		}

		private void Panel1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_lastX = -1;
			_lastY = -1;
		}

		private void Panel1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(_lastX != -1 && _lastY != -1 && _cb!=null) {
				// only keep track of movement between mouse_down and mouse_up
				int changeX = _lastX - e.X;
				int changeY = _lastY - e.Y;

				// Moves below 4 pixels are ignored. The anchor is kept until then, so small moves
				// add up.
				if(Math.Abs(changeX)>3 || Math.Abs(changeY)>3) {
					_cb.ChangeView(_cb.ViewX+changeX,_cb.ViewY+changeY);
					UpdateView();

					_lastX = e.X;
					_lastY = e.Y;
				}
			}
		}

		private void UpdateView()
		{
			Panel1.Invalidate();
			vsb1.Invalidate();
			hsb1.Invalidate();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			CloseComicBook();
			base.OnClosing (e);
		}

		/// <summary>
		/// Settings are saved only when a book is open. Disposing the book then saves its bookmark.
		/// </summary>
		private void CloseComicBook() 
		{
			if(_cb!=null) {
				_cs.Save();
				_cb.Dispose();
			}
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialogEx openFileDialog = new OpenFileDialogEx();
			openFileDialog.Filter = "*.cbds";
			openFileDialog.CurrentPath = _cs.LastOpenPath;
			openFileDialog.FileName = "";
			openFileDialog.Text="Open";
			
			if(openFileDialog.ShowDialog()!=DialogResult.Cancel && openFileDialog.FileName.Length>0) {
				OpenComicBook(openFileDialog.FileName);
				_cs.LastOpenPath = openFileDialog.CurrentPath;
			}
		}

		private void menuNext_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				NextPage();
				UpdateView();
			}
		}

		private void menuPrev_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				PrevPage();
				UpdateView();
			}
		}

		private void menuZoom100Percent_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeView100Percent();
				UpdateView();
			}
		}

		private void menuZoomFit_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeViewFitSmart();
				UpdateView();
			}
		}

		private void menuZoomIn_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeViewZoomIn();
				UpdateView();
			}
		}

		private void menuZoomOut_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeViewZoomOut();
				UpdateView();
			}
		}

		private void menuZoomInMore_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeViewZoomIn();
				_cb.ChangeViewZoomIn();
				_cb.ChangeViewZoomIn();
				_cb.ChangeViewZoomIn();
				UpdateView();
			}
		}

		private void menuZoomOutMore_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				_cb.ChangeViewZoomOut();
				_cb.ChangeViewZoomOut();
				_cb.ChangeViewZoomOut();
				_cb.ChangeViewZoomOut();
				UpdateView();
			}
		}

		private void menuIndex_Click(object sender, System.EventArgs e)
		{
			if(_cb!=null) {
				PageIndex pi = new PageIndex(_cb);
				if(pi.ShowDialog()==DialogResult.OK) {
					
					Cursor.Current = Cursors.WaitCursor;
					// Setting PageNumber loads the chosen page, and the view then moves to its
					// top-left corner.
					_cb.PageNumber = pi.SelectedPage;
					UpdateTitle();
					_cb.ChangeView(0,0);
					UpdateView();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			CloseComicBook();
			Application.Exit();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Lays out only when the client area changed. The panel fills the area apart from a
		/// 3-pixel bar along the bottom and one along the right, and the book is told the new
		/// output size.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			Rectangle r = this.ClientRectangle;
			if(r.Left!=_clientRect.Left || r.Top!=_clientRect.Top ||
				r.Width != _clientRect.Width || r.Height != _clientRect.Height) {
				Panel1.Top = 0;
				Panel1.Left = 0;
				hsb1.Height = 3;
				vsb1.Width = 3;
				Panel1.Height = r.Height - hsb1.Height;
				Panel1.Width = r.Width - vsb1.Width;

				hsb1.Top = Panel1.Height;
				hsb1.Left = 0;
				hsb1.Width = Panel1.Width;
				vsb1.Top = 0;
				vsb1.Left = Panel1.Width;
				vsb1.Height = Panel1.Height;
			
				_clientRect = r;
				if(_cb!=null) {
					_cb.ChangeViewOutRect(Panel1.Height,Panel1.Width);
				}
			}
		}

		private void menuRecentBook_Click(object sender,EventArgs e) 
		{
			MenuItem item = sender as MenuItem;
			if(item!=null) {
				OpenComicBook(_recentBooks[item]);
				// Refresh paints immediately instead of waiting for the invalidation.
				Panel1.Refresh();
			}
		}

		private void BuildRecentMenu() 
		{
			menuOpenRecent.MenuItems.Clear();
			_recentBooks.Clear();
			MenuItem item;
			// Menu text is the file name without its extension, and the dictionary keeps the full
			// path.
			foreach(string s in _cs.RecentBooks) {
				item = new MenuItem();
				menuOpenRecent.MenuItems.Add(item);
				item.Text =  Path.GetFileNameWithoutExtension(s);
				item.Click += new EventHandler(menuRecentBook_Click);
				_recentBooks.Add(item,s);
			}
		}

		private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		private void menuFullScreen_Popup(object sender, System.EventArgs e)
		{
		}

		private void menuMenu_Popup(object sender, System.EventArgs e)
		{
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("PictoPocket 0.1\nhttp://www.comicreader.example", "About", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

	}
}
