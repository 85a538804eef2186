/*
 * Reconciles dive records between a handheld's XML payload and the desktop OleDb database. It
 * keeps an in-memory list of handheld/desktop id pairs that mirrors SynchronizeDives_tab.
 * ProcessDives must run first: it loads the pairs, applies handheld deletes, reloads the pairs,
 * then sorts handheld dives and desktop dives changed since the sync date into "new" or "updated"
 * lists, depending on whether their id is already paired. ProcessData then works through those
 * lists. New handheld dives get fresh desktop ids and are saved, and new desktop dives get fresh
 * handheld ids and are written as XML. Dives changed on both sides keep whichever copy has the
 * later LastUpdated. Each new pair goes into both the list and the table, and each outcome is
 * added to the SyncResults.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Xml;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class SyncDives
	{
		/// <summary>
		/// Id pairs as SynchronizeMap objects, each holding a handheld id and a desktop id.
		/// LoadDivesMap fills it and AddSyncEntry extends it. All lookups scan it linearly and take
		/// the first match.
		/// </summary>
		private ArrayList syncDivesList;
		/// <summary>
		/// Handheld dives whose handheld id had no pair when LoadPPCDives ran; ProcessData inserts
		/// them on the desktop.
		/// </summary>
		private ArrayList ppcDivesNew;
		/// <summary>
		/// Handheld dives whose id was already paired; ProcessData matches them against
		/// desktopDivesUpdated by desktop id.
		/// </summary>
		private ArrayList ppcDivesUpdated;
		/// <summary>
		/// Desktop dives changed after the sync date whose DiveId had no pair; ProcessData exports
		/// them as new handheld dives.
		/// </summary>
		private ArrayList desktopDivesNew;
		/// <summary>
		/// Paired desktop dives changed after the sync date; conflict resolution in ProcessData
		/// removes entries, and whatever remains is exported as an update.
		/// </summary>
		private ArrayList desktopDivesUpdated;
		
		/// <summary>
		/// Highest handheld dive id, read from max_diveid; incremented once per exported desktop
		/// dive to number it on the handheld.
		/// </summary>
		private int MaxPPCDive;
		/// <summary>
		/// Highest desktop DiveId from MAX(DiveId); incremented once per imported handheld dive, so
		/// with a maximum of 40 two new handheld dives become 41 and 42.
		/// </summary>
		private int MaxDesktopDive;
		/// <summary>
		/// All lists start empty and both maxima at zero, so ProcessData does nothing useful until
		/// ProcessDives has filled them.
		/// </summary>
		public SyncDives()
		{
			syncDivesList = new ArrayList();
			ppcDivesNew = new ArrayList();
			ppcDivesUpdated = new ArrayList();
			desktopDivesNew = new ArrayList();
			desktopDivesUpdated = new ArrayList();
			MaxPPCDive = 0;
			MaxDesktopDive = 0;
		}

		/// <summary>
		/// Order matters: pairs are needed to translate delete ids, and both load steps use the
		/// pairs to choose between new and updated. ProcessPPCDelete removes table rows but never
		/// touches syncDivesList, so without the second load deleted pairs would still mark dives
		/// as updated. syncDate limits which desktop dives are read.
		/// </summary>
		public void ProcessDives(XmlNode xmlDiveLogNode, DateTime syncDate, SyncResults results)
		{
			LoadDivesMap(); 
			ProcessPPCDelete(xmlDiveLogNode, results);
			LoadDivesMap(); // reloads the DiveMap array after deleting records.
			LoadPPCDives(xmlDiveLogNode);
			LoadDesktopDives(syncDate);
		}

		/// <summary>
		/// Clears syncDivesList before reading, so calling this twice in one run does not duplicate
		/// pairs. If the query throws, the error is logged and passed on to the caller.
		/// </summary>
		private void LoadDivesMap()
		{
			syncDivesList.Clear();
			OleDbConnection MyConnection;
			string strSQL;
			MyConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				MyConnection.Open();
				strSQL = "SELECT Desktop, PocketPC FROM SynchronizeDives_tab";
				OleDbCommand MyCommand = new OleDbCommand(strSQL, MyConnection);
				OleDbDataReader MyReader = MyCommand.ExecuteReader();
				while(MyReader.Read())
				{
					int ppcId;
					int desktopId;
					// Column 0 is Desktop and column 1 is PocketPC, as selected above.
					desktopId = MyReader.GetInt32(0);
					ppcId = MyReader.GetInt32(1);
					// SynchronizeMap takes the handheld id first, the reverse of the column order.
					SynchronizeMap map = new SynchronizeMap(ppcId, desktopId);
					syncDivesList.Add(map);
				}
				MyReader.Close();
				MyReader = null;
				MyCommand = null;
				MyConnection.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDives", "LoadDivesMap");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				MyConnection.Close();
			}
		}

		/// <summary>
		/// Reads each delete entry under "deletes" and acts only on those whose type is "Dive". The
		/// id is a handheld id and is translated through the pairs; ids with no pair are skipped.
		/// For a paired id, the dive row, its pair row, its signature row and the signature pair
		/// row are all removed by desktop id, and two results are recorded.
		/// </summary>
		private void ProcessPPCDelete(XmlNode xmlDiveLogNode, SyncResults results)
		{
			// A "deletes" element must be present, even if it has no children, because SelectNodes
			// is called on the result directly.
			XmlNode deleteNode = xmlDiveLogNode.SelectSingleNode("deletes");
			XmlNodeList deleteList = deleteNode.SelectNodes("delete");
			
			foreach(XmlNode xnode in deleteList)
			{
				XmlNode type = xnode.SelectSingleNode("type");
				if(type.InnerText == "Dive")		// process only dive deletes
				{
					XmlNode id = xnode.SelectSingleNode("id");
					// int.Parse throws on non-numeric text, and nothing here catches it.
					int ppcId = int.Parse(id.InnerText);
					// -1 means the handheld dive was never paired with a desktop dive, so there is
					// nothing to delete.
					int desktopId = GetDesktopId(ppcId);
					if(desktopId != -1)
					{
						string sqlString = "DELETE FROM Dives_tab WHERE DiveId=" + desktopId;
						Connection.RunStatement(sqlString);
						results.AddResult(true, ppcId, "DiveID:" + ppcId.ToString() + " DesktopID:" + desktopId.ToString(), "Dive", "Delete", "Upload");
						sqlString = "DELETE FROM SynchronizeDives_tab WHERE Desktop=" + desktopId;
						Connection.RunStatement(sqlString);
						// Signature rows are keyed by the desktop dive id, so the same value
						// removes them.
						sqlString = "DELETE FROM DiveSignature_tab WHERE Id=" + desktopId;
						Connection.RunStatement(sqlString);
						results.AddResult(true, ppcId, "DiveSignatureID:" + ppcId.ToString() + " DesktopID:" + desktopId.ToString(), "Signature", "Delete", "Upload");
						sqlString = "DELETE FROM SynchronizeDiveSignature_tab WHERE Desktop=" + desktopId;
						Connection.RunStatement(sqlString);
					}
				}
			}
		}
		
		/// <summary>
		/// Every child of "dives" must contain every element read below. A missing element or text
		/// that int, bool or DateTime cannot parse throws out of ProcessDives, since nothing here
		/// catches it. Each dive is classified by whether its handheld id is already paired.
		/// </summary>
		private void LoadPPCDives(XmlNode xmlDiveLogNode)
		{
			XmlNode childNode;
			XmlNodeList childList;
			XmlNode attributeNode;
			
			attributeNode = xmlDiveLogNode["max_diveid"];
			// This becomes the base from which ProcessData numbers desktop dives sent to the
			// handheld.
			MaxPPCDive = int.Parse(attributeNode.InnerText);
			childNode = xmlDiveLogNode["dives"];
			childList = childNode.ChildNodes;
			for(int ndx = 0; ndx < childList.Count; ndx++)
			{
				Dive theDive = new Dive(-1,-1);
				childNode = childList[ndx];
				attributeNode = childNode["diveId"];
				// This is still the handheld id; ProcessData swaps in the desktop id before
				// saving.
				theDive.ID = int.Parse(attributeNode.InnerText);
				attributeNode = childNode["diverId"];
				// A handheld diver id, translated through SyncDiver in ProcessData.
				theDive.DiverId = int.Parse(attributeNode.InnerText);
				attributeNode = childNode["diveNo"];
				theDive.DiveNo = int.Parse(attributeNode.InnerText);
				attributeNode = childNode["diveDate"];
				// DateTime.Parse reads the text using the current culture's date format.
				theDive.DiveDate = DateTime.Parse(attributeNode.InnerText);
				attributeNode = childNode["divesite"];
				theDive.Site = attributeNode.InnerText;
				attributeNode = childNode["divelocation"];
				theDive.Location = attributeNode.InnerText;
				attributeNode = childNode["depth"];
				theDive.Depth = attributeNode.InnerText;
				attributeNode = childNode["sihours"];
				theDive.SurfaceIntervalHours = attributeNode.InnerText;
				attributeNode = childNode["siminutes"];
				theDive.SurfaceIntervalMinutes = attributeNode.InnerText;
				attributeNode = childNode["pg_in"];
				theDive.PressureGroupIn = attributeNode.InnerText;
				attributeNode = childNode["pg_out"];
				theDive.PressureGroupOut = attributeNode.InnerText;
				attributeNode = childNode["safetystop"];
				// bool.Parse accepts "True" or "False" in any letter case and throws on anything
				// else, including empty text.
				theDive.SafetyStop = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["bottomtime_hours"];
				theDive.TimeBottomHours = attributeNode.InnerText;
				attributeNode = childNode["bottomtime_minutes"];
				theDive.TimeBottomMinutes = attributeNode.InnerText;
				attributeNode = childNode["timein_hours"];
				theDive.TimeInHours = attributeNode.InnerText;
				attributeNode = childNode["timein_minutes"];
				theDive.TimeInMinutes = attributeNode.InnerText;
				attributeNode = childNode["timeout_hours"];
				theDive.TimeOutHours = attributeNode.InnerText;
				attributeNode = childNode["timeout_minutes"];
				theDive.TimeOutMinutes = attributeNode.InnerText;
				attributeNode = childNode["comments"];
				theDive.Comment = attributeNode.InnerText;
				attributeNode = childNode["rating"];
				theDive.DiveRating = attributeNode.InnerText;
				attributeNode = childNode["exposure_shorty"];
				theDive.ExposureShorty = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_swimsuit"];
				theDive.ExposureSwimSuit = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_wetsuit"];
				theDive.ExposureWetsuit = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_semidry"];
				theDive.ExposureSemiDrysuit = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_drysuit"];
				theDive.ExposureDrysuit = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_gloves"];
				theDive.ExposureGloves = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_boots"];
				theDive.ExposureBoots = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["exposure_hood"];
				theDive.ExposureHood = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_fresh"];
				theDive.ConditionsFresh = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_salt"];
				theDive.ConditionsSalt = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_shore"];
				theDive.ConditionsShore = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_boat"];
				theDive.ConditionsBoat = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_waves"];
				theDive.ConditionsWaves = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_current"];
				theDive.ConditionsCurrent = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_surf"];
				theDive.ConditionsSurf = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["conditions_surge"];
				theDive.ConditionsSurge = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["weight"];
				theDive.Weight = attributeNode.InnerText;
				attributeNode = childNode["temperature_air"];
				theDive.TemperatureAir = attributeNode.InnerText;
				attributeNode = childNode["temperature_surface"];
				theDive.TemperatureSurface = attributeNode.InnerText;
				attributeNode = childNode["temperature_bottom"];
				theDive.TemperatureBottom = attributeNode.InnerText;
				attributeNode = childNode["pressure_start"];
				theDive.PressureStart = attributeNode.InnerText;
				attributeNode = childNode["pressure_end"];
				theDive.PressureEnd = attributeNode.InnerText;
				attributeNode = childNode["tank_size"];
				theDive.TankSize = attributeNode.InnerText;
				attributeNode = childNode["visibility"];
				theDive.Visibility = attributeNode.InnerText;
				attributeNode = childNode["operator"];
				theDive.Operator = attributeNode.InnerText;
				attributeNode = childNode["operator_rating"];
				theDive.OperatorRating = attributeNode.InnerText;
				attributeNode = childNode["verifier_buddy"];
				theDive.VerifierBuddy = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["verifier_master"];
				theDive.VerifierDiveMaster = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["verifier_instructor"];
				theDive.VerifierInstructor = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["divebuddy"];
				theDive.DiveBuddy = attributeNode.InnerText;
				attributeNode = childNode["rnt"];
				theDive.RNT = attributeNode.InnerText;
				attributeNode = childNode["abt"];
				theDive.ABT = attributeNode.InnerText;
				attributeNode = childNode["tbt"];
				theDive.TBT = attributeNode.InnerText;
				attributeNode = childNode["weather"];
				theDive.Weather = attributeNode.InnerText;
				attributeNode = childNode["locked"];
				theDive.Locked = bool.Parse(attributeNode.InnerText);
				attributeNode = childNode["divetype"];
				theDive.DiveType = attributeNode.InnerText;
				attributeNode = childNode["unit"];
				theDive.Unit = attributeNode.InnerText;
				attributeNode = childNode["LastUpdated"];
				// LastUpdated decides which side wins when a dive changed on both the handheld and
				// the desktop.
				theDive.LastUpdated = DateTime.Parse(attributeNode.InnerText);

				// An already-paired handheld id means the desktop holds a copy of this dive.
				if(CheckPPCExists(theDive.ID))
					ppcDivesUpdated.Add(theDive);
				else
					ppcDivesNew.Add(theDive);
			}
		}

		/// <summary>
		/// Returns true as soon as a pair's handheld id equals Id; an empty list gives false.
		/// </summary>
		private bool CheckPPCExists(int Id)
		{
			bool found = false;
			for(int ndx = 0; found == false && ndx < syncDivesList.Count; ndx++)
			{
				SynchronizeMap map = (SynchronizeMap)syncDivesList[ndx];
				if(map.PocketPC == Id)
					found = true;
			}
			return found;
		}

		/// <summary>
		/// Same scan as CheckPPCExists, but compares the desktop side of each pair.
		/// </summary>
		private bool CheckDesktopExists(int Id)
		{
			bool found = false;
			for(int ndx = 0; found == false && ndx < syncDivesList.Count; ndx++)
			{
				SynchronizeMap map = (SynchronizeMap)syncDivesList[ndx];
				if(map.Desktop == Id)
					found = true;
			}
			return found;
		}
		
		/// <summary>
		/// First reads the highest DiveId as the numbering base, then reads every dive whose
		/// LastUpdated is later than syncDate and sorts each into new or updated by its pair. On an
		/// exception the error is logged and passed on to the caller.
		/// </summary>
		private void LoadDesktopDives(DateTime syncDate)
		{
			OleDbConnection MyConnection;
			string strSQL;
			MyConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				MyConnection.Open();
				strSQL = "SELECT MAX(DiveId) FROM Dives_tab";
				OleDbCommand MyCommand = new OleDbCommand(strSQL, MyConnection);
				OleDbDataReader MyReader = MyCommand.ExecuteReader();
				MyReader.Read();
				MaxDesktopDive = Connection.getInt(MyReader,0);
				MyReader.Close();
				
				// The getter indexes below follow this column order exactly, so adding or moving a
				// column means renumbering them.
				strSQL = "SELECT DiveId,DiverId,DiveNo,DiveDate,Site,Location, " +
					"Depth,SurfaceIntervalHours,SurfaceIntervalMinutes,PressureGroupIn,PressureGroupOut,SafetyStop, " +
					"TimeBottomHours,TimeBottomMinutes,TimeInHours,TimeInMinutes,TimeOutHours,TimeOutMinutes, " +
					"Comment, DiveRating,ExposureSwimSuit,ExposureShorty,ExposureWetsuit,ExposureSemiDrysuit,ExposureDrysuit, " +
					"ExposureGloves,ExposureBoots,ExposureHood,ConditionsFresh,ConditionsSalt,ConditionsShore, " +
					"ConditionsBoat,ConditionsWaves,ConditionsCurrent,ConditionsSurf,ConditionsSurge, " +
					"Weight,TemperatureAir,TemperatureSurface,TemperatureBottom,PressureStart,PressureEnd,TankSize, " +
					"Visibility,Operator,OperatorRating,VerifierBuddy,VerifierDiveMaster,VerifierInstructor,DiveBuddy,RNT, " +
					"ABT,TBT,Weather,Locked,DiveType,Unit,LastUpdated " +
					"FROM Dives_tab " +
					" WHERE LastUpdated > #" +  Connection.DateString(syncDate) + "#";
				// The comparison is strict, so a dive last updated exactly at syncDate is not
				// read.
				MyCommand = new OleDbCommand(strSQL, MyConnection);
				MyReader = MyCommand.ExecuteReader();

				while(MyReader.Read())
				{
					Dive theDive = new Dive(-1,-1);
					theDive.ID = Connection.getInt(MyReader, 0);
					theDive.DiverId = Connection.getInt(MyReader, 1);
					theDive.DiveNo = Connection.getInt(MyReader, 2);
					theDive.DiveDate = Connection.getDate(MyReader, 3);
					theDive.Site = Connection.getString(MyReader, 4);
					theDive.Location = Connection.getString(MyReader, 5);
					theDive.Depth = Connection.getString(MyReader, 6);
					theDive.SurfaceIntervalHours = Connection.getString(MyReader, 7);
					theDive.SurfaceIntervalMinutes = Connection.getString(MyReader, 8);
					theDive.PressureGroupIn = Connection.getString(MyReader, 9);
					theDive.PressureGroupOut = Connection.getString(MyReader, 10);
					theDive.SafetyStop = Connection.getBool(MyReader, 11);
					theDive.TimeBottomHours = Connection.getString(MyReader, 12);
					theDive.TimeBottomMinutes = Connection.getString(MyReader, 13);
					theDive.TimeInHours = Connection.getString(MyReader, 14);
					theDive.TimeInMinutes = Connection.getString(MyReader, 15);
					theDive.TimeOutHours = Connection.getString(MyReader, 16);
					theDive.TimeOutMinutes = Connection.getString(MyReader, 17);
					theDive.Comment = Connection.getString(MyReader, 18);
					theDive.DiveRating = Connection.getString(MyReader, 19);
					theDive.ExposureSwimSuit = Connection.getBool(MyReader, 20);
					theDive.ExposureShorty = Connection.getBool(MyReader, 21);
					theDive.ExposureWetsuit = Connection.getBool(MyReader, 22);
					theDive.ExposureSemiDrysuit = Connection.getBool(MyReader, 23);
					theDive.ExposureDrysuit = Connection.getBool(MyReader, 24);
					theDive.ExposureGloves = Connection.getBool(MyReader, 25);
					theDive.ExposureBoots = Connection.getBool(MyReader, 26);
					theDive.ExposureHood = Connection.getBool(MyReader, 27);
					theDive.ConditionsFresh = Connection.getBool(MyReader, 28);
					theDive.ConditionsSalt = Connection.getBool(MyReader, 29);
					theDive.ConditionsShore = Connection.getBool(MyReader, 30);
					theDive.ConditionsBoat = Connection.getBool(MyReader, 31);
					theDive.ConditionsWaves = Connection.getBool(MyReader, 32);
					theDive.ConditionsCurrent = Connection.getBool(MyReader, 33);
					theDive.ConditionsSurf = Connection.getBool(MyReader, 34);
					theDive.ConditionsSurge = Connection.getBool(MyReader, 35);
					theDive.Weight = Connection.getString(MyReader, 36);
					theDive.TemperatureAir = Connection.getString(MyReader, 37);
					theDive.TemperatureSurface = Connection.getString(MyReader, 38);
					theDive.TemperatureBottom = Connection.getString(MyReader, 39);
					theDive.PressureStart = Connection.getString(MyReader, 40);
					theDive.PressureEnd = Connection.getString(MyReader, 41);
					theDive.TankSize = Connection.getString(MyReader, 42);
					theDive.Visibility = Connection.getString(MyReader, 43);
					theDive.Operator = Connection.getString(MyReader, 44);
					theDive.OperatorRating = Connection.getString(MyReader, 45);
					theDive.VerifierBuddy = Connection.getBool(MyReader, 46);
					theDive.VerifierDiveMaster = Connection.getBool(MyReader, 47);
					theDive.VerifierInstructor = Connection.getBool(MyReader, 48);
					theDive.DiveBuddy = Connection.getString(MyReader, 49);
					theDive.RNT = Connection.getString(MyReader, 50);
					theDive.ABT = Connection.getString(MyReader, 51);
					theDive.TBT = Connection.getString(MyReader, 52);
					theDive.Weather = Connection.getString(MyReader, 53);
					theDive.Locked = Connection.getBool(MyReader, 54);
					theDive.DiveType = Connection.getString(MyReader, 55);
					theDive.Unit = Connection.getString(MyReader, 56);
					theDive.LastUpdated = Connection.getDate(MyReader, 57);
					// A DiveId already in the pairs means the handheld holds a copy of this dive.
					if(CheckDesktopExists(theDive.ID))
						desktopDivesUpdated.Add(theDive);
					else
						desktopDivesNew.Add(theDive);
					theDive = null;
				}
				MyReader.Close();
				MyConnection.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDives", "LoadDesktopDives");
				Console.WriteLine("Error: {0}", ex.ToString());
				throw;
			}
			finally
			{
				MyConnection.Close();
			}
		}

		/// <summary>
		/// Runs four passes in order: import new handheld dives, export new desktop dives under
		/// "new", resolve paired handheld updates, then export the remaining desktop updates under
		/// "update". It must follow ProcessDives, which fills the lists and both maxima. Diver ids
		/// are translated through diverSync in each direction.
		/// </summary>
		public void ProcessData(SyncDiver diverSync, XmlDocument xDoc, XmlNode xRoot, SyncResults results)
		{
			int ndx = 0;
			while(ndx < ppcDivesNew.Count)
			{
				Dive theDive = (Dive)ppcDivesNew[ndx];
				// For example, with MaxDesktopDive at 40, handheld dive 7 is saved as desktop dive
				// 41 and the pair (7, 41) is recorded.
				MaxDesktopDive++;
				int divePPCMax = theDive.ID;
				theDive.ID = MaxDesktopDive;
				int oldDiverId = theDive.DiverId;
				theDive.DiverId = diverSync.GetDesktopId(oldDiverId);
				// true is passed in the insert pass and false in the update passes below.
				if(theDive.SaveToDatabase(true))
				{
					results.AddResult(true, divePPCMax, "PPCID:" + divePPCMax.ToString() + " DesktopID:" + theDive.ID, "Dive", "Insert", "Download");
					AddSyncEntry(divePPCMax, MaxDesktopDive);
				}
				else
					results.AddResult(false, divePPCMax, "PPCID:" + divePPCMax.ToString() + " DesktopID:" + theDive.ID, "Dive", "Insert", "Download");
				ndx++;
			}

			// new record on the desktop for the Pocket PC
			XmlNode diveNode = xDoc.CreateNode(XmlNodeType.Element, "dives", null);
			// The "dives" element gets "new" now and "update" later, so exports appear in that
			// order.
			xRoot.AppendChild(diveNode);
			XmlNode childNode = xDoc.CreateNode(XmlNodeType.Element, "new", null);
			diveNode.AppendChild(childNode);
			
			ndx = 0;
			while(ndx < desktopDivesNew.Count)
			{
				// For example, with MaxPPCDive at 12, desktop dive 41 is written as handheld dive
				// 13 and the pair (13, 41) is recorded.
				MaxPPCDive++;
				Dive theDive = (Dive)desktopDivesNew[ndx];
				int diveDeskMax = theDive.ID;
				int oldDiverId = theDive.DiverId;
				theDive.ID = MaxPPCDive;
				theDive.DiverId = diverSync.GetPocketPCId(oldDiverId);
				if(theDive.SaveToXML(MaxPPCDive, xDoc, childNode))
					results.AddResult(true, diveDeskMax, "PPCID:" + MaxPPCDive + " DesktopID:" + diveDeskMax, "Dive", "Insert", "Upload");
				else
					results.AddResult(false, diveDeskMax, "PPCID:" + MaxPPCDive + " DesktopID:" + diveDeskMax, "Dive", "Insert", "Upload");
				AddSyncEntry(MaxPPCDive, diveDeskMax);
				ndx++;
			}

			childNode = xDoc.CreateNode(XmlNodeType.Element, "update", null);
			diveNode.AppendChild(childNode);

			ndx = 0;
			// For each paired handheld update, the desktop copy is looked up among the desktop
			// dives changed since the sync date.
			while(ndx < ppcDivesUpdated.Count)
			{
				Dive thePDA = (Dive)ppcDivesUpdated[ndx];
				int divePPCMax = thePDA.ID;
				int oldPPCDiverId = thePDA.DiverId;
				int desktopId = GetDesktopId(divePPCMax);
				int newDiverId = diverSync.GetDesktopId(oldPPCDiverId);
				Dive theDesktop = FindUpdatedDesktop(desktopId);
				// The desktop copy has not changed since the sync, so the handheld version
				// overwrites it without comparison.
				if(theDesktop == null)
				{
					thePDA.ID = desktopId;
					thePDA.DiverId = newDiverId;
					if(thePDA.SaveToDatabase(false))
						results.AddResult(true, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Download");
					else
						results.AddResult(false, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Download");
				}
				else
				{
					// The handheld copy wins only when strictly newer: 10:05 against 10:00 is
					// saved to the desktop, while equal times send the desktop copy to the
					// handheld. Either way the desktop dive is removed from the list so the last
					// pass does not export it again.
					if(thePDA.LastUpdated > theDesktop.LastUpdated)
					{
						thePDA.ID = desktopId;
						thePDA.DiverId = newDiverId;
						if(thePDA.SaveToDatabase(false))
							results.AddResult(true, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Download");
						else
							results.AddResult(false, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Download");
						desktopDivesUpdated.Remove(theDesktop);
					}
					else
					{
						theDesktop.DiverId = diverSync.GetPocketPCId(theDesktop.DiverId);
						if(theDesktop.SaveToXML(divePPCMax, xDoc, childNode))
							results.AddResult(true, desktopId, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Upload");
						else
							results.AddResult(false, desktopId, "PPCID:" + divePPCMax + " DesktopID:" + desktopId, "Dive", "Update", "Upload");
						desktopDivesUpdated.Remove(theDesktop);
					}
				}
				ndx++;
			}

			ndx = 0;
			// What remains are desktop dives changed since the sync whose handheld copy did not
			// change. Each was paired when it was classified, so the lookup finds its handheld id.
			while(ndx < desktopDivesUpdated.Count)
			{
				Dive thePDA = (Dive)desktopDivesUpdated[ndx];
				int divePPCMax = GetPocketPCId(thePDA.ID);
				int oldDiverId = thePDA.DiverId;
				int newDiverId = diverSync.GetPocketPCId(oldDiverId);
				thePDA.DiverId = newDiverId;
				if(thePDA.SaveToXML(divePPCMax, xDoc, childNode))
					results.AddResult(true, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + thePDA.ID, "Dive", "Update", "Upload");
				else
					results.AddResult(false, divePPCMax, "PPCID:" + divePPCMax + " DesktopID:" + thePDA.ID, "Dive", "Update", "Upload");
				ndx++;
			}
		}

		/// <summary>
		/// Returns the first dive in desktopDivesUpdated whose ID equals DesktopId, or null when
		/// there is none.
		/// </summary>
		private Dive FindUpdatedDesktop(int DesktopId)
		{
			int ndx = 0;
			bool found = false;
			Dive deskDive;
			Dive retDive = null;
			while(found == false && ndx < desktopDivesUpdated.Count)
			{
				deskDive = (Dive)desktopDivesUpdated[ndx];
				if(deskDive.ID == DesktopId)
				{
					retDive = deskDive;
					found = true;
				}
				ndx++;
			}
			return retDive;
		}
		
		/// <summary>
		/// Adds the pair to syncDivesList before inserting the row, so later lookups in this run
		/// see it. If the insert throws, the pair stays in memory for this run only, and the error
		/// is logged.
		/// </summary>
		private void AddSyncEntry(int ppcId, int desktopId)
		{
			string strSQL;
			OleDbConnection MyConnection;
			MyConnection = new OleDbConnection(Connection.logConnection);
			try
			{
				SynchronizeMap newMap = new SynchronizeMap(ppcId, desktopId);
				syncDivesList.Add(newMap);
				
				MyConnection.Open();
				// Values are Desktop, then PocketPC, then the current time, matching the column
				// order LoadDivesMap reads.
				strSQL = "INSERT INTO SynchronizeDives_tab VALUES(" + desktopId.ToString() + "," + ppcId.ToString() + ", '" +Connection.DateString(DateTime.Now) + "')";
				OleDbCommand nonReturn = new OleDbCommand(strSQL,MyConnection);
				nonReturn.ExecuteNonQuery();
				MyConnection.Close();
			}
			catch(Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message, "SyncDives", "AddSyncEntry");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				MyConnection.Close();
			}
		}

		/// <summary>
		/// Returns the desktop id paired with PPCId, or -1 when there is no pair; callers check for
		/// -1 in the delete path.
		/// </summary>
		public int GetDesktopId(int PPCId)
		{
			int ndx = 0;
			SynchronizeMap map;
			bool found = false;
			int retId = -1;
			while(found == false && ndx < syncDivesList.Count)
			{
				map = (SynchronizeMap)syncDivesList[ndx];
				if(map.PocketPC == PPCId)
				{
					found = true;
					retId = map.Desktop;
				}
				ndx++;
			}
			return retId;
		}

		/// <summary>
		/// Reverse of GetDesktopId: returns the handheld id paired with DesktopId, or -1 when there
		/// is none.
		/// </summary>
		public int GetPocketPCId(int DesktopId)
		{
			int ndx = 0;
			SynchronizeMap map;
			bool found = false;
			int retId = -1;
			while(found == false && ndx < syncDivesList.Count)
			{
				map = (SynchronizeMap)syncDivesList[ndx];
				if(map.Desktop == DesktopId)
				{
					found = true;
					retId = map.PocketPC;
				}
				ndx++;
			}
			return retId;
		}
		
	}
}
