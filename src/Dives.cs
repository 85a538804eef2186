/*
 * Holds one diver's dives, loaded from the Dives_tab rows restricted to that diverId and ordered
 * by DiveNo, and derives logbook statistics from them. The totals also add a prior dive count and
 * prior dive time stored as text on the current diver taken from formMain.DiverList, and depths
 * are read in that diver's unit. Deleting a dive first removes its profile points, deco stops,
 * tanks and photos, then its own rows on a separate connection. When the handheld holds a
 * synchronized copy, it also writes a Delete_tab entry. SaveToXML nests each dive under a dives
 * element of the caller's node.
 */
using System;
using System.Data.OleDb;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	public class Dives : LoadableObjectList
	{
		/// <summary>
		/// The current diver, which need not be the owner passed to the constructor; the statistics
		/// read its Unit, DiveTime and Dives.
		/// </summary>
		protected Diver pDiver;

		protected static int maxId = 0;
		
		public Dives(int diverID)
		{
			this.TableName = "Dives_tab";

			this.IdColumnName = "DiveId";
			this.OrderByColumnName = "DiveNo";

			// The restriction is set before Construct so that the list loads only rows whose
			// diverId equals the argument.
			this.restricted = true;
			this.RestrictionColumnName = "diverId";
			this.RestrictionValue = diverID;

			Construct(diverID);

			// Set only here in this class, so changing the current diver later does not change the
			// diver an existing list uses.
			pDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
		}

		public static int getNextId()
		{
			maxId++;
			return (maxId);
		}

		public static void LoadMaxId()
		{
			string query = "SELECT Max(DiveId) FROM Dives_tab";
			OleDbConnection logConn = null;
			
			try 
			{			              
				
				logConn = new OleDbConnection(Connection.logConnection);
				logConn.Open();
				OleDbCommand cmd = new OleDbCommand(query, logConn);				
				OleDbDataReader reader = cmd.ExecuteReader();

				reader.Read();
				// An empty table yields NULL and resets the counter to 0.
				if (reader.IsDBNull(0))
					maxId = 0;
				else		
					maxId = reader.GetInt32(0);

				reader.Close();				
				logConn.Close();

			}
			catch (Exception err)
			{
				Log.LogEntry(err.ToString(), "Dives", "LoadMaxId");
			}
			finally
			{
				if (logConn != null)
					logConn.Close();
			}
		}

		public Dive getDive(int i)
		{
			EnsureLoaded();
			return (Dive)ListContents[i];
		}

		public Dive getIDDive(int id)
		{	
			EnsureLoaded();
			
			int i;
			Dive thisDiver = null;

			for (i=0;i<this.Count;i++)
			{
				thisDiver = (Dive)ListContents[i];
				if (thisDiver.ID == id)
					return thisDiver;
			}

			return null;
		}
		
		/// <summary>
		/// Returns one above the highest DiveNo: numbers 3, 7 and 5 give 8, and an empty list gives
		/// 1. The list is loaded first, so a diver's new Dives list counts that diver's dives.
		/// </summary>
		public int getNextDiveNo()
		{
			int i;
			int highestId = 0;
			EnsureLoaded();
			try
			{
				for (i=0;i<ListContents.Count;i++)
				{
					Dive aDive = (Dive)ListContents[i];
					if (aDive.DiveNo > highestId)
						highestId = aDive.DiveNo;
					
				}
			}
			catch(Exception)
			{
				i = 0;
			}

			return highestId + 1;
		}

		/// <summary>
		/// Starts from 0, so an empty list yields 0.
		/// </summary>
		public double getMaxDepth()
		{

			//made to check for floats instead of ints
			int i;
			double MaxDepth = 0;               

			for (i=0;i<ListContents.Count;i++)
			{
				Dive aDive;

				aDive=(Dive)ListContents[i];

				if (aDive.DiverDepth(pDiver.Unit) > MaxDepth)
					MaxDepth = aDive.DiverDepth(pDiver.Unit);
			}

			return MaxDepth;
		}

		public double getAverageDepth()
		{
			//made to check for floats instead of ints
			int i;
			double AverageDepth = 0;   

			for (i=0;i<ListContents.Count;i++)
			{
				Dive aDive;

				aDive = (Dive)ListContents[i];
				AverageDepth += aDive.DiverDepth(pDiver.Unit);
			}

			// With no dives this is 0.0 divided by 0, which in double arithmetic gives NaN rather
			// than throwing.
			return AverageDepth / ListContents.Count;
		}

		public int getMaxDiveNo()
		{
			int i;
			int highestId = 0;               

			for (i=0;i<ListContents.Count;i++)
			{
				Dive aDive;

				aDive= (Dive)ListContents[i];
				if (aDive.DiveNo > highestId)
					highestId = aDive.DiveNo;
			}
			return highestId;
		}

		public int getNextDiveId()
		{
			// Draws from the same static counter as getNextId, so IDs from the two methods never
			// repeat each other.
			maxId++;
			int id = maxId;
			return (id);
		}

		/// <summary>
		/// Same search as getIDDive, but it reads ListContents without calling EnsureLoaded first.
		/// </summary>
		public Dive getIdDive(int id)
		{
			int i;
			Dive aDive = null;

			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];
				if (aDive.ID == id)
					return aDive;
			}

			return null;
		}
		
		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Dive(anId, this.ID);
		}

		/// <summary>
		/// Removes the dive's profile, deco stops, cylinders, photos and GPS positions, as deleting
		/// the dive does and as cancelling a new dive's entry does.
		/// </summary>
		public static void DeleteChildren(int diveId)
		{
			// First remove the dive's depth profile
			Profile theProfile = new Profile(diveId);
			int i2;                   
			ProfilePoint profilePoint;
			for (i2 = theProfile.Count - 1; i2 >= 0; i2--)
			{
				profilePoint = theProfile.getProfilePoint(i2);
				theProfile.DeleteDiveProfile(profilePoint.ID);
			}
			
			// Remove the dive's decostops
			DecoStops theDecoStops = new DecoStops(diveId);
			int counter;                   					
			DecoStop aDecoStop;
			for (counter = theDecoStops.Count - 1; counter >= 0; counter--)
			{
				aDecoStop = theDecoStops.getDecoStop(counter);
				theDecoStops.DeleteDecoStop(aDecoStop.ID);
			}

			Tanks theTanks = new Tanks(diveId);
			int counter2;                   					
			Tank aTank;
			for (counter2 = theTanks.Count - 1; counter2 >= 0; counter2--)
			{
				aTank = theTanks.getTank(counter2);
				theTanks.DeleteTank(aTank.ID);
			}
			
			// Remove the dive's photos
			Photos photos = new Photos(diveId);
			for (int counter4 = photos.Count - 1; counter4 >= 0; counter4--)
			{
				Photo photo = photos.getPhoto(counter4);
				photos.DeletePhoto(photo.ID);
			}

			// Remove the dive's GPS positions
			GPS gps = new GPS(diveId);
			for (int counter5 = gps.Count - 1; counter5 >= 0; counter5--)
				gps.DeleteCoordinate(gps.getCoordinate(counter5).ID);
		}

		public void DeleteDive(int DiveId)
		{
			int i;
			string sql;
			Dive aDive = null;
			bool found = false;

			for (i=0;(!found) && i<this.Count;i++)
			{
				aDive = getDive(i);

				if (aDive.ID == DiveId)
				{
					aDive = getDive(i);

					DeleteChildren(aDive.ID);

					base.Remove(aDive);
					aDive = null;
					
					found = true;
				}
			}

			// Second, remove the dive itself
			OleDbConnection logConn;
			// The dive rows are removed on a connection opened here. The synchronization count and
			// the Delete_tab insert go through Connection's shared helpers instead.
			logConn = new OleDbConnection(Connection.logConnection);
			
			try 
			{
				logConn.Open();

				sql = "DELETE FROM Dives_tab WHERE DiveId=" + DiveId;
				OleDbCommand cmd = new OleDbCommand(sql, logConn);				
				cmd.ExecuteNonQuery();
				
				sql = "DELETE FROM DiveSignature_tab WHERE Id=" + DiveId;
				cmd = new OleDbCommand(sql, logConn);
				cmd.ExecuteNonQuery();

				{ // delete synchronize
					sql = "SELECT COUNT(PocketPC) FROM SynchronizeDives_tab WHERE Desktop=" + DiveId;
					OleDbDataReader reader;
					int total;
					 
					reader = Connection.RunQuery(sql);
					reader.Read();
					total = Connection.getInt(reader, 0);
					reader.Close();

					// Only dives mapped in SynchronizeDives_tab get a Delete_tab entry. The
					// handheld ID is read before the mapping row is deleted, because that row is
					// its only source.
					if (total > 0)
					{
						// Remember the ID if found
						sql = "SELECT PocketPC FROM SynchronizeDives_tab WHERE Desktop=" + DiveId;
						cmd = new OleDbCommand(sql, logConn);
						reader = cmd.ExecuteReader();
						reader.Read();
						int pocketpcId = Connection.getInt(reader, 0);
						reader.Close();
						
						// Delete
						sql = "DELETE FROM SynchronizeDives_tab WHERE Desktop=" + DiveId;

						Connection.RunStatement(sql);

						// Mark the dive as deleted
						sql = "INSERT INTO Delete_tab VALUES('Dive', " + pocketpcId + ")";
						Connection.RunStatement(sql);

					}
				}

				// Close
				logConn.Close();

				logConn = null;
			}
			catch (Exception err)
			{
				// Failures are logged with the dive ID and the exception message only, and every
				// statement after the one that failed is skipped.
				Log.LogEntry("DiveID:" + DiveId + " " + err.Message, "Dives", "DeleteDive");
				Console.WriteLine("Error: {0}", err.ToString());
			}
			finally
			{
				if (logConn != null)
					logConn.Close();
			}
		}
		
		public int totalDiveTime()
		{
			int i;
			Dive aDive;
			int total = 0;

			// The list is loaded first, so a freshly built list totals its dives too.
			EnsureLoaded();
			try
			{
				// Prior dive minutes stored as text on the diver start the total, and missing or
				// non-numeric text counts as 0. For example, "120" plus dives of 45 and 50 minutes
				// gives 215.
				total = int.Parse(pDiver.DiveTime);
			}
			catch
			{
				total = 0;
			}

			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];
				total += aDive.DiveTime;
			}

			return total;
		}

		public int averageDiveTime()
		{
			if (ListContents.Count > 0)
				return totalDiveTime() / this.TotalDives;

			return 0;
		}
		
		public double avgImperialAirConsumption()
		{
			int i,count;
			Dive aDive;
			double avgPressure = 0;

			count = 0;
			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];
				double psi = aDive.ImperialSurfaceAirConsumption();
				// Dives whose consumption comes out zero or negative are left out of both the sum
				// and the count, so they do not pull the average down.
				if (psi > 0)
				{
					avgPressure += psi;
					count++;
				}
			}

			if (count == 0)
				avgPressure = 0;
			else
				avgPressure = avgPressure/count;

			// Truncates to two decimals instead of rounding: 17.4567 becomes 1745 and then 17.45.
			return (((int)(avgPressure*100))/100.0);
		}

		public double avgMetricAirConsumption()
		{
			int i,count;
			Dive aDive;
			double avgPressure = 0;

			count = 0;
			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];
				double psi = aDive.MetricSurfaceAirConsumption();
				if (psi > 0)
				{
					avgPressure += psi;
					count++;
				}
			}

			if (count == 0)
				avgPressure = 0;
			else
				avgPressure = avgPressure/count;

			// Same two-decimal truncation as in the imperial version.
			return (((int)(avgPressure*100))/100.0);
		}

		public int BottomTime(int diveNo)
		{
			int i;
			Dive aDive;
			int btLimit = 0;

			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];

				// Only dives numbered before diveNo count. Each adds its DiveTime plus its bottom
				// time: DiveTime 40 with a bottom time of 1 hour 5 minutes adds 40 + 60 + 5 = 105.
				// Non-numeric bottom fields make int.Parse throw.
				if (aDive.DiveNo < diveNo)
				{
					btLimit += aDive.DiveTime;
					if (aDive.TimeBottomHours != "" && aDive.TimeBottomHours != null)
						btLimit += int.Parse(aDive.TimeBottomHours) * 60;
					if (aDive.TimeBottomMinutes != "" && aDive.TimeBottomMinutes != null)
						btLimit += int.Parse(aDive.TimeBottomMinutes);
				}
			}

			return btLimit;
		}

		public int DiveTime(int diveNo)
		{
			int i;
			Dive aDive;
			int dtLimit = 0;

			for (i=0;i<ListContents.Count;i++)
			{
				aDive = (Dive)ListContents[i];

				// Same filter as BottomTime, but it sums only DiveTime.
				if (aDive.DiveNo < diveNo)
					dtLimit += aDive.DiveTime;
			}

			return dtLimit;
		}



		public int TotalDives
		{
			get
			{
				int totalDives;
				try
				{
					// Prior dive count stored as text on the diver; text that does not parse
					// counts as 0 before the listed dives are added.
					totalDives = int.Parse(pDiver.Dives);
				}
				catch
				{
					totalDives = 0;
				}
				totalDives += this.Count;
				return totalDives;
			}
		}

		public int MaxDiveNo
		{
			get
			{
				int max = 0;
				
				for (int i=0;i < this.Count;i++)
				{
					Dive item = (Dive)getDive(i);
					if (item.DiveNo > max) max = item.DiveNo;
				}

				return max;
			}
		}

		public int MaxDiveTime
		{
			get
			{
				Dive item = null;
				int diveTime = 0; 
				int maxDiveTime = 0;
				
				for (int i=0;i < this.Count;i++)
				{
					item = (Dive)getDive(i);
					diveTime = item.DiveTime;
					// Yields 0 when there are no dives or all dive times are zero or negative.
					if (diveTime > maxDiveTime) maxDiveTime = diveTime;
					
				}

				return maxDiveTime;
			}
		}

		public int AvgDiveTime
		{
			get
			{
				// With no dives, counted or logged, the average is 0, as in averageDiveTime.
				if (this.TotalDives == 0)
					return 0;
				return this.totalDiveTime() / this.TotalDives;
			}
		}

		public Dive PreviousDive(Dive aDive)
		{
			Dive item = null;
			Dive previousDive = null;
			int previousDive_diveNo = -1;

			for (int i=0;i < this.Count;i++)
			{
				item = getDive(i);
				// Picks the highest DiveNo strictly below aDive's: dives 2, 5 and 9 with aDive at
				// 8 give dive 5, and the result is null when none is lower. Starting from -1 lets
				// a dive numbered 0 qualify.
				if (item.DiveNo > previousDive_diveNo  &&
					item.DiveNo < aDive.DiveNo)
				{
					previousDive_diveNo = item.DiveNo;
					previousDive = item;
				}
			}

			return previousDive;
		}

		public SurfaceInterval CalcSI(Dive prevDive, Dive newDive)
		{
			
			SurfaceInterval newSI = new SurfaceInterval();
			
			// Examine previous dive - can't go back beyond this previous dive.
			int prevH;
			try
			{
				// Missing or non-numeric times fall back to 0, so an unparsed time is taken as
				// midnight of that dive's date.
				prevH = int.Parse(prevDive.TimeOutHours);
			}
			catch
			{
				prevH = 0;
			}

			int prevM;
			try
			{
				prevM = int.Parse(prevDive.TimeOutMinutes);
			}
			catch
			{
				prevM = 0;
			}

			DateTime prevDateSI = new DateTime(prevDive.DiveDate.Year,
				prevDive.DiveDate.Month,
				prevDive.DiveDate.Day,
				prevH,
				prevM,
				0);

			int newH;
			try
			{
				newH = int.Parse(newDive.TimeInHours);
			}
			catch
			{
				newH = 0;
			}

			int newM;
			try
			{
				newM = int.Parse(newDive.TimeInMinutes);
			}
			catch
			{
				newM = 0;
			}

			DateTime newDateSI = new DateTime(newDive.DiveDate.Year,
				newDive.DiveDate.Month,
				newDive.DiveDate.Day,
				newH,
				newM,
				0);

			// Compare the two times.
			if (newDateSI.Ticks < prevDateSI.Ticks)
				return newSI;

			// Reached only when the new dive starts no earlier than the previous one ended; an
			// earlier start already returned the empty SurfaceInterval.
			TimeSpan diff = new TimeSpan(newDateSI.Ticks - prevDateSI.Ticks);

			// Converting

			newSI.Days = (int)diff.TotalDays;
			// Whole days go to Days, and the modulo keeps only the rest. 27 hours 50 minutes gives
			// Days 1, Hours 3, Minutes 50. Previous out at 22:15 and next in at 09:05 the
			// following day gives Days 0, Hours 10, Minutes 50.
			newSI.Hours = (int)diff.TotalHours % 24;
			newSI.Minutes = (int)diff.TotalMinutes % 60;

			return newSI;
		}
		
		public void SaveToXML(XmlDocument xDoc, XmlNode xDiversNode)
		{
			EnsureLoaded();

			XmlNode xDivesNode = xDoc.CreateNode(XmlNodeType.Element,"dives",null);
			xDiversNode.AppendChild(xDivesNode);		

			// Each dive receives -1 as its Id argument. The dives element is appended even when
			// the list is empty.
			foreach(Dive aDive in ListContents)
				aDive.SaveToXML(-1, xDoc, xDivesNode);

		}
	}
}
