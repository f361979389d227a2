/*
 * Drives Form1 through Reader as a user would and checks the title's page counter, menus, view,
 * zoom, bars and saved files. A Reader built with true keeps the previous settings file, which is
 * how restarts are tested. The panel starts 237 by 265, and the worked numbers rest on it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PictoPocket.Tests
{
	public class Form1Tests
	{
		[Fact]
		public void StartReopensTheLastBookOfTheSettings()
		{
			string book = Reader.Book("Start", 700, 700, 700);
			using (Reader first = new Reader())
			{
				Assert.Equal("PictoPocket", first.Form.Text);
				Assert.Equal("Full", first.Form.Menu.MenuItems[0].Text);
				Assert.Equal("Menu", first.Form.Menu.MenuItems[1].Text);
				first.Open(book);
			}
			// A restart that keeps the settings reopens the last book at page 1, fitted to the
			// panel; once the book is deleted it starts empty.
			using (Reader again = new Reader(true))
			{
				Assert.Equal("Picto 1/3", again.Form.Text);
				Assert.Equal(again.Panel.Size, again.Book().OutputRectangle.Size);
				Assert.True(again.Book().IsZoomFit);
			}
			File.Delete(book);
			using (Reader gone = new Reader(true))
			{
				Assert.Equal("PictoPocket", gone.Form.Text);
				Assert.Null(gone.Book());
			}
		}

		[Fact]
		public void OpenShowsTheBookSmartFittedAndStartsInTheLastFolder()
		{
			// Other.cbds is later opened by bare name, which relies on the dialog starting in
			// Home, the last folder.
			Reader.Book("Other", 800, 700);
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Opened", 600, 700, 700));
				Assert.Equal("Picto 1/3", r.Form.Text);
				Assert.Equal(600, r.Book().ViewWidth);
				r.Open("Other.cbds");
				Assert.Equal("Picto 1/2", r.Form.Text);
				Assert.Equal(Reader.Home, r.Get<ComicSettings>("_cs").LastOpenPath);
			}
		}

		[Fact]
		public void RecentListsSixBooksNewestFirstAndOpensTheChosenOne()
		{
			using (Reader r = new Reader())
			{
				// Seven opens drop No1 from a six-entry, newest-first list; choosing entry 3, No4,
				// reopens it and moves it to the top.
				for (int i = 1; i <= 7; i++)
					r.Open(Reader.Book("Recent.No" + i, 700, 700));
				Menu.MenuItemCollection items = r.Get<MenuItem>("menuOpenRecent").MenuItems;
				Assert.Equal(6, items.Count);
				Assert.Equal("Recent.No7", items[0].Text);
				Assert.Equal("Recent.No2", items[5].Text);
				items[3].PerformClick();
				Assert.EndsWith("Recent.No4.cbds", r.Get<ComicSettings>("_cs").LastBookPath);
				Assert.Equal("Recent.No4", r.Get<MenuItem>("menuOpenRecent").MenuItems[0].Text);
			}
		}

		[Fact]
		public void EnterAndPrevTurnPagesInNumericOrderAndWrap()
		{
			using (Reader r = new Reader())
			{
				// Pages are stored in reverse order and widths 701 to 711 mark them; 10 and 11
				// would sort before 2 as text.
				r.Open(Reader.Book("Pages", 701, 702, 703, 704, 705, 706, 707, 708, 709, 710, 711));
				r.Keys("Return");
				Assert.Equal("Picto 2/11", r.Form.Text);
				Assert.Equal(702, r.Book().PageWidth);
				// From page 2, one Prev reaches page 1 and the next wraps to 11; Return on 11
				// wraps to 1.
				r.Click("menuPrev");
				r.Click("menuPrev");
				Assert.Equal("Picto 11/11", r.Form.Text);
				Assert.Equal(711, r.Book().PageWidth);
				r.Keys("Return");
				Assert.Equal(701, r.Book().PageWidth);
			}
		}

		[Fact]
		public void ZoomMenuStepsWithinItsFloorAndCeiling()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Zoom", 700));
				ComicBook cb = r.Book();
				r.Click("menuZoom100Percent");
				Assert.Equal(cb.OutputWidth, cb.ViewWidth);
				r.Click("menuZoomFit");
				Assert.True(cb.IsZoomFit);
				// From fit, Zoom In gives 1.25 and a view 700 / 1.25 = 560 wide; Zoom Out More
				// halves to 0.5, and Zoom In More stops at 10.
				r.Click("menuZoomIn");
				Assert.Equal(1.25, cb.ZoomLevel);
				Assert.Equal(560, cb.ViewWidth);
				r.Click("menuZoomOut");
				Assert.Equal(1.0, cb.ZoomLevel);
				r.Click("menuZoomOutMore");
				Assert.Equal(0.5, cb.ZoomLevel);
				for (int i = 0; i < 10; i++)
					r.Click("menuZoomInMore");
				Assert.Equal(10.0, cb.ZoomLevel);
			}
		}

		[Fact]
		public void IndexGoesToTheChosenPageAndCancelLeavesThePage()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Index", 700, 700, 700));
				// The zoomed, panned view is noted so that a closed index can be shown to leave it
				// alone.
				r.Click("menuZoomIn");
				r.Keys("Right Down");
				Point view = r.Book().ViewRectangle.Location;
				Reader.Answer(index => index.Close());
				r.Click("menuIndex");
				Assert.Equal("Picto 1/3", r.Form.Text);
				Assert.Equal(view, r.Book().ViewRectangle.Location);

				// The 30 by 40 image size comes from the ini's thWidth and thHeight; item index 2
				// is page 3.
				Reader.Answer(index =>
				{
					ListView pages = (ListView)index.Controls[0];
					Assert.Equal(new Size(30, 40), pages.LargeImageList.ImageSize);
					Assert.Equal("3", pages.Items[2].Text);
					pages.Items[2].Selected = true;
					typeof(ListView).GetMethod("OnItemActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pages, new object[] { EventArgs.Empty });
				});
				r.Click("menuIndex");
				Assert.Equal("Picto 3/3", r.Form.Text);
				Assert.Equal(Point.Empty, r.Book().ViewRectangle.Location);
			}
		}

		[Fact]
		public void ArrowKeysPanArmAStepAndTurnThePage()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Keys", 700, 700));
				// At 1.25 the view is 560 wide, so each Right moves 560 / 16 = 35 and four steps
				// reach the right edge at 140; the fifth only turns the bar red.
				r.Click("menuZoomIn");
				ComicBook cb = r.Book();
				HPosition bar = r.Get<HPosition>("hsb1");
				r.Keys("Right");
				Assert.Equal(560 / 16, cb.ViewX);
				r.Keys("Right Right Right Right");
				Assert.Equal(cb.ViewXMax, cb.ViewX);
				Assert.Equal(Color.Red, bar.ForeColor);
				// Up disarms; one Right arms again and the next goes to the left edge at ViewYMax.
				r.Keys("Up");
				Assert.Equal(Color.White, bar.ForeColor);
				r.Keys("Right Right");
				Assert.Equal(new Point(0, cb.ViewYMax), cb.ViewRectangle.Location);
				// Four steps, one to arm, one to turn to page 2; two Lefts arm and then return to
				// page 1's far corner.
				r.Keys("Right Right Right Right Right Right");
				Assert.Equal("Picto 2/2", r.Form.Text);
				Assert.Equal(Point.Empty, cb.ViewRectangle.Location);
				r.Keys("Left");
				Assert.Equal(Color.Red, bar.ForeColor);
				r.Keys("Left");
				Assert.Equal("Picto 1/2", r.Form.Text);
				Assert.Equal(new Point(cb.ViewXMax, cb.ViewYMax), cb.ViewRectangle.Location);
			}
		}

		[Fact]
		public void KeyZeroTogglesSmartFitAndTheLastCustomZoom()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Zero", 700));
				ComicBook cb = r.Book();
				r.Click("menuZoomIn");
				// 0 switches to fit, and 0 again returns to zoom 1.25 with ViewX 35.
				r.Keys("Right");
				r.Keys("0");
				Assert.True(cb.IsZoomFit);
				Assert.Equal(0, cb.ViewX);
				r.Keys("0");
				Assert.Equal(1.25, cb.ZoomLevel);
				Assert.Equal(560 / 16, cb.ViewX);
			}
		}

		[Fact]
		public void DraggingMovesTheViewWithThePointer()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Drag", 700));
				r.Click("menuZoomIn");
				ComicBook cb = r.Book();
				// A few pixels of movement leave the view still; at (80,70) the pointer has moved
				// 20 left and 30 up, so the view moves 20 right and 30 down.
				r.Mouse("Down", 100, 100);
				r.Mouse("Move", 102, 97);
				Assert.Equal(Point.Empty, cb.ViewRectangle.Location);
				r.Mouse("Move", 80, 70);
				Assert.Equal(new Point(20, 30), cb.ViewRectangle.Location);
				r.Mouse("Up", 80, 70);
				r.Mouse("Move", 0, 0);
				Assert.Equal(new Point(20, 30), cb.ViewRectangle.Location);
			}
		}

		[Fact]
		public void FullHidesTheMenuAndABottomTapBringsItBack()
		{
			using (Reader r = new Reader())
			{
				Menu menu = r.Form.Menu;
				r.Click("menuFullScreen");
				Assert.True(Reader.Wait(() => r.Form.WindowState == FormWindowState.Maximized));
				Assert.Null(r.Form.Menu);
				// A press 30 pixels above the bottom leaves the menu hidden; one 10 pixels above
				// restores window and menu.
				r.Mouse("Down", 10, r.Panel.Height - 30);
				Assert.Null(r.Form.Menu);
				r.Mouse("Down", 10, r.Panel.Height - 10);
				Assert.True(Reader.Wait(() => r.Form.WindowState == FormWindowState.Normal && r.Form.Width < 300));
				Assert.Same(menu, r.Form.Menu);
			}
		}

		[Fact]
		public void BarsShowTheViewsShareAndPlace()
		{
			using (Reader r = new Reader())
			{
				r.Open(Reader.Book("Bars", 700));
				r.Click("menuZoomIn");
				r.Keys("Right Down");
				ComicBook cb = r.Book();
				// The horizontal line starts at 237 * 35 / 700 = 11 and runs 237 * 560 / 700 = 189
				// pixels; the vertical one is scaled by the 900-high page.
				Assert.Equal(new int[] { 237 * 35 / 700, 237 * 560 / 700 }, Line(r.Get<Control>("hsb1"), true));
				Assert.Equal(new int[] { 265 * cb.ViewY / 900, 265 * cb.ViewHeight / 900 }, Line(r.Get<Control>("vsb1"), false));
			}
		}

		/// <summary>
		/// Scans row or column 1 of a snapshot, where VPosition draws at x = 1, and gives the first
		/// white pixel's index and the white count, or -1 and 0.
		/// </summary>
		static int[] Line(Control bar, bool across)
		{
			using (Bitmap shot = new Bitmap(bar.Width, bar.Height))
			{
				bar.DrawToBitmap(shot, new Rectangle(Point.Empty, bar.Size));
				int length = across ? bar.Width : bar.Height, start = -1, count = 0;
				for (int i = 0; i < length; i++)
				{
					if (shot.GetPixel(across ? i : 1, across ? 1 : i).ToArgb() != Color.White.ToArgb()) continue;
					if (start < 0) start = i;
					count++;
				}
				return new int[] { start, count };
			}
		}

		[Fact]
		public void ResizeLaysOutAgainAndKeepsTheMagnification()
		{
			using (Reader r = new Reader())
			{
				Assert.Equal(new Rectangle(0, 0, 237, 265), r.Panel.Bounds);
				r.Open(Reader.Book("Resize", 700));
				double magnification = (double)r.Book().OutputWidth / r.Book().ViewWidth;
				// The bars keep a 3-pixel strip on the right and bottom, so 300 by 400 leaves a
				// 297 by 397 panel; magnification must hold to two places.
				r.Form.ClientSize = new Size(300, 400);
				Application.DoEvents();
				Assert.Equal(new Rectangle(0, 0, 297, 397), r.Panel.Bounds);
				Assert.Equal(new Rectangle(0, 397, 297, 3), r.Get<Control>("hsb1").Bounds);
				Assert.Equal(new Rectangle(297, 0, 3, 397), r.Get<Control>("vsb1").Bounds);
				Assert.Equal(magnification, (double)r.Book().OutputWidth / r.Book().ViewWidth, 2);
			}
		}

		[Fact]
		public void SwitchingBooksSavesABookmarkThatReopeningRestores()
		{
			string book = Reader.Book("Marked", 700, 700, 700);
			using (Reader r = new Reader())
			{
				r.Open(book);
				// Page 3, zoom 1.25 and ViewX 35 are saved to Marked.bmk on switching; the
				// restored view is 560 wide and 560 * 265 / 237 = 626 high.
				r.Keys("Return Return");
				r.Click("menuZoomIn");
				r.Keys("Right");
				r.Open(Reader.Book("Unmarked", 700));
				Assert.True(File.Exists(Path.ChangeExtension(book, ".bmk")));
				r.Open(book);
				Assert.Equal("Picto 3/3", r.Form.Text);
				Assert.Equal(1.25, r.Book().ZoomLevel);
				Assert.Equal(new Rectangle(35, 0, 560, 626), r.Book().ViewRectangle);
			}
		}

		[Fact]
		public void ExitWithABookSavesTheSettingsForTheNextStart()
		{
			// Closing with no book open writes no settings file.
			using (Reader empty = new Reader())
				empty.Form.Close();
			Assert.False(File.Exists(Reader.Settings));

			string book = Reader.Book("Saved", 700);
			using (Reader r = new Reader())
			{
				r.Open(book);
				// Exit with a book saves it as last and only recent book, with Home as last
				// folder.
				r.Click("menuExit");
			}
			using (Reader next = new Reader(true))
			{
				ComicSettings settings = next.Get<ComicSettings>("_cs");
				Assert.Equal(book, settings.LastBookPath);
				Assert.Equal(Reader.Home, settings.LastOpenPath);
				Assert.Equal(new string[] { book }, settings.RecentBooks);
			}
		}

		[Fact]
		public void AboutShowsTheNameVersionAndSite()
		{
			using (Reader r = new Reader())
			{
				string shown = "";
				// The About box's text is gathered from all its private string fields before it is
				// closed; it must hold name, version and a site address.
				Reader.Answer(box =>
				{
					foreach (FieldInfo field in box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
						if (field.FieldType == typeof(string)) shown += field.GetValue(box);
					box.Close();
				});
				r.Click("menuAbout");
				Assert.Contains("PictoPocket 0.1\nhttp://", shown);
			}
		}
	}
}
