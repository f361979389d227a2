using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace PictoPocket.Tests
{
	/// <summary>
	/// Writes small books and drives Form1 the way a user does: through its menu items, its
	/// keys and its panel's mouse events.
	/// </summary>
	public class Reader : IDisposable
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "pictopocket-tests");
		public static readonly string Settings = Path.Combine(Home, ".config/PictoPocket.xml");
		public Form1 Form;

		static Reader()
		{
			if (Directory.Exists(Home)) Directory.Delete(Home, true);
			Directory.CreateDirectory(Path.Combine(Home, ".config"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
		}

		public Reader(bool keepSettings = false)
		{
			if (!keepSettings) File.Delete(Settings);
			Form = new Form1();
			Form.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// A book whose page n is widths[n-1] wide and 900 high, stored in reverse order after
		/// entries for its folders, as zip tools write them.
		/// </summary>
		public static string Book(string name, params int[] widths)
		{
			string path = Path.Combine(Home, name + ".cbds");
			File.Delete(Path.Combine(Home, name + ".bmk"));
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
			{
				foreach (string folder in new string[] { "IMAGE/", "THMB_N/", "SMALL_N/" })
					zip.PutNextEntry(new ZipEntry(folder));
				Add(zip, "comicbookds_book.ini", Encoding.ASCII.GetBytes("; book\r\nthWidth=30\r\nthHeight=40\r\n"));
				for (int page = widths.Length; page >= 1; page--)
				{
					Add(zip, "IMAGE/" + page + ".jpg", Picture(widths[page - 1], 900, ImageFormat.Jpeg));
					Add(zip, "THMB_N/" + page + ".png", Picture(30, 40, ImageFormat.Png));
					Add(zip, "SMALL_N/" + page + ".png", Picture(60, 80, ImageFormat.Png));
				}
			}
			return path;
		}

		static byte[] Picture(int width, int height, ImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, format);
				return stream.ToArray();
			}
		}

		static void Add(ZipOutputStream zip, string name, byte[] data)
		{
			zip.PutNextEntry(new ZipEntry(name));
			zip.Write(data, 0, data.Length);
		}

		public T Get<T>(string field)
		{
			return (T)typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
		}

		public ComicBook Book()
		{
			return Get<ComicBook>("_cb");
		}

		public Control Panel
		{
			get { return Get<Control>("Panel1"); }
		}

		public void Click(string menuItem)
		{
			Get<MenuItem>(menuItem).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Lets the window manager carry out a request, for at most three seconds.
		/// </summary>
		public static bool Wait(Func<bool> done)
		{
			for (int i = 0; i < 30 && !done(); i++)
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
			return done();
		}

		/// <summary>
		/// Presses keys on the display (xdotool names, such as "Right Right Return"), so that
		/// they reach the form the way a user's keys do.
		/// </summary>
		public void Keys(string keys)
		{
			Form.Activate();
			Wait(() => Form.ContainsFocus);
			System.Diagnostics.Process.Start("xdotool", "key --delay 30 " + keys).WaitForExit();
			ApplicationContext loop = new ApplicationContext();
			Timer stop = new Timer();
			stop.Interval = 300;
			stop.Tick += delegate { stop.Dispose(); loop.ExitThread(); };
			stop.Start();
			Application.Run(loop);
		}

		public void Mouse(string what, int x, int y)
		{
			typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		/// <summary>
		/// Runs answer on the first other form that opens while the next call runs.
		/// </summary>
		public static void Answer(Action<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (!(open is Form1) && open.Visible)
					{
						timer.Dispose();
						answer(open);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// File > Open, typing name into the dialog's file name box and pressing Open.
		/// </summary>
		public void Open(string name)
		{
			Answer(dialog =>
			{
				foreach (Control control in dialog.Controls)
					if (control.GetType() == typeof(ComboBox) && control.Text == "") control.Text = name;
				foreach (Control control in dialog.Controls)
					if (control is Button && control.Text == "Open") ((Button)control).PerformClick();
			});
			Click("menuOpenOther");
		}

		public void Dispose()
		{
			if (!Form.IsDisposed) Form.Close();
			Form.Dispose();
			Application.DoEvents();
		}
	}
}
