/*
 * Writes the export wizard's XML file. Under a divelog root, each chosen diver ("*" means all of
 * them) gets a diver element from Diver.SaveToXML, and inside it the parts the user ticked in
 * Step4, each written by its collection's own SaveToXML. Any failure is logged and thrown on, so
 * that Step5 reports the export as failed.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class ExportXML
	{
		/// <summary>
		/// diver is "*" or one diver's ID as text; details holds any of "buddies", "divekit",
		/// "dives", "locations" and "qualifications". The file is written only once the whole
		/// document has been built.
		/// </summary>
		public void RunExport(string file, string diver, ArrayList details)
		{
			try
			{
				XmlDocument xDoc = new XmlDocument();
				XmlNode xDivelog = xDoc.CreateNode(XmlNodeType.Element, "divelog", null);
				xDoc.AppendChild(xDivelog);
				XmlNode xDivers = xDoc.CreateNode(XmlNodeType.Element, "divers", null);
				xDivelog.AppendChild(xDivers);

				for (int i = 0; i < formMain.DiverList.Count; i++)
				{
					Diver d = formMain.DiverList.getDiver(i);
					if (diver != "*" && d.ID.ToString() != diver) continue;

					// Diver.SaveToXML reads its fields without loading them first.
					d.EnsureLoaded();
					if (!d.SaveToXML(-1, xDoc, xDivers))
						throw new ApplicationException("Diver " + d.ID + " could not be written");
					// SaveToXML appends the diver element last, so its parts go inside it.
					XmlNode xDiver = xDivers.LastChild;

					if (details.Contains("buddies")) new Buddies(d.ID).SaveToXML(xDoc, xDiver);
					if (details.Contains("divekit")) new DiveKits(d.ID).SaveToXML(xDoc, xDiver);
					if (details.Contains("dives")) new Dives(d.ID).SaveToXML(xDoc, xDiver);
					if (details.Contains("locations")) new Locations(d.ID).SaveToXML(xDoc, xDiver);
					if (details.Contains("qualifications")) d.DiverQualifications.SaveToXML(xDoc, xDiver);
				}

				XmlTextWriter xText = new XmlTextWriter(file, Encoding.UTF8);
				try
				{
					xDoc.Save(xText);
				}
				finally
				{
					xText.Close();
				}
			}
			catch (Exception ex)
			{
				Log.LogEntry("File:" + file + " Exception:" + ex.Message, "ExportXML", "RunExport");
				throw;
			}
		}
	}
}
