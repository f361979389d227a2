/*
 * Wraps a comic archive and holds the page bitmap being shown, plus two rectangles: _viewRect, the
 * part of the page in page pixels, and _outRect, the output area it is drawn into. Zoom is the
 * page width divided by the view width, and view heights keep the output's aspect ratio. Page
 * changes go through the archive object and dispose the previous bitmap. A saved bookmark restores
 * the page, zoom and position on construction, and Dispose writes it back.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;

namespace PictoPocket
{
	public class ComicBook : IDisposable
	{
		protected Bitmap _rawImage;
		protected Bitmap _rawThumb;
		protected double _zoomLevel = 1.0;
		protected Rectangle _viewRect;
		protected Rectangle _outRect;
		protected bool _zoomSmartFit;
		/// <summary>
		/// Owns the archive; it is disposed in Dispose after the bookmark is saved.
		/// </summary>
		protected CBDSFile _cbds;
		/// <summary>
		/// Lets callers know that a bookmark was loaded. The constructor sets the zoom and position
		/// but not the view size, so the caller must still call ChangeViewZoom.
		/// </summary>
		protected bool _bookmarkRestored;

		public ComicBook(string filename,int outputWidth,int outputHeight)
		{
			_cbds = new CBDSFile(filename);

			_viewRect = new Rectangle(0,0,outputWidth,outputHeight);
			_outRect = new Rectangle(0,0,outputWidth,outputHeight);

			ComicBookmark bookmark = ComicBookmark.Load(_cbds.BookmarkPath);
			if(bookmark!=null) {
				// The page number must be set before CurrentImage is read so that the bookmarked
				// page is loaded.
				_cbds.ImageNumber = bookmark.PageNumber;
				_rawImage = _cbds.CurrentImage;
				_zoomLevel = bookmark.ZoomLevel;
				_viewRect.X = bookmark.ViewX;
				_viewRect.Y = bookmark.ViewY;
				_bookmarkRestored = true;
			} else {
				_rawImage = _cbds.CurrentImage;
			}
		}

		public CBDSFile CBDS {
			get { return _cbds; }
		}

		public Bitmap RawImage {
			get { return _rawImage; }
		}

		/// <summary>
		/// Clamps the requested origin so the view stays on the page. For example, with PageWidth
		/// 800 and ViewWidth 400, X = 1000 becomes 400 and X = -5 becomes 0.
		/// </summary>
		public void ChangeView(int X,int Y)
		{
			if(X<0) {
				_viewRect.X = 0;
			} else if(X+ViewWidth>PageWidth) {
				_viewRect.X = PageWidth-ViewWidth;
			} else {
				_viewRect.X = X;
			}

			if(Y<0) {
				_viewRect.Y = 0;
			} else if(Y+ViewHeight>PageHeight) {
				_viewRect.Y = PageHeight-ViewHeight;
			} else {
				_viewRect.Y = Y;
			}
		}

		public double ZoomLevel
		{
			get { return _zoomLevel; }
		}

		public bool IsZoomFit
		{
			get { return ViewHeight==PageHeight || ViewWidth==PageWidth ; }
		}

		/// <summary>
		/// Steps down by 0.25 only while zoom is above 0.5, so 0.5 is the lowest step. The -=
		/// updates the field before it is passed on.
		/// </summary>
		public void ChangeViewZoomOut()
		{
			if(_zoomLevel>.5)
				ChangeViewZoom(_zoomLevel-=.25);
		}

		/// <summary>
		/// Steps up by 0.25 only while zoom is below 10.
		/// </summary>
		public void ChangeViewZoomIn()
		{
			if(_zoomLevel<10.0)
				ChangeViewZoom(_zoomLevel+=.25);
		}

		/// <summary>
		/// Width is the page width divided by zoom, and height scales that width by the output's
		/// height/width ratio. For example, page 800 wide, output 200x300, zoom 2: width 400,
		/// height 300*(800/2/200)=600.
		/// </summary>
		public void ChangeViewZoom(double zoom)
		{
			_zoomLevel = zoom;
			_viewRect.Width = Convert.ToInt32(PageWidth/_zoomLevel);
			_viewRect.Height = Convert.ToInt32(OutputHeight*((double)PageWidth/_zoomLevel/(double)OutputWidth));
		}

		public void ChangeViewFitWidth()
		{
			ChangeViewZoom(1);
		}

		/// <summary>
		/// Picks the view width whose output-shaped height equals the page height. For example,
		/// output 200x300 and page 800x1200 give newWidth 200*(1200/300)=800, so zoom = 800/800 =
		/// 1.
		/// </summary>
		public void ChangeViewFitHeight()
		{
			double newWidth = OutputWidth * ((double)PageHeight/(double)OutputHeight);
			ChangeViewZoom(PageWidth/newWidth);
		}

		/// <summary>
		/// Makes the view the same pixel size as the output, so one page pixel maps to one screen
		/// pixel. Zoom is recomputed to stay consistent.
		/// </summary>
		public void ChangeView100Percent()
		{
			_viewRect.Width = _outRect.Width;
			_viewRect.Height = _outRect.Height;

			_zoomLevel = (double)PageWidth/(double)_viewRect.Width;
		}

		/// <summary>
		/// Parameters are height then width. The view is scaled by the same ratios as the output,
		/// so the visible region keeps its screen scale, and zoom is recomputed from the new view
		/// width.
		/// </summary>
		public void ChangeViewOutRect(int newHeight,int newWidth)
		{
			double diffHeight = (double)newHeight/(double)_outRect.Height;
			double diffWidth = (double)newWidth/(double)_outRect.Width;

			_outRect.Width = newWidth;
			_outRect.Height = newHeight;
			_viewRect.Height = (int)(_viewRect.Height*diffHeight);
			_viewRect.Width = (int)(_viewRect.Width*diffWidth);

			_zoomLevel = (double)PageWidth/(double)_viewRect.Width;
		}

		/// <summary>
		/// The smaller page-to-output ratio decides the fit. A page relatively taller than the
		/// output fits its width and scrolls vertically; otherwise it fits its height.
		/// </summary>
		public void ChangeViewFitSmart()
		{
			double viewAspect = (double)PageWidth/(double)_outRect.Width;
			double outAspect = (double)PageHeight/(double)_outRect.Height;

			if(viewAspect<outAspect) {
				ChangeViewFitWidth();
			} else {
				ChangeViewFitHeight();
			}
		}

		public int ViewX
		{
			get { return _viewRect.X; }
		}

		public int ViewY
		{
			get { return _viewRect.Y; }
		}

		/// <summary>
		/// Largest origin allowed on each axis; this is the far edge used by the keyboard
		/// navigation.
		/// </summary>
		public int ViewXMax
		{
			get { return PageWidth-ViewWidth; }
		}

		public int ViewYMax
		{
			get { return PageHeight-ViewHeight; }
		}


		public int ViewHeight
		{
			get { return _viewRect.Height; }
		}

		public int ViewWidth
		{
			get { return _viewRect.Width; }
		}

		public Rectangle ViewRectangle
		{
			get { return _viewRect; }
		}

		public int OutputHeight
		{
			get { return _outRect.Height; }
		}

		public int OutputWidth
		{
			get { return _outRect.Width; }
		}		

		public Rectangle OutputRectangle
		{
			get { return _outRect; }
		}

		public Bitmap Thumb(int page)
		{
			return _cbds.Thumb(page);
		}

		public Bitmap Mini(int page)
		{
			return _cbds.Mini(page);
		}

		/// <summary>
		/// The old bitmap is disposed before the next one is fetched, so it must not be held
		/// elsewhere.
		/// </summary>
		public void NextPage()
		{
			if(_rawImage!=null)
				_rawImage.Dispose();
			_rawImage = _cbds.NextImage;
		}

		public void PrevPage()
		{
			if(_rawImage!=null)
				_rawImage.Dispose();
			_rawImage = _cbds.PrevImage;
		}

		public int TotalPages
		{
			get { return _cbds.TotalImages; }
		}

		public int PageNumber
		{
			get { return  _cbds.ImageNumber; }
			set {
				if(_rawImage!=null)
					_rawImage.Dispose();
				_rawImage = _cbds.GetImage(value); 
			}
		}

		/// <summary>
		/// Reads the current bitmap, so a page must be loaded.
		/// </summary>
		public int PageHeight
		{
			get { return _rawImage.Height; }
		}

		public int PageWidth
		{
			get { return _rawImage.Width; }
		}

		public void SaveBookmark()
		{
			ComicBookmark cb = new ComicBookmark();
			cb.PageNumber = _cbds.ImageNumber;
			cb.ViewX = this.ViewX;
			cb.ViewY = this.ViewY;
			cb.ZoomLevel = _zoomLevel;
			cb.Save(_cbds.BookmarkPath);
		}

		public bool BookmarkRestored
		{
			get { return _bookmarkRestored; }
		}

		#region IDisposable Members

		/// <summary>
		/// The bookmark is saved first, while the archive can still report its page and bookmark
		/// path.
		/// </summary>
		public void Dispose()
		{
			SaveBookmark();
			_rawImage.Dispose();
			_cbds.Dispose();
		}

		#endregion

	}
}
