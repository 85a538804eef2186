/*
 * The dive log and the dive entry window: a new dive with its signature, the clones, the entry's
 * deco-stop and cylinder menus, the printed page and deleting a dive, run through the program's
 * own forms (their handlers called by reflection) and classes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class DiveLogTests
	{
		/// <summary>Opens an MDI child: Mono raises no Load for a child of the unshown main window.</summary>
		internal static void Open(Form form, formMain main)
		{
			form.MdiParent = main;
			Priv.Call(form, form.GetType().Name + "_Load", null, EventArgs.Empty);
		}

		/// <summary>Mono sorts and selects only in a list whose window exists.</summary>
		internal static ListView ListWithHandle(Form form, string name)
		{
			ListView list = (ListView)Priv.Field(form, name);
			list.Handle.ToString();
			return list;
		}

		/// <summary>A dive saved for the diver, read back and loaded as the log's list holds it.</summary>
		internal static Dive SavedDive(int diverId, int no, string depth, string unit)
		{
			Dive dive = new Dive(-1, diverId);
			dive.ProvideNewID(Dives.getNextId());
			dive.DiveNo = no;
			dive.Depth = depth;
			dive.Unit = unit;
			dive.Save();
			return Read(dive);
		}

		/// <summary>A deco stop, a cylinder, a profile point and a GPS position stored for the dive.</summary>
		static void StoreChildren(Dive dive)
		{
			DecoStop stop = new DecoStop(-1, dive.ID);
			stop.ProvideNewID(DecoStops.getNextId());
			stop.Depth = 5;
			stop.Save();
			Tank tank = new Tank(-1, dive.ID);
			tank.ProvideNewID(Tanks.getNextId());
			tank.Size = "12";
			tank.Save();
			ProfilePoint point = new ProfilePoint(-1, dive.ID);
			point.ID = Profile.getNextId();
			point.Depth = 10;
			point.LastUpdated = DateTime.Now;
			point.Save();
			WindowTests.AddPoint(dive);
		}

		/// <summary>The dive with its children and a signature stored, read back.</summary>
		static Dive WithChildren(Dive dive)
		{
			StoreChildren(dive);
			// Read before it is set, as the entry's SaveDive does.
			dive.signature.EnsureLoaded();
			dive.signature.DiveSignature = "1,1*2,2";
			dive.signature.Save();
			return Read(dive);
		}

		static Dive Read(Dive dive)
		{
			Dive read = new Dive(dive.ID, dive.DiverId);
			read.EnsureLoaded();
			return read;
		}

		[Fact]
		public void NewDiveOfAMetricDiverIsStoredMetricWithItsSignature()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			formDiveLogs logs = new formDiveLogs(main) { MdiParent = main };
			Priv.Call(logs, "buttonNew_Click", null, EventArgs.Empty);
			frmDiveLogEntry entry = main.MdiChildren.OfType<frmDiveLogEntry>().Single();
			Open(entry, main);
			Control pad = (Control)Priv.Field(entry, "_signature");
			Priv.Call(pad, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			Priv.Call(pad, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20, 15, 0));
			Priv.Call(pad, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, 15, 0));
			Priv.Call(entry, "buttonOK_Click", null, EventArgs.Empty);

			Dive stored = new Dives(diver.ID).getDive(0);
			Assert.Equal("metric", stored.Unit);
			Assert.Equal("10,10*20,15", stored.signature.DiveSignature);
			frmDiveLogEntry again = new frmDiveLogEntry(logs, true, stored);
			Open(again, main);
			Assert.Equal("10,10*20,15", ((SignatureControl)Priv.Field(again, "_signature")).Signature);
		}

		[Fact]
		public void CloneCopiesTheDiveWithItsStopsCylindersAndSignature()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			Dive copy = Read(WithChildren(SavedDive(diver.ID, 1, "18", "metric")).Duplicate(2));
			Assert.Equal(new object[] { 2, "18", "metric", 1, "12", "1,1*2,2" },
				new object[] { copy.DiveNo, copy.Depth, copy.Unit, copy.decostops.Count, copy.tanks.getTank(0).Size, copy.signature.DiveSignature });
		}

		[Fact]
		public void CloneToDiverIsNumberedAfterTheTargetDiversDives()
		{
			TestProgram.Fresh();
			Diver target = TestProgram.AddDiver("Ben", "metric");
			for (int no = 1; no <= 3; no++)
				SavedDive(target.ID, no, "10", "metric");
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			// As "Clone To Diver" does once the target diver is picked.
			Dive copy = SavedDive(diver.ID, 7, "10", "metric").Duplicate(new Dives(target.ID).MaxDiveNo + 1);
			copy.DiverId = target.ID;
			copy.Save();
			Dives targets = new Dives(target.ID);
			Assert.Equal(new[] { 1, 2, 3, 4 }, Enumerable.Range(0, targets.Count).Select(i => targets.getDive(i).DiveNo));
		}

		[Fact]
		public void StopCylinderAndProfileMenusOfferEditAndDeleteOnlyForASelectedRowOfAnUnlockedDive()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			Dive dive = WithChildren(SavedDive(diver.ID, 1, "18", "metric"));
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, dive);
			Open(entry, main);
			// The menu, its items' infix and the list.
			foreach (string[] menu in new[] { new[] { "DecoStop", "DecoStop", "listViewDecoStop" }, new[] { "Tanks", "Tanks", "listViewAir" }, new[] { "Profile", "", "listViewProfile" } })
			{
				Func<string> offered = () =>
				{
					Priv.Call(entry, "contextMenu" + menu[0] + "_Popup", null, EventArgs.Empty);
					return ((MenuItem)Priv.Field(entry, "menuItem" + menu[1] + "Update")).Enabled + " " + ((MenuItem)Priv.Field(entry, "menuItem" + menu[1] + "Delete")).Enabled;
				};
				dive.Locked = false;
				Assert.Equal("False False", offered());
				ListWithHandle(entry, menu[2]).Items[0].Selected = true;
				Assert.Equal("True True", offered());
				dive.Locked = true;
				Assert.Equal("False False", offered());
				// Nor does a double-click open the row for editing.
				Priv.Set(entry, "isEdit", false);
				Priv.Call(entry, menu[2] + "_DoubleClick", null, EventArgs.Empty);
				Assert.False((bool)Priv.Field(entry, "isEdit"));
			}
			// Locking takes New from each menu, the profile's included.
			Priv.Call(entry, "LockDive");
			Assert.Equal("False False False", string.Join(" ", new[] { "menuItemDecoStopNew", "menuItemTanksNew", "menuItem3" }.Select(n => ((MenuItem)Priv.Field(entry, n)).Enabled)));
		}

		[Fact]
		public void PrintedPagesShowTheEndGroupAndTheSurfaceTemperature()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			formDiveLogs logs = new formDiveLogs(main);
			Priv.Set(logs, "printDiver", diver);
			frmDiveLogEntry entry = new frmDiveLogEntry(logs, true, SavedDive(diver.ID, 1, "10", "metric"));
			foreach (Form form in new Form[] { logs, entry })
			{
				// The page drawn into a bitmap for a dive with the given end group and surface
				// temperature; the start group and bottom temperature stay the same.
				Func<string, string, byte[]> page = (groupOut, surface) =>
				{
					Dive dive = new Dive(-1, diver.ID) { PressureGroupIn = "A", PressureGroupOut = groupOut, TemperatureBottom = "20", TemperatureSurface = surface };
					Priv.Set(form, form == logs ? "printDive" : "aDive", dive);
					using (Bitmap bitmap = new Bitmap(560, 820))
					using (MemoryStream png = new MemoryStream())
					{
						using (Graphics g = Graphics.FromImage(bitmap))
							Priv.Call(form, "printDocument1_PrintPage", null, new PrintPageEventArgs(g, Rectangle.Empty, Rectangle.Empty, null));
						bitmap.Save(png, ImageFormat.Png);
						return png.ToArray();
					}
				};
				Assert.NotEqual(page("A", "20"), page("D", "20"));
				Assert.NotEqual(page("A", "20"), page("A", "27"));
			}
		}

		[Fact]
		public void ThePadShowsTheLoadedAndTheDrawnStrokesAtTheSizeTheScaledFormGivesIt()
		{
			TestProgram.Fresh();
			// Wider than its background image, as the entry's scaling to its font makes it.
			SignatureControl pad = new SignatureControl { Size = new Size(341, 56) };
			Func<Bitmap> paint = () =>
			{
				Bitmap shown = new Bitmap(341, 56);
				using (Graphics g = Graphics.FromImage(shown))
					Priv.Call(pad, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 341, 56)));
				return shown;
			};
			pad.LoadSignature("10,10*300,10");
			Priv.Call(pad, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 40, 0));
			// The pad repaints after each move, and once after the stroke ends; the stroke's first
			// segment stays while the rest is drawn.
			foreach (int x in new[] { 150, 300 })
			{
				Priv.Call(pad, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, 40, 0));
				using (Bitmap shown = paint())
					Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(100, 40).ToArgb());
			}
			Priv.Call(pad, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 300, 40, 0));
			using (Bitmap shown = paint())
				Assert.Equal(new[] { Color.Black.ToArgb(), Color.Black.ToArgb() }, new[] { shown.GetPixel(290, 10).ToArgb(), shown.GetPixel(290, 40).ToArgb() });
			// Each stroke is listed once, however often the pad is painted.
			Assert.Equal(2, pad.Lines.Count);
		}

		[Fact]
		public void LeavingTheEndGroupSetsTheGroupAndKeepsTheEndPressure()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			Dive dive = SavedDive(diver.ID, 1, "10", "metric");
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, dive);
			Open(entry, main);
			((TextBox)Priv.Field(entry, "textAirEnd")).Text = "50";
			Priv.Call(entry, "textAirEnd_Leave", null, EventArgs.Empty);
			((ComboBox)Priv.Field(entry, "comboEndPG")).Text = "C";
			Priv.Call(entry, "comboEndPG_Leave", null, EventArgs.Empty);
			// As a Cancel leaves them on the dive log's dive, which Clone then copies.
			Assert.Equal("50 C", dive.PressureEnd + " " + dive.PressureGroupOut);
		}

		[Fact]
		public void TheProfileChartStaysInsideItsTabOnceTheEntryHasScaledItself()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, SavedDive(diver.ID, 1, "10", "metric"));
			entry.Show();
			((TabControl)Priv.Field(entry, "tabControl")).SelectedIndex = 4;
			Application.DoEvents();
			Control chart = (Control)Priv.Field(entry, "plotSurface");
			Assert.InRange(chart.Right, 1, chart.Parent.ClientSize.Width);
			Priv.Set(entry, "buttonExit", true);
			entry.Close();
		}

		[Fact]
		public void ASiteAddedFromTheEntryIsOfferedInTheEntrysSiteList()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			Location reef = new Location(-1, diver.ID) { location = "Reef", State = "", Country = "" };
			reef.ProvideNewID(Locations.getNextId());
			reef.Save();
			formMain.locations.Add(reef);
			// The list may read itself from the database first, making its own object of the row.
			reef = formMain.locations.getLocation(0);
			// Mono selects only in a combo whose window exists.
			Func<Form, string, ComboBox> combo = (form, name) => { ComboBox c = (ComboBox)Priv.Field(form, name); c.Handle.ToString(); return c; };
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, SavedDive(diver.ID, 1, "10", "metric"));
			Open(entry, main);
			combo(entry, "comboBoxLocation").SelectedItem = reef;
			// As the sites window's New opens the editor.
			DiveSite site = new DiveSite(-1) { LocationId = -1, Name = "", Description = "" };
			site.ProvideNewID(DiveSites.getNextId());
			FormDiveSite editor = new FormDiveSite(site);
			Open(editor, main);
			combo(editor, "comboBoxLocation").SelectedItem = reef;
			((TextBox)Priv.Field(editor, "textboxName")).Text = "Wall";
			Priv.Call(editor, "buttonOK_Click", null, EventArgs.Empty);
			Assert.Equal("Wall", ((ComboBox)Priv.Field(entry, "comboBoxDiveSites")).Items.Cast<DiveSite>().Single().Name);
		}

		// OK on a new site with no location chosen.
		[Fact]
		public void OkOnANewSiteWithoutALocationAsksForOneAndKeepsTheEdits()
		{
			formMain main = TestProgram.Fresh();
			DiveSite site = new DiveSite(-1) { LocationId = -1, Name = "", Description = "" };
			site.ProvideNewID(DiveSites.getNextId());
			FormDiveSite editor = new FormDiveSite(site);
			Open(editor, main);
			((TextBox)Priv.Field(editor, "textboxName")).Text = "Wall";
			Person.Answers(() => Priv.Call(editor, "buttonOK_Click", null, EventArgs.Empty), DialogResult.OK);
			Assert.False(editor.IsDisposed);
			Assert.Equal("Wall", ((TextBox)Priv.Field(editor, "textboxName")).Text);
		}

		[Fact]
		public void DeletingADiveRemovesItAndItsChildrenAndKeepsTheOthers()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			SavedDive(diver.ID, 1, "10", "metric");
			Dive gone = WithChildren(SavedDive(diver.ID, 2, "20", "metric"));
			formDiveLogs logs = new formDiveLogs(main);
			Open(logs, main);
			// As the Delete button does once the deletion is confirmed.
			formMain.dives.DeleteDive(gone.ID);
			logs.LoadDives();
			ListView list = (ListView)Priv.Field(logs, "listDiveLog");
			Assert.Equal(1, ((Dive)list.Items.Cast<ListViewItem>().Single().Tag).DiveNo);
			Assert.Equal(new[] { 1, 0, 0, 0, 0 }, new[] { new Dives(diver.ID).Count, new DecoStops(gone.ID).Count, new Tanks(gone.ID).Count,
				new Profile(gone.ID).Count, new GPS(gone.ID).Count });
		}

		[Fact]
		public void CancellingANewDiveRemovesTheRowsStoredForItAndCancellingAnEditKeepsThem()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			formDiveLogs logs = new formDiveLogs(main) { MdiParent = main };
			Func<Dive, string> stored = dive => new DecoStops(dive.ID).Count + " " + new Tanks(dive.ID).Count + " " + new Profile(dive.ID).Count + " " + new GPS(dive.ID).Count;
			// Cancel, and No at the closing question.
			foreach (Action<frmDiveLogEntry> close in new Action<frmDiveLogEntry>[] {
				entry => Priv.Call(entry, "buttonCancel_Click", null, EventArgs.Empty),
				entry => Person.Answers(() => Priv.Call(entry, "frmDiveLogEntry_Closing", null, new System.ComponentModel.CancelEventArgs()), DialogResult.No) })
			{
				Priv.Call(logs, "buttonNew_Click", null, EventArgs.Empty);
				frmDiveLogEntry entry = main.MdiChildren.OfType<frmDiveLogEntry>().Single();
				Open(entry, main);
				Dive dive = Priv.Get<Dive>(entry, "aDive");
				StoreChildren(dive);
				close(entry);
				entry.Dispose();
				Assert.Equal("0 0 0 0", stored(dive));
			}
			Dive saved = WithChildren(SavedDive(diver.ID, 1, "18", "metric"));
			frmDiveLogEntry edit = new frmDiveLogEntry(logs, true, saved);
			Open(edit, main);
			Priv.Call(edit, "buttonCancel_Click", null, EventArgs.Empty);
			Assert.Equal("1 1 1 1", stored(saved));
		}

		[Fact]
		public void PrintingFromTheEntryPrintsTheSignatureDrawnInThisEdit()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			Dive dive = SavedDive(diver.ID, 1, "10", "metric");
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, dive);
			Open(entry, main);
			Control pad = (Control)Priv.Field(entry, "_signature");
			Priv.Call(pad, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			Priv.Call(pad, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20, 15, 0));
			Priv.Call(pad, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, 15, 0));
			// As Print fills the dive before the printer is chosen.
			Priv.Call(entry, "PopulateDiveObject");
			Assert.Equal("10,10*20,15", dive.signature.DiveSignature);
		}

		[Fact]
		public void PrintingWithABlankDiveNumberSaysSoInsteadOfFailing()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Mia", "metric");
			frmDiveLogEntry entry = new frmDiveLogEntry(null, true, SavedDive(diver.ID, 1, "10", "metric"));
			Open(entry, main);
			((TextBox)Priv.Field(entry, "textDiveNo")).Text = "";
			Assert.Equal("MessageBoxForm", Person.Answers(() => Priv.Call(entry, "buttonPrint_Click", null, EventArgs.Empty), DialogResult.OK).Single().GetType().Name);
		}
	}
}
