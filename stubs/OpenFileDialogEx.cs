// Stand-in for MobilePractices.OpenFileDialogEx, the Windows Mobile file dialog, which this desktop lacks.
// It hands on to WinForms' own OpenFileDialog.
using System.IO;
using System.Windows.Forms;

namespace MobilePractices.OpenFileDialogEx
{
	public class OpenFileDialogEx
	{
		private string _filter = "*.*";
		private string _currentPath = "";
		private string _fileName = "";
		private string _text = "";

		public string Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}

		public string CurrentPath
		{
			get { return _currentPath; }
			set { _currentPath = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public DialogResult ShowDialog()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = _filter + "|" + _filter;
				dialog.InitialDirectory = _currentPath;
				dialog.FileName = _fileName;
				dialog.Title = _text;
				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					_fileName = dialog.FileName;
					_currentPath = Path.GetDirectoryName(_fileName);
				}
				return result;
			}
		}
	}
}
