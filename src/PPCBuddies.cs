/*
 * Keeps the handheld's buddy list in memory and mirrors additions and deletions into BuddyList_tab
 * of the handheld database. loadBuddies rebuilds the memory list from the table, while AddBuddy
 * and deleteBuddy change the list first and then the table. Database errors are logged and written
 * to the console, so the list and the table can drift apart.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb; 

namespace Selmerix.DiveAssistant
{
	public class PPCBuddies
	{
		private ArrayList BuddyList;
		private int maxId;
		public PPCBuddies()
		{
			BuddyList = new ArrayList();
		}	
		public int count()
		{
			return BuddyList.Count;
		}
		public PPCBuddy getBuddy(int i)
		{
			return (PPCBuddy) BuddyList[i];
		}

		/// <summary>
		/// Clears the list before reading, so every call replaces what was loaded before.
		/// FirstName, LastName and Type become null when NULL in the table; UserName, Buddy and Oid
		/// are read without that check. A failure part-way through leaves the rows read so far in
		/// the list.
		/// </summary>
		public void loadBuddies()
		{
			BuddyList.Clear();
			PPCBuddy aBuddy;
			string username;
			string firstname;
			string lastname;
			string type;
			bool buddy;
			string Oid;

			OleDbConnection myconn = new OleDbConnection(Connection.ppcConnection);
			OleDbDataReader reader = null;
			try
			{
				myconn.Open();

				string sqlString = "SELECT UserName, FirstName, LastName, Type, Buddy, Oid FROM BuddyList_tab";
				OleDbCommand cmd = new OleDbCommand(sqlString, myconn);
	            
				reader = cmd.ExecuteReader(); 
				while(reader.Read()) 
				{
					username = reader.GetString(0);
					if(!reader.IsDBNull(1))
						firstname = reader.GetString(1);
					else
						firstname = null;

					if(!reader.IsDBNull(2))
						lastname = reader.GetString(2);
					else
						lastname = null;

					if(!reader.IsDBNull(3))
						type = reader.GetString(3);
					else
						type = null;
					buddy = reader.GetBoolean(4);
					Oid = reader.GetString(5);
						aBuddy = new PPCBuddy(username, firstname, lastname, type, buddy, Oid);
						BuddyList.Add(aBuddy);
						aBuddy = null;
				}
				reader.Close(); 
				myconn.Close();
			}
			catch (Exception e)
			{
				Log.LogEntry("Exception:"+e.Message, "PPCBuddies", "loadBuddies");
				Console.WriteLine("Error: {0}", e.ToString());					
			}
			finally
			{
				if (reader != null)
					reader.Close();
				myconn.Close();
			}
		}
		/// <summary>
		/// The buddy leaves the memory list before the delete runs, whether or not the delete
		/// succeeds. OleDb binds the question marks by position, so the parameters must stay in
		/// this order. Null names are sent as empty strings, so they match rows that hold empty
		/// strings.
		/// </summary>
		public void deleteBuddy(PPCBuddy pBuddy)
		{
			string sql;			
			string username = pBuddy.UserName;
			string firstname = pBuddy.FirstName;
			string lastname = pBuddy.LastName;
			
			BuddyList.Remove(pBuddy);

			OleDbConnection	myconn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myconn.Open();

				sql = "DELETE FROM BuddyList_tab WHERE username=? AND firstname=? AND lastname=?";
				OleDbCommand del = new OleDbCommand(sql, myconn);
				del.Parameters.AddWithValue("@username", username ?? "");
				del.Parameters.AddWithValue("@firstname", firstname ?? "");
				del.Parameters.AddWithValue("@lastname", lastname ?? "");

				del.ExecuteNonQuery();
				myconn.Close();
				myconn = null;
			}
			catch (Exception e)
			{
				Log.LogEntry("Exception:"+e.Message, "PPCBuddies", "deleteBuddy");
				Console.WriteLine("Error: {0}", e.ToString());				
			}
			finally
			{
				if (myconn != null)
					myconn.Close();
			}

		}
		/// <summary>
		/// The insert lists no columns, so the values must follow the table's column order, with
		/// Type fixed to User and Buddy to True. The stored Oid gets a U prefix: an Oid of 42 is
		/// saved as U42, while the object in the list keeps 42.
		/// </summary>
		public void AddBuddy(PPCBuddy aBuddy)
		{
			BuddyList.Add(aBuddy);		
			string sqlString;
	   
			OleDbConnection	myconn = new OleDbConnection(Connection.ppcConnection);
			try
			{
				myconn.Open();	
		
				
				sqlString =	"INSERT INTO BuddyList_tab VALUES(?, ?, ?, 'User', True, ?)";
				OleDbCommand cmd = new OleDbCommand(sqlString, myconn);
				cmd.Parameters.AddWithValue("@UserName", aBuddy.UserName ?? "");
				cmd.Parameters.AddWithValue("@FirstName", aBuddy.FirstName ?? "");
				cmd.Parameters.AddWithValue("@LastName", aBuddy.LastName ?? "");
				cmd.Parameters.AddWithValue("@Oid", "U" + aBuddy.Oid);
				cmd.ExecuteNonQuery();
				myconn.Close();
				myconn = null;
			}
			catch (Exception e)
			{
				Log.LogEntry("Exception:"+e.Message, "PPCBuddies", "AddBuddy");
				Console.WriteLine("Error: {0}", e.ToString());				
			}
			finally
			{
				if (myconn != null)
					myconn.Close();
			}
			return;
		}
		public void editBuddy(Buddy aBuddy)
		{
			string sqlString = "";
			OleDbConnection conn = null;
			try
			{
				conn = new OleDbConnection(Connection.logConnection);    
				conn.Open();
				OleDbCommand cmd = new OleDbCommand(sqlString, conn);  
				cmd.ExecuteNonQuery(); 
				conn.Close();
				conn = null;          
			}
			catch (Exception err)
			{
				Log.LogEntry("Exception:"+err.Message, "PPCBuddies", "editBuddy");
				Console.WriteLine("Error: {0}", err.ToString());					
			}
			finally
			{
				if (conn != null)
					conn.Close();
			}
		}
	}
}
