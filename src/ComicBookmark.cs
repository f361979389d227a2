/*
 * Holds a reading position and round-trips it through Utility's XML serializer; Load gives null
 * when no file exists, so callers must treat null as no saved position.
 */
using System;
using System.IO;

namespace PictoPocket
{
	/// <summary>
	/// A book's page, view origin and zoom, serialized beside the book as name.bmk.
	/// </summary>
	[Serializable]
	public class ComicBookmark
	{
		/// <summary>
		/// Pages count from 1; like the 1.0 zoom, this default stays when the file lacks the
		/// element.
		/// </summary>
		private int _pageNumber = 1;

		public int PageNumber
		{
			get { return _pageNumber; }
			set { _pageNumber = value; }
		}

		private int _viewX;

		public int ViewX
		{
			get { return _viewX; }
			set { _viewX = value; }
		}

		private int _viewY;

		public int ViewY
		{
			get { return _viewY; }
			set { _viewY = value; }
		}

		private double _zoomLevel = 1.0;

		public double ZoomLevel
		{
			get { return _zoomLevel; }
			set { _zoomLevel = value; }
		}

		public static ComicBookmark Load(string fileName)
		{
			if(File.Exists(fileName))
				return (ComicBookmark)Utility.Deserialize(fileName,typeof(ComicBookmark));
			else
				return null;
		}

		public void Save(string fileName)
		{
			Utility.Serialize(this,fileName);
		}
	}
}
