/*
 * Divers, buddies, weightings, statistics and Reset Sync, run through the program's own forms
 * (their handlers called by reflection) and classes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class ToolTests
	{
		[Fact]
		public void DeletingTheCurrentDiverMakesARemainingDiverCurrent()
		{
			TestProgram.Fresh();
			Diver first = TestProgram.AddDiver("Ann", "metric");
			Diver second = TestProgram.AddDiver("Bob", "metric");
			formMain.DiverList.deleteDiver(second.ID);
			Assert.Equal(first.ID, formMain.DiverList.getCurrentDiver());
			Assert.Equal(first.ID, new Divers(-1).getCurrentDiver());
		}

		[Fact]
		public void TheFirstStartsDiversDialogDeletesADiverAndStaysOpen()
		{
			TestProgram.Fresh();
			TestProgram.AddDiver("Ann", "metric");
			TestProgram.AddDiver("Temp", "metric");
			// Shown by formMain_Load as a dialog, with no MDI parent.
			formDivers dialog = new formDivers();
			Priv.Call(dialog, "formDivers_Load", null, EventArgs.Empty);
			ListView list = DiveLogTests.ListWithHandle(dialog, "listDivers");
			list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Temp").Selected = true;
			Person.Answers(() => Priv.Call(dialog, "buttonDelete_Click", null, EventArgs.Empty), DialogResult.Yes);
			Assert.Equal("Ann", list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
			Assert.False(dialog.IsDisposed);
		}

		[Fact]
		public void BuddiesSortOnTheClickedColumnAndReverseOnASecondClick()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			foreach (string[] name in new[] { new[] { "Abel", "Zoe" }, new[] { "Zed", "Adam" } })
			{
				Buddy buddy = new Buddy(-1, diver.ID);
				buddy.ProvideNewID(Buddies.getNextId());
				buddy.lastName = name[0];
				buddy.firstName = name[1];
				buddy.Save();
			}
			formBuddies form = new formBuddies();
			DiveLogTests.Open(form, main);
			ListView list = DiveLogTests.ListWithHandle(form, "listBuddies");
			Priv.Call(form, "listBuddies_ColumnClick", list, new ColumnClickEventArgs(1));
			Assert.Equal("Zed", list.Items[0].Text);
			Priv.Call(form, "listBuddies_ColumnClick", list, new ColumnClickEventArgs(1));
			Assert.Equal("Abel", list.Items[0].Text);
		}

		[Fact]
		public void MaximumDepthIsInTheDiversUnitForADiveLoggedInTheOther()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			DiveLogTests.SavedDive(diver.ID, 1, "20", "metric");
			DiveLogTests.SavedDive(diver.ID, 2, "100", "imperial");
			// The main window's statistics panel reads it for the current diver.
			formStatistics panel = new formStatistics();
			panel.LoadStatistics();
			ListView list = (ListView)Priv.Field(panel, "listViewStatistics");
			Assert.Equal("30.48 m", list.Items[5].SubItems[1].Text);
		}

		[Fact]
		public void AnOpenStatisticsWindowRefreshedTwiceCountsEachDiveOnce()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			DiveLogTests.SavedDive(diver.ID, 1, "15", "metric");
			formDiveStatistics form = new formDiveStatistics();
			DiveLogTests.Open(form, main);
			main.loadStatistics();
			main.loadStatistics();
			Assert.Equal(new[] { 0, 1, 0 }, ((ArrayList)Priv.Field(form, "DepthList")).Cast<int>().Take(3));
		}

		[Fact]
		public void WeightingsAreAddedAndDeletedForTheCurrentDiver()
		{
			formMain main = TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Ann", "metric");
			FormWeightingTable form = new FormWeightingTable();
			DiveLogTests.Open(form, main);
			((TextBox)Priv.Field(form, "textBoxType")).Text = "Wetsuit";
			((TextBox)Priv.Field(form, "textBoxCondition")).Text = "Salt";
			((TextBox)Priv.Field(form, "textBoxWeight")).Text = "6";
			Priv.Call(form, "buttonAdd_Click", null, EventArgs.Empty);
			Weighting stored = new Weightings(diver.ID).getWeighting(0);
			Assert.Equal("Wetsuit Salt 6", stored.Type + " " + stored.Condition + " " + stored.Weight);
			// As the Delete button does once the deletion is confirmed.
			formMain.weightings.DeleteWeighting(stored.ID);
			Assert.Equal(new[] { 0, 0 }, new[] { formMain.weightings.Count, new Weightings(diver.ID).Count });
		}

		[Fact]
		public void ResetSyncDatesTheLastSynchronizationBackTo2000()
		{
			formMain main = TestProgram.Fresh();
			Priv.Call(main, "menuItemResetSync_Click", null, EventArgs.Empty);
			Assert.Equal(Connection.DateString(new DateTime(2000, 1, 1)),
				DesktopRegistry.getDAValue("LastSynchronized"));
		}
	}
}
