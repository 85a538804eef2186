/*
 * Reads a decompression table from XML into four in-memory lists and then writes them to the table
 * database. Each part element gives one depth, with its columns, rows and entries. Every column,
 * row and entry is tagged with the depth text of its part, and that tag is what links them once
 * they are stored. All values are kept as element text. The call order is importDecoTable, then
 * saveTable with the table's id, then Cleanup.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Xml;

namespace Selmerix.DiveAssistant
{
	public class DecoTable
	{
		private ArrayList DecoDepthList;
		private ArrayList DecoList;
		private ArrayList DecoRowList;
		private ArrayList DecoColumnList;

		public DecoTable()
		{
			DecoDepthList = new ArrayList();
			DecoList = new ArrayList();
			DecoRowList = new ArrayList();
			DecoColumnList = new ArrayList();
		}

		/// <summary>
		/// Lists are never cleared here, so importing twice adds both imports together, and
		/// saveTable writes both.
		/// </summary>
		public void importDecoTable(XmlNode xmlTableNode)
		{
			// get list of parts
			XmlNodeList xmlPartList = xmlTableNode.SelectNodes("part");
			
			XmlNode part;
			XmlNode partItem;			
			
			DecoDepth ddepth;
			
			// iterate through list of parts
			foreach(XmlNode parts in xmlPartList)
			{			
			
				ddepth = new DecoDepth();
				
				// If a part has no depth element, SelectSingleNode returns null and the import
				// throws. The same happens for any missing child element in the import methods
				// below.
				partItem = parts.SelectSingleNode("depth");
				ddepth.Depth = partItem.InnerText;
				
				// add object
				DecoDepthList.Add(ddepth);
				
				// now handle columns
				importColumns(parts, ddepth);
							
				// now handle rows
				importRows(parts, ddepth);
	
				// now handle items
				importItems(parts, ddepth);
			}											

		}


		private void importColumns(XmlNode depthNode, DecoDepth dDepth)
		{
			DecoColumn dCol;
			
			// Expects the structure columns/column, where each column holds pos and value.
			XmlNode colNode = depthNode.SelectSingleNode("columns");
			XmlNodeList xmlColList = colNode.SelectNodes("column");
			
			XmlNode colItem;
			foreach(XmlNode col in	xmlColList)
			{
				dCol = new DecoColumn();
				dCol.Depth = dDepth.Depth;

				colItem = col.SelectSingleNode("pos");
				dCol.Pos = colItem.InnerText;

				colItem = col.SelectSingleNode("value");
				dCol.Value = colItem.InnerText;
												

				// add to array
				DecoColumnList.Add(dCol);
			}			
		}

		
		private void importRows(XmlNode depthNode, DecoDepth dDepth)
		{
			DecoRow dRow;
			
			// Expects rows/row, where each row holds pos, value and rg.
			XmlNode rowNode = depthNode.SelectSingleNode("rows");

			XmlNodeList xmlRowList = rowNode.SelectNodes("row");
			
			XmlNode rowItem;
			foreach(XmlNode row in	xmlRowList)
			{
				dRow = new DecoRow();
				dRow.Depth = dDepth.Depth;
				
				rowItem = row.SelectSingleNode("pos");
				dRow.Pos = rowItem.InnerText;

				rowItem = row.SelectSingleNode("value");
				dRow.Value = rowItem.InnerText;

				rowItem = row.SelectSingleNode("rg");
				dRow.RepetitiveGroup = rowItem.InnerText;


				// add to array
				DecoRowList.Add(dRow);
			}			
		}


		private void importItems(XmlNode depthNode, DecoDepth dDepth)
		{
			DecoItem decoitem;
			
			// Expects entries/entry, where each entry holds row, column, time, stop and stoptime.
			XmlNode itemNode = depthNode.SelectSingleNode("entries");
			XmlNodeList xmlItemList = itemNode.SelectNodes("entry");
						
			XmlNode entryItem;
			
			// iterate through list of entries
			foreach(XmlNode entries in xmlItemList)
			{			
			
				decoitem = new DecoItem();
				decoitem.Depth = dDepth.Depth;
				
				entryItem = entries.SelectSingleNode("row");
				decoitem.Row = entryItem.InnerText;
				
				entryItem = entries.SelectSingleNode("column");
				decoitem.Column = entryItem.InnerText;

				entryItem = entries.SelectSingleNode("time");
				decoitem.Time = entryItem.InnerText;
				
				entryItem = entries.SelectSingleNode("stop");
				decoitem.StopDepth = entryItem.InnerText;
				
				entryItem = entries.SelectSingleNode("stoptime");
				decoitem.StopTime = entryItem.InnerText;
				
				
				// add object
				DecoList.Add(decoitem);
			}												
		}


		/// <summary>
		/// Each list is saved on its own connection. A failure is logged and ends only that list,
		/// so the other lists are still written and a partial table can remain. Depths are written
		/// last.
		/// </summary>
		public void saveTable(int tableId)
		{
			SaveColumns(tableId);
			SaveRows(tableId);
			SaveItems(tableId);
			SaveDepths(tableId);

		}
		
		
		private void SaveColumns(int tableId)
		{
			string statement;
			
			OleDbConnection conn = new OleDbConnection(Connection.tableConnection);

			try
			{
				
				conn.Open();
				
				OleDbCommand cmd = new OleDbCommand();
				cmd.Connection = conn;

				foreach(DecoColumn d in DecoColumnList)
				{

					// tableId is put into the SQL text, and the other values are bound to the ?
					// placeholders.
					statement = "INSERT INTO decoColumn_tab VALUES(" 
								+ tableId
								+ ", ?, ?, ?)";

					cmd.CommandText = statement;
					// OleDb binds ? placeholders by position and ignores the parameter names, so
					// the order of the AddWithValue calls must match the table's column order. The
					// parameters are cleared for each row because the command is reused.
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@depth", d.Depth);
					cmd.Parameters.AddWithValue("@pos", d.Pos);
					cmd.Parameters.AddWithValue("@value", d.Value);
	
					cmd.ExecuteNonQuery();

				}
				conn.Close();

			}
			catch (Exception e)
			{	
				Log.LogEntry(e.Message, "DecoTable", "SaveColumns");
				Console.WriteLine("Error: {0}",e);
			}	
			finally
			{
				conn.Close();
			}
			
		}

		
		private void SaveRows(int tableId)
		{
			string statement;
			
			OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
			try
			{
				
				conn.Open();
				
				OleDbCommand cmd = new OleDbCommand();
				cmd.Connection = conn;

				foreach(DecoRow d in DecoRowList)
				{

					statement = "INSERT INTO decoRow_tab VALUES(" 
									+ tableId
									+ ", ?, ?, ?, ?)";

					cmd.CommandText = statement;
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@depth", d.Depth);
					cmd.Parameters.AddWithValue("@pos", d.Pos);
					cmd.Parameters.AddWithValue("@value", d.Value);
					cmd.Parameters.AddWithValue("@rg", d.RepetitiveGroup);
	
					cmd.ExecuteNonQuery();

				}
				conn.Close();

			}
			catch (Exception e)
			{	
				Log.LogEntry(e.Message, "DecoTable", "SaveRows");
				Console.WriteLine("Error: {0}",e);
			}	
			finally
			{
				conn.Close();
			}
			
		}

		
		private void SaveItems(int tableId)
		{
			string statement;
			
			OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
			try
			{
				
				conn.Open();
				
				OleDbCommand cmd = new OleDbCommand();
				cmd.Connection = conn;

				foreach(DecoItem d in DecoList)
				{

					statement = "INSERT INTO deco_tab VALUES(" 
								+ tableId
								+ ", ?, ?, ?, ?, ?, ?)";

					cmd.CommandText = statement;
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@depth", d.Depth);
					cmd.Parameters.AddWithValue("@row", d.Row);
					cmd.Parameters.AddWithValue("@column", d.Column);
					cmd.Parameters.AddWithValue("@time", d.Time);
					cmd.Parameters.AddWithValue("@stop", d.StopDepth);
					cmd.Parameters.AddWithValue("@stoptime", d.StopTime);
	
					cmd.ExecuteNonQuery();
				}
				conn.Close();
			}
			catch (Exception e)
			{	
				Log.LogEntry(e.Message, "DecoTable", "SaveItems");
				Console.WriteLine("Error: {0}",e);
			}	
			finally
			{
				conn.Close();
			}
			
		}


		private void SaveDepths(int tableId)
		{
			
			string statement;
			
			OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
			try
			{
				
				conn.Open();
				
				OleDbCommand cmd = new OleDbCommand();
				cmd.Connection = conn;

				foreach(DecoDepth d in DecoDepthList)
				{

					statement = "INSERT INTO decoDepth_tab VALUES(" 
									+ tableId
									+ ", ?)";

					cmd.CommandText = statement;
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@depth", d.Depth);
	
					cmd.ExecuteNonQuery();
				}
				conn.Close();
			}
			catch (Exception e)
			{	
				Log.LogEntry(e.Message, "DecoTable", "SaveDepths");
				Console.WriteLine("Error: {0}",e);
			}	
			finally
			{
				conn.Close();
			}
			
		}		
		
		
		/// <summary>
		/// Sets the lists to null, so any later import or save on this object throws; call it only
		/// after saveTable.
		/// </summary>
		public void Cleanup()
		{
			DecoDepthList.Clear();
			DecoDepthList = null;
			DecoList.Clear();
			DecoList = null;
			DecoRowList.Clear();
			DecoRowList = null;
			DecoColumnList.Clear();	
			DecoColumnList = null;
			
		}

	}		

}
