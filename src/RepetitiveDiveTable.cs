/*
 * Reads a repetitive dive table from an XML upload and writes it to the tables database under a
 * given table id. importRepetitiveDiveTable fills three lists from the columns, rows and entries
 * children; saveTable then inserts them into RDColumn_tab, RDRow_tab and RD_tab. Cleanup empties
 * the lists and sets them to null, so it must come last: after it, any import or save throws.
 * RepetitiveDiveColumn and RepetitiveDiveRow hold pos/value text pairs, and RepetitiveDiveItem
 * holds one cell with integer row and column indices and text depth, pressure group and time.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Both parts are kept as the text read from the XML, with no conversion.
	/// </summary>
	public class RepetitiveDiveColumn
	{
		private string m_pos;
		private string m_value;

		public RepetitiveDiveColumn()
		{
			// empty constructor
		}
		public string Pos
		{
			get
			{
				return(m_pos);
			}
			set
			{
				m_pos = value;
			}
		}
		public string Value
		{
			get
			{
				return(m_value);
			}
			set
			{
				m_value = value;
			}
		}
	}

	/// <summary>
	/// Row and Column are parsed as integers; the other three values stay as text.
	/// </summary>
	public class RepetitiveDiveItem
	{
		private int		m_row;
		private int		m_col;
		private string	m_depth;
		private string	m_pressure_group;
		private string	m_time;

		public RepetitiveDiveItem()
		{
			// empty constructor
		}
		public int Row
		{
			get
			{
				return (m_row);
			}
			set 
			{
				m_row = value;
			}
		}
		public int Column
		{
			get
			{
				return (m_col);
			}
			set 
			{
				m_col = value;
			}
		}
		public string Depth
		{
			get
			{
				return (m_depth);
			}
			set 
			{
				m_depth = value;
			}
		}
		public string PressureGroup
		{
			get
			{
				return (m_pressure_group);
			}
			set 
			{
				m_pressure_group = value;
			}
		}
		public string Time
		{
			get
			{
				return (m_time);
			}
			set 
			{
				m_time = value;
			}
		}
		
	}
	/// <summary>
	/// Summary description for RepetitiveDiveRow.
	/// </summary>
	public class RepetitiveDiveRow
	{
		/// <summary>
		/// The same pos/value text pair as a column, read from a row element.
		/// </summary>
		private string m_pos;
		private string m_value;
		public RepetitiveDiveRow()
		{
			// empty constructor
		}
		public string Pos
		{
			get
			{
				return(m_pos);
			}
			set
			{
				m_pos = value;
			}
		}
		public string Value
		{
			get
			{
				return(m_value);
			}
			set
			{
				m_value = value;
			}
		}
	}

	/// <summary>
	/// The three lists fill in import order and are not deduplicated, so importing twice before
	/// saving inserts every entry twice.
	/// </summary>
	public class RepetitiveDiveTable
	{
		private ArrayList RepetitiveDiveList;
		private ArrayList RepetitiveDiveRowList;
		private ArrayList RepetitiveDiveColumnList;

		public RepetitiveDiveTable()
		{
			RepetitiveDiveList	= new ArrayList();
			RepetitiveDiveRowList = new ArrayList();
			RepetitiveDiveColumnList = new ArrayList();
		}

		// Import Table - reads the XMl updload form a PPC and interprets.
		public void importRepetitiveDiveTable(XmlNode xmlTableNode)
		{
			// There is no catch here: a missing element or a non-numeric row or column throws out,
			// and lists that were already filled keep their entries.
			importColumns(xmlTableNode);
			importRows(xmlTableNode);

			importItems(xmlTableNode);
		}

		private void importColumns(XmlNode xmlTableNode)
		{
			// Columns
			// < columns>< column>< pos>A</pos>< value>12</value></column>
			RepetitiveDiveColumn col;
			XmlNodeList xmlColumnNodeList;
			// If there is no columns child, SelectSingleNode returns null and the next line throws
			// a NullReferenceException; rows and entries behave the same way.
			XmlNode xmlColumnsNode		= xmlTableNode.SelectSingleNode("columns");
			xmlColumnNodeList			= xmlColumnsNode.SelectNodes("column");

			
			XmlNode infoNode;

			foreach (XmlNode columnNode in xmlColumnNodeList)
			{
				col	= new RepetitiveDiveColumn();

				infoNode	= columnNode.SelectSingleNode("pos");
				// Each column must have pos and value children, or reading InnerText on the null
				// node throws.
				col.Pos		= infoNode.InnerText;

				infoNode	= columnNode.SelectSingleNode("value");
				col.Value	= infoNode.InnerText;

				RepetitiveDiveColumnList.Add(col);
			}
		}
		private void importRows(XmlNode xmlTableNode)
		{
			// Rows
			// <rows><row><pos>A</pos><value>12</value></row>
			RepetitiveDiveRow row;
			XmlNodeList xmlRowNodeList;
			XmlNode xmlRowsNode			= xmlTableNode.SelectSingleNode("rows");
			xmlRowNodeList				= xmlRowsNode.SelectNodes("row");

			XmlNode infoNode;

			foreach (XmlNode rowNode in xmlRowNodeList)
			{
				row	= new RepetitiveDiveRow();

				infoNode = rowNode.SelectSingleNode("pos");
				row.Pos	= infoNode.InnerText;

				infoNode = rowNode.SelectSingleNode("value");
				row.Value = infoNode.InnerText;

				RepetitiveDiveRowList.Add(row);
			}
		}

		private void importItems(XmlNode xmlTableNode)
		{
			// Entries
			// <entries> <entry> <row>0</row> <column>0</column> <depth>37</depth> <pressure_group>N</pressure_group> <time>10</time> </entry>
			RepetitiveDiveItem item;
			XmlNodeList xmlItemNodeList;
			XmlNode xmlItemsNode		= xmlTableNode.SelectSingleNode("entries");
			xmlItemNodeList				= xmlItemsNode.SelectNodes("entry");


			XmlNode infoNode;

			foreach (XmlNode itemNode in xmlItemNodeList)
			{
				item	= new RepetitiveDiveItem();

				infoNode			= itemNode.SelectSingleNode("row");
				// int.Parse throws a FormatException for empty or non-numeric text.
				item.Row			= int.Parse(infoNode.InnerText);

				infoNode			= itemNode.SelectSingleNode("column");
				item.Column			= int.Parse(infoNode.InnerText);

				infoNode			= itemNode.SelectSingleNode("depth");
				item.Depth			= infoNode.InnerText;

				infoNode			= itemNode.SelectSingleNode("pressure_group");
				item.PressureGroup	= infoNode.InnerText;

				infoNode			= itemNode.SelectSingleNode("time");
				item.Time			= infoNode.InnerText;

				RepetitiveDiveList.Add(item);
			}
		}

		// Save Table - saves the table to tables mdb.
		public void saveTable(int tableId)
		{
			// Each step opens its own connection and swallows its own errors, with no transaction,
			// so a failure in one step leaves earlier inserts in place and the next step still
			// runs.
			SaveColumns(tableId);
			SaveRows(tableId);
			SaveItems(tableId);
		}
		// save columns
		private void SaveColumns(int tableId)
		{
			OleDbConnection oCn = new OleDbConnection(Connection.tableConnection);
			try
			{
				oCn.Open();

				OleDbCommand oCmd = new OleDbCommand();
				oCmd.Connection		= oCn;

				string cmd;
				
				foreach (RepetitiveDiveColumn rdc in RepetitiveDiveColumnList)
				{
					// The ? placeholders are positional in OLE DB, so the parameters must be added
					// in the table's column order: table id, pos, value.
					cmd	= "INSERT INTO RDColumn_tab VALUES(?, ?, ?)";
					oCmd.CommandText = cmd;
					// One command object is reused for every item, so the previous item's
					// parameters are cleared before adding new ones.
					oCmd.Parameters.Clear();
					oCmd.Parameters.AddWithValue("?", tableId);
					oCmd.Parameters.AddWithValue("?", rdc.Pos);
					oCmd.Parameters.AddWithValue("?", rdc.Value);
					oCmd.ExecuteNonQuery();
				}

				oCn.Close();			
			}
			catch (Exception ex)
			{
				// A failure mid-loop leaves the rows inserted so far in place; the remaining
				// columns are skipped.
				Log.LogEntry("Exception:" + ex.Message , "RepetitiveDiveTable", "SaveCOlumns");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				oCn.Close();
			}
		}
		// save rows
		private void SaveRows(int tableId)
		{
			OleDbConnection oCn = new OleDbConnection(Connection.tableConnection);
			try
			{
				oCn.Open();

				OleDbCommand oCmd = new OleDbCommand();
				oCmd.Connection		= oCn;

				string cmd;
				
				foreach (RepetitiveDiveRow rdr in RepetitiveDiveRowList)
				{
					cmd	= "INSERT INTO RDRow_tab VALUES(?, ?, ?)";
					oCmd.CommandText = cmd;
					oCmd.Parameters.Clear();
					oCmd.Parameters.AddWithValue("?", tableId);
					oCmd.Parameters.AddWithValue("?", rdr.Pos);
					oCmd.Parameters.AddWithValue("?", rdr.Value);
					oCmd.ExecuteNonQuery();
				}

				oCn.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message , "RepetitiveDiveTable", "SaveRows");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				oCn.Close();
			}
		}
		// save items
		private void SaveItems(int tableId)
		{
			OleDbConnection oCn = new OleDbConnection(Connection.tableConnection);
			try
			{
				oCn.Open();

				OleDbCommand oCmd = new OleDbCommand();
				oCmd.Connection		= oCn;

				string cmd;
				
				foreach (RepetitiveDiveItem rdi in RepetitiveDiveList)
				{
					// Six values in column order: table id, row, column, depth, pressure group,
					// time. AddWithValue sends the indices as integers and the rest as strings.
					cmd	= "INSERT INTO RD_tab VALUES(?, ?, ?, ?, ?, ?)";
						
					oCmd.CommandText = cmd;
					oCmd.Parameters.Clear();
					oCmd.Parameters.AddWithValue("?", tableId);
					oCmd.Parameters.AddWithValue("?", rdi.Row);
					oCmd.Parameters.AddWithValue("?", rdi.Column);
					oCmd.Parameters.AddWithValue("?", rdi.Depth);
					oCmd.Parameters.AddWithValue("?", rdi.PressureGroup);
					oCmd.Parameters.AddWithValue("?", rdi.Time);
					oCmd.ExecuteNonQuery();
				}

				oCn.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry("Exception:" + ex.Message , "RepetitiveDiveTable", "SaveItems");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				oCn.Close();
			}
		}
		// Cleanup - resets objects
		public void Cleanup()
		{
			RepetitiveDiveList.Clear();
			// Nulling the lists after clearing them means this object cannot be reused for another
			// import.
			RepetitiveDiveList = null;

			RepetitiveDiveRowList.Clear();
			RepetitiveDiveRowList = null;

			RepetitiveDiveColumnList.Clear();
			RepetitiveDiveColumnList = null;
		}

	}
}
