/*
 * Faults seen running the tools from the program's start: sorted buddy, kit and service lists
 * taking new rows, the statistics panel's figures, and the exported qualification ids.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class ToolUseTests
	{
		[Fact]
		public void SortedBuddyKitAndServiceListsTakeNewRowsWhole()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			formBuddies buddies = new formBuddies();
			DiveLogTests.Open(buddies, main);
			ListView list = DiveLogTests.ListWithHandle(buddies, "listBuddies");
			Priv.Call(buddies, "listBuddies_ColumnClick", list, new ColumnClickEventArgs(1));
			foreach (string first in new[] { "Zoe", "Adam" })
			{
				// As the buddy window's OK saves a new buddy.
				Buddy buddy = new Buddy(-1, diver.ID);
				buddy.ProvideNewID(Buddies.getNextId());
				formBuddy edit = new formBuddy(buddies, buddy);
				((TextBox)Priv.Field(edit, "textBoxFirstName")).Text = first;
				Priv.Call(edit, "SaveBuddy");
			}
			Assert.Equal(2, list.Items.Count);
			Assert.Equal("Adam", list.Items[0].SubItems[1].Text);

			frmDiveKit kits = new frmDiveKit(main);
			DiveLogTests.Open(kits, main);
			ListView kitList = DiveLogTests.ListWithHandle(kits, "listViewKit");
			ListView history = DiveLogTests.ListWithHandle(kits, "listViewHistory");
			Priv.Call(kits, "listViewKit_ColumnClick", kitList, new ColumnClickEventArgs(2));
			foreach (int days in new[] { 30, 3 })
			{
				((ComboBox)Priv.Field(kits, "comboBoxType")).Text = "Regulator";
				((DateTimePicker)Priv.Field(kits, "dateTimePickerService")).Value = DateTime.Today.AddDays(days);
				Priv.Call(kits, "buttonAdd_Click", null, EventArgs.Empty);
			}
			Assert.Equal(2, kitList.Items.Count);
			Assert.Equal(DateTime.Today.AddDays(3).ToShortDateString(), kitList.Items[0].SubItems[2].Text);
			kitList.Items[0].Selected = true;
			Priv.Call(kits, "listViewHistory_ColumnClick", history, new ColumnClickEventArgs(1));
			foreach (string servicer in new[] { "Zed", "Abe" })
			{
				((TextBox)Priv.Field(kits, "textBoxServicer")).Text = servicer;
				Priv.Call(kits, "buttonAddHistory_Click", null, EventArgs.Empty);
			}
			Assert.Equal(2, history.Items.Count);
			Assert.Equal("Abe", history.Items[0].SubItems[1].Text);
		}

		[Fact]
		public void PanelCountsDivesNotYetReadAndSkipsDivesWithoutTimeOutInAirConsumption()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			foreach (string timeOut in new[] { "40", "" })
			{
				Dive dive = new Dive(-1, diver.ID);
				dive.ProvideNewID(Dives.getNextId());
				dive.Depth = "10";
				dive.Unit = "metric";
				dive.TimeInHours = dive.TimeOutHours = "10";
				dive.TimeInMinutes = "0";
				dive.TimeOutMinutes = timeOut;
				dive.TankSize = "10";
				dive.PressureStart = "200";
				dive.PressureEnd = "40";
				dive.Save();
			}
			// The diver's dives unread, as after the login.
			formMain.LoadData();
			formStatistics panel = new formStatistics();
			panel.LoadStatistics();
			ListView list = (ListView)Priv.Field(panel, "listViewStatistics");
			Assert.Equal("0 hrs 40 mins", list.Items[3].SubItems[1].Text);
			// 160 bar of a 10 l tank over 40 minutes at 2 bar.
			Assert.Equal("20 l/min", list.Items[7].SubItems[1].Text);
		}

		[Fact]
		public void ExportedQualificationsCarryTheirIds()
		{
			TestProgram.Fresh();
			Diver anna = TestProgram.AddDiver("Anna", "metric");
			// As the diver details window stores a qualification.
			Qualification q = new Qualification(-1, anna.ID);
			q.ProvideNewID(Qualifications.getNextId());
			q.Organisation = q.QualificationName = q.QualificationNo = q.Instructor = q.DiveCentre = q.Comments = "x";
			q.LastUpdated = DateTime.Now;
			q.Save();
			formMain.DiverList = new Divers(-1);
			string file = Path.GetTempFileName();
			new ExportWizard.ExportXML().RunExport(file, anna.ID.ToString(), new ArrayList(new string[] { "qualifications" }));
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			File.Delete(file);
			Assert.Equal(q.ID.ToString(), doc.SelectSingleNode("//diver_qualification/qualificationId").InnerText);
		}
	}
}
