/*
 * The program's start and end: a fresh database is upgraded cleanly and the main window's data is
 * built; the main window run as the program runs it, its dialogs answered as a person would; the
 * single-instance check of Main.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Selmerix.DiveAssistant.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstDiverBecomesCurrentAndIsReadBack()
		{
			TestProgram.Fresh();
			Diver diver = TestProgram.AddDiver("Anna", "metric");
			Divers divers = new Divers(-1);
			Assert.Equal(diver.ID, divers.getCurrentDiver());
			Assert.Equal("metric", divers.getIdDiver(diver.ID).Unit);
		}

		/// <summary>A later start: a diver on record and the disclaimer accepted.</summary>
		static formMain LaterStart()
		{
			formMain main = TestProgram.Fresh();
			TestProgram.AddDiver("Anna", "metric");
			DesktopRegistry.setDAValue("Disclaimer", "true");
			return main;
		}

		[Fact]
		public void CancelAtLoginEndsTheProgramWithoutLoading()
		{
			formMain main = LaterStart();
			Assert.Equal(new[] { "Login" }, Person.Answers(() => Application.Run(main), DialogResult.Cancel).Select(f => f.Text));
			Assert.Null(main.fStatistics);
		}

		[Fact]
		public void ExitAsksToSaveTheOpenEntryThenEndsTheProgramAndTellsTheDevice()
		{
			formMain main = LaterStart();
			string device = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(device);
			Environment.SetEnvironmentVariable("DEVICE_FOLDER", device);
			// Dive Log, New, then File > Exit, once the main window shows.
			main.Shown += (s, e) =>
			{
				Priv.Call(new formDiveLogs(main) { MdiParent = main }, "buttonNew_Click", null, EventArgs.Empty);
				Priv.Call(main, "mnuFileExit_Click", null, EventArgs.Empty);
			};
			// A loop that goes on after the exit cannot be ended from inside, so the program runs on
			// a thread of its own.
			string[] answered = null;
			Thread program = new Thread(() => answered = Person.Answers(() => Application.Run(main), DialogResult.OK, DialogResult.No)
				.Select(f => f.Text).ToArray()) { IsBackground = true };
			program.Start();
			bool ended = program.Join(30000);
			Environment.SetEnvironmentVariable("DEVICE_FOLDER", null);
			Assert.True(ended, "the program still runs");
			Assert.Equal(new[] { "Login", "Save Dive" }, answered);
			Assert.True(main.IsDisposed);
			Assert.Contains("|Desktop Running=false", File.ReadAllText(Path.Combine(device, "registry.txt")));
			Assert.Equal(0, new Dives(formMain.DiverList.getCurrentDiver()).Count);
		}

		[Fact]
		public void ASecondCopyOfTheProgramSaysSoAndEnds()
		{
			TestProgram.Fresh();
			// Another process of the runtime's name whose command line names this exe, as a copy of
			// the program already running under Mono is.
			string other = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(other);
			other = Path.Combine(other, Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName));
			File.Copy("/bin/sh", other);
			using (Process running = Process.Start(other, "-c 'sleep 30; true' " + Path.GetFileName(Application.ExecutablePath)))
			{
				MethodInfo main = typeof(formMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
				Form said = Person.Answers(() => main.Invoke(null, null), DialogResult.OK).Single();
				running.Kill();
				Assert.Equal("MessageBoxForm", said.GetType().Name);
			}
		}
	}
}
