/*
 * Shared set-up for the tests: the test runner runs from the test output folder, which holds the
 * databases, logs and images that the program's build lays out (test.sh copies them there), so
 * formMain.appPath and Connection's connection strings point at them as in the program. Fresh()
 * empties both databases (Database_tab keeps its version row) and builds the main window's shared
 * data the way the program's own start does, by constructing formMain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selmerix.DiveAssistant.Tests
{
	public static class TestProgram
	{
		public static string Folder
		{
			get { return formMain.ApplicationDirectory; }
		}

		public static formMain Fresh()
		{
			foreach (string db in new string[] { "data.mdb", "tables.mdb" })
			{
				using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(Folder, "data/" + db)))
				{
					conn.Open();
					System.Collections.ArrayList tables = new System.Collections.ArrayList();
					using (SqliteCommand list = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name<>'Database_tab'", conn))
					using (SqliteDataReader r = list.ExecuteReader())
						while (r.Read())
							tables.Add(r.GetString(0));
					foreach (string table in tables)
						new SqliteCommand("DELETE FROM " + table, conn).ExecuteNonQuery();
				}
			}
			DesktopRegistry.setDAValue("CurrentDiver", "-1");
			formMain main = new formMain();
			// The start reads the diver list before any diver is added, as formMain_Load does.
			int divers = formMain.DiverList.Count;
			return main;
		}

		/// <summary>A diver saved, added and made current as the diver details window does.</summary>
		public static Diver AddDiver(string name, string unit)
		{
			Diver diver = new Diver(-1);
			diver.ProvideNewID(Divers.getNextId());
			diver.DiverName = name;
			diver.Unit = unit;
			// The insert writes fixed settings; the second save writes the diver's own.
			diver.Save();
			diver.LastUpdated = DateTime.Now;
			diver.Save();
			formMain.DiverList.addDiver(diver);
			formMain.DiverList.setCurrentDiver(diver.ID);
			formMain.LoadData();
			return diver;
		}
	}

	/// <summary>Answers message boxes and dialogs as a person would.</summary>
	static class Person
	{
		/// <summary>
		/// Runs action while each modal window that it opens is answered with the next answer; a
		/// run that still goes on 20 s later is ended. Returns the windows answered.
		/// </summary>
		public static List<Form> Answers(Action action, params DialogResult[] answers)
		{
			List<Form> answered = new List<Form>();
			DateTime end = DateTime.Now.AddSeconds(20);
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					if (form.Modal && !answered.Contains(form) && answered.Count < answers.Length)
					{
						answered.Add(form);
						form.DialogResult = answers[answered.Count - 1];
					}
				// Each tick ends the innermost loop, down to the outermost.
				if (DateTime.Now > end)
					Application.ExitThread();
			};
			timer.Start();
			try { action(); }
			finally
			{
				timer.Dispose();
				// Takes up the quit that an exit leaves for the next message loop.
				Application.DoEvents();
			}
			return answered;
		}
	}

	/// <summary>Reaches the private handlers and fields the program's windows use.</summary>
	static class Priv
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		public static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, All).Invoke(o, args);
		}
		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, All).GetValue(o);
		}
		public static object Field(object o, string field)
		{
			return Get<object>(o, field);
		}
		public static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, All).SetValue(o, value);
		}
	}
}
