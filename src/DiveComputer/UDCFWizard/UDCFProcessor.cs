/*
 * Reads a Universal Dive Computer Format file (XML with a <profile udcf="..."> root) and turns each
 * <dive> of every <repgroup> into a Dive owned by the current diver, with its samples as profile
 * points. IsValidFile is the quick probe run before loading: the file must parse as XML and have
 * that root. LoadFile maps place, date, time, the minimum water temperature, the first tank's
 * volume and pressures and the file's <units>; an SI file (kelvin, pascal, cubic metres) is stored
 * as metric. UDCF sample times are minutes and become seconds on the profile points; the deepest
 * sample gives the dive's depth and the last sample's time its bottom time. Dive and profile-point
 * IDs come from the same shared counters as in the Mares reader.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace Selmerix.DiveAssistant.DiveComputer.UDCFWizard
{

	/// <summary>
	/// Holds no state; each call reads the file again, so the wizard's pages share one instance.
	/// </summary>
	public class UDCFProcessor : IDiveFileReader
	{

		public UDCFProcessor()
		{

		}

		public bool IsValidFile(string filename)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(filename);
				return doc.DocumentElement.Name == "profile" && doc.DocumentElement.HasAttribute("udcf");
			}
			catch (Exception e)
			{
				// A missing file or text that is not XML is logged and reported as false.
				Log.LogEntry(e.Message, "UDCFProcessor", "IsValidFile");
				return false;
			}
		}

		/***
		 * LoadFile: This method will load the specified file and return an array with dives
		 *
		 * Elements read
		 * profile/units, repgroup/dive: place, date (year, month, day), time (hour, minute),
		 * temperature, gases/mix/tank (tankvolume, pstart, pend), samples (t, d, delta)
		 */

		public ArrayList LoadFile(string filename)
		{
			// Resolved once before reading, so every imported dive belongs to the diver currently
			// selected in the main form.
			Diver activeDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());

			ArrayList dives = new ArrayList();

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(filename);
				string units = Text(doc.DocumentElement, "units").ToLower();
				bool si = units == "si";

				foreach (XmlNode node in doc.SelectNodes("/profile/repgroup/dive"))
				{
					Dive dive = new Dive(-1, activeDiver.ID);
					// The real ID must be assigned before the samples are read, because every
					// profile point copies dive.ID as its DiveId.
					dive.ProvideNewID(formMain.dives.getNextDiveId());

					dive.DiveDate = new DateTime((int)Number(Text(node, "date/year")),
						(int)Number(Text(node, "date/month")), (int)Number(Text(node, "date/day")));
					// Unpadded like the Mares reader: 09:05 gives "9" and "5".
					dive.TimeInHours = ((int)Number(Text(node, "time/hour"))).ToString();
					dive.TimeInMinutes = ((int)Number(Text(node, "time/minute"))).ToString();
					dive.Location = Text(node, "place");

					// Only the first tank is kept; SI temperatures are kelvin, pressures pascal and
					// volumes cubic metres, the other unit systems are stored as written.
					dive.TemperatureBottom = Whole(Text(node, "temperature"), 1, si ? -273.15 : 0);
					dive.TankSize = Whole(Text(node, "gases/mix/tank/tankvolume"), si ? 1000 : 1, 0);
					dive.PressureStart = Whole(Text(node, "gases/mix/tank/pstart"), si ? 0.00001 : 1, 0);
					dive.PressureEnd = Whole(Text(node, "gases/mix/tank/pend"), si ? 0.00001 : 1, 0);
					dive.Unit = units == "imperial" ? "imperial" : "metric";

					// A <t> sets the time of the depths after it; in delta mode each <d> moves the
					// time on by the last <delta> instead, starting from 0.
					double time = 0, delta = 0, end = 0;
					float maxDepth = 0;
					foreach (XmlNode sample in node.SelectNodes("samples/*"))
					{
						if (sample.Name == "t") time = Number(sample.InnerText);
						else if (sample.Name == "delta") delta = Number(sample.InnerText);
						else if (sample.Name == "d")
						{
							float depth = (float)Number(sample.InnerText);
							ProfilePoint point = new ProfilePoint();
							point.ID = Profile.getNextId();
							point.DiveId = dive.ID;
							point.Time = (int)Math.Round(time * 60);
							point.Depth = depth;
							point.LastUpdated = DateTime.Now;
							dive.profile.Add(point);

							if (depth > maxDepth) maxDepth = depth;
							end = time;
							time += delta;
						}
					}

					dive.Depth = maxDepth.ToString();
					int minutes = (int)Math.Round(end);
					dive.TimeBottomHours = (minutes / 60).ToString();
					dive.TimeBottomMinutes = (minutes % 60).ToString();
					dive.ABT = minutes.ToString();
					dive.TBT = minutes.ToString();
					// Time out is time in plus the dive's length, as the other readers give it.
					int timeOut = (int.Parse(dive.TimeInHours) * 60 + int.Parse(dive.TimeInMinutes) + minutes) % (24 * 60);
					dive.TimeOutHours = (timeOut / 60).ToString();
					dive.TimeOutMinutes = (timeOut % 60).ToString();

					dive.LastUpdated = DateTime.Now;

					dives.Add(dive);
				}
			}
			catch (Exception e)
			{
				// Any failure stops reading; dives added before it are still returned.
				Log.LogEntry(e.Message, "UDCFProcessor", "LoadFile");
			}

			return dives;
		}

		// The trimmed text of the element at path below node, or "" when there is none.
		private string Text(XmlNode node, string path)
		{
			XmlNode found = node.SelectSingleNode(path);
			return found == null ? "" : found.InnerText.Trim();
		}

		// UDCF numbers are written with a decimal point whatever the machine's culture.
		private double Number(string text)
		{
			return double.Parse(text, CultureInfo.InvariantCulture);
		}

		// value * factor + offset as a whole number, or "" for a missing element.
		private string Whole(string text, double factor, double offset)
		{
			if (text == "") return "";
			return Math.Round(Number(text) * factor + offset).ToString();
		}
	}
}
