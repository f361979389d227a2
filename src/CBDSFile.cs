/*
 * Loads a comic archive (a zip file) and serves its pages as bitmaps. Entries under the image,
 * thmb_n and small_n folders go into three lists sorted by page number, and comicbookds_book.ini
 * is parsed into key/value pairs. The image accessors share a 1-based current page number and wrap
 * around at either end.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using ICSharpCode.SharpZipLib.Zip;

namespace PictoPocket
{
	public class CBDSFile : IComparer<ZipEntry>, IDisposable
	{
		protected ZipFile				_zipFile;
		protected string				_filePath;
		protected int					_imageNumber;
		protected List<ZipEntry>	_images = new List<ZipEntry>();
		protected List<ZipEntry>	_thumbs = new List<ZipEntry>();
		protected List<ZipEntry>	_minis  = new List<ZipEntry>();
		protected string				_parentFolder;
		protected string				_bookmarkPath;
		protected string				_cbdsIni;
		protected Dictionary<String, String> _iniDict = new Dictionary<string, string>();

		/// <summary>
		/// If loading fails partway, the archive is closed before the exception is rethrown, so the
		/// failed object does not keep the file open.
		/// </summary>
		public CBDSFile(string filePath)
		{
			_imageNumber = 1;
			_filePath = filePath;

			try
			{
				LoadIndex();
			}
			catch
			{
				if (_zipFile != null) Close();
				throw;
			}
		}

		public string ParentFolder
		{
			get { return _parentFolder; }
		}

		public string BookmarkPath
		{
			get { return _bookmarkPath; }
		}

		protected void Close()
		{
			_zipFile.Close();
		}

		private void LoadIndex()
		{
			FileInfo fi = new FileInfo(_filePath);

			// The bookmark file sits beside the archive with the last extension swapped, e.g.
			// C:\books\issue1.cbz gives C:\books\issue1.bmk.
			int idx = fi.Name.LastIndexOf('.');
			string bmkName = fi.Name.Substring(0, idx);
			_bookmarkPath = fi.Directory.FullName;
			if (!_bookmarkPath.EndsWith("\\")) _bookmarkPath += "\\";
			_bookmarkPath += bmkName + ".bmk";

			_parentFolder = fi.Directory.FullName;

			_zipFile = new ZipFile(_filePath);

			foreach (ZipEntry zipEntry in _zipFile)
			{
				if (zipEntry.IsDirectory) continue;
				string[] names = zipEntry.Name.Split(new char[]{'/', '\\'});
				// Only the first path segment, compared case-insensitively, picks the list;
				// entries under any other top folder are ignored.
				switch (names[0].ToLower())
				{
					case "comicbookds_book.ini":
						// this is the ini file save its contents
						_cbdsIni = Utility.UnZipString(ref _zipFile, zipEntry);
						ParseIni();
						break;
					case "image":
						_images.Add(zipEntry);
						break;
					case "thmb_n":
						_thumbs.Add(zipEntry);
						break;
					case "small_n":
						_minis.Add(zipEntry);
						break;
				}
			}
			
			_images.Sort(this);
			_thumbs.Sort(this);
			_minis.Sort(this);
		}

		private void ParseIni()
		{
			// Trimming each line also strips a trailing carriage return. Only the text between the
			// first and second '=' becomes the value, and a repeated key makes Dictionary.Add
			// throw.
			string[] inifile = _cbdsIni.Split(new char[]{'\n'});
			foreach (string record in inifile)
			{
				string s = record.Trim();
				if (!s.StartsWith(";") && s.IndexOf('=') > -1)
				{
					string[] kvp = s.Split(new char[]{'='});
					if (kvp.Length > 1) _iniDict.Add(kvp[0].Trim(), kvp[1].Trim());
				}
			}
		}

		public int ThumbHeight
		{
			get 
			{
				string ss;
				// A missing key yields 0; a non-numeric value makes Convert.ToInt32 throw.
				if (!_iniDict.TryGetValue("thHeight", out ss) || ss == null) return 0;
				else return Convert.ToInt32(ss);
			}
		}

		public int ThumbWidth
		{
			get 
			{
				string ss;
				if (!_iniDict.TryGetValue("thWidth", out ss) || ss == null) return 0;
				else return Convert.ToInt32(ss);
			}
		}

		public Bitmap Thumb(int thumbNumber)
		{
			if (thumbNumber < 1 || thumbNumber > _thumbs.Count) thumbNumber = 1;

			return Utility.UnZipBitmap(ref _zipFile, _thumbs[thumbNumber - 1]);	
		}

		public Bitmap Mini(int miniNumber)
		{
			if (miniNumber < 1 || miniNumber > _minis.Count) miniNumber = 1;

			return Utility.UnZipBitmap(ref _zipFile, _minis[miniNumber - 1]);	
		}

		public Bitmap CurrentImage
		{
			get 
			{
				// Out-of-range numbers, including ones set through ImageNumber, fall back to the
				// first image; with no images the list index throws.
				if (_imageNumber < 1 || _imageNumber > _images.Count) _imageNumber = 1;

				return Utility.UnZipBitmap(ref _zipFile, _images[_imageNumber - 1]);	
			}
		}

		public Bitmap NextImage
		{
			get 
			{
				if (++_imageNumber > _images.Count) _imageNumber = 1;

				return CurrentImage;
			}
		}

		public Bitmap PrevImage
		{
			get 
			{
				// Stepping below 1 wraps to the last image, mirroring NextImage's wrap from the
				// last image back to 1.
				if (--_imageNumber < 1) _imageNumber = _images.Count;

				return Utility.UnZipBitmap(ref _zipFile, _images[_imageNumber - 1]);	
			}
		}

		public Bitmap GetImage(int imageNumber)
		{
			// An out-of-range request leaves the position unchanged and returns the current image.
			if (imageNumber >= 1 && imageNumber <= _images.Count) _imageNumber = imageNumber;
			
			return Utility.UnZipBitmap(ref _zipFile, _images[_imageNumber - 1]);	
		}

		public int TotalImages
		{
			get { return _images.Count; }
		}

		public int ImageNumber
		{
			get { return _imageNumber; }
			set { if (value > 0) _imageNumber = value; }
		}

		public int Compare(ZipEntry x, ZipEntry y)
		{
			// Entries are sorted by the integer second piece of the name: image/12.jpg splits into
			// image, 12 and jpg and sorts as 12, so page 2 precedes page 10.
			string[] aa = x.Name.Split(new char[]{'\\', '/', '.'});
			string[] bb = y.Name.Split(new char[]{'\\', '/', '.'});

			int a = Convert.ToInt32(aa[1]);
			int b = Convert.ToInt32(bb[1]);
			if (a < b) return -1;
			else if (a > b) return 1;
			else return 0;
		}

		public void Dispose()
		{
			_zipFile.Close();
		}
	}
}
