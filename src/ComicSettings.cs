/*
 * Keeps the last opened book, the last browsed folder and the recent-book list. It serializes them
 * to an XML file in the application-data folder, and Load falls back to defaults when that file is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PictoPocket
{
	[Serializable]
	public class ComicSettings
	{
		private string _lastBookPath = "";

		public string LastBookPath
		{
			get { return _lastBookPath; }
			set { _lastBookPath = value; }
		}
		
		private string _lastOpenPath = @"\";

		public string LastOpenPath
		{
			get { return _lastOpenPath; }
			set { _lastOpenPath = value; }
		}

		private List<string> _recentBooks = new System.Collections.Generic.List<string>();

		public List<string> RecentBooks
		{
			get { return _recentBooks; }
			set { _recentBooks = value; }
		}

		/// <summary>
		/// Falls back to the root folder if the folder lookup throws, and adds a trailing backslash
		/// before the file name.
		/// </summary>
		private static string Path
		{
			get { 
				string cd = @"\";
				try {
					cd = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				} catch { }
				if(!cd.EndsWith(@"\")) cd+=@"\";
				cd+="PictoPocket.xml";
				return cd; 
			}
		}

		public static ComicSettings Load() 
		{
			string fileName = ComicSettings.Path;
			if(File.Exists(fileName))
				return (ComicSettings)Utility.Deserialize(fileName,typeof(ComicSettings));
			else 
				return new ComicSettings();
		}

		public void Save()
		{
			Utility.Serialize(this,ComicSettings.Path);
		}
	}
}
