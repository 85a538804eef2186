/*
 * Turns one surface-interval table in XML into three in-memory lists — column headers, row headers
 * and cell entries — and writes them to the table database under a table id chosen by the caller.
 * importSurfaceInterval must run before saveTable, because saving only walks what the import
 * collected; importing twice appends duplicates. Each save step opens its own connection and
 * catches its own errors, so a failure in one step still lets the next run and keeps rows already
 * inserted. Cleanup clears the lists and sets them to null, so any later call on the object
 * throws.
 */
using System;
using System.Xml;
using System.Collections;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
    public class SurfaceIntervalTable
    {
        /// <summary>
        /// SurfaceIntervalItem cells from &lt;entry&gt; elements.
        /// </summary>
        private ArrayList SurfaceIntervalList;
        /// <summary>
        /// SurfaceIntervalRow headers from &lt;row&gt; elements.
        /// </summary>
        private ArrayList SurfaceIntervalRowList;
        /// <summary>
        /// SurfaceIntervalColumn headers from &lt;column&gt; elements.
        /// </summary>
        private ArrayList SurfaceIntervalColumnList;

        public SurfaceIntervalTable()
        {
            SurfaceIntervalList = new ArrayList();
            SurfaceIntervalRowList = new ArrayList();
            SurfaceIntervalColumnList = new ArrayList();
        }

        /// <summary>
        /// The import methods have no catch, so a missing element or an unparsable number throws to
        /// the caller, and lists already filled stay filled.
        /// </summary>
        public void importSurfaceInterval(XmlNode xmlTableNode)
        { 
            importColumns(xmlTableNode);
            importRows(xmlTableNode);
            importItems(xmlTableNode);
        }

        private void importColumns(XmlNode xmlTableNode)
        {
            SurfaceIntervalColumn column;

            
            // A missing <columns> child gives null here, and the next call then throws
            // NullReferenceException.
            XmlNode colsNode = xmlTableNode.SelectSingleNode("columns");
            XmlNodeList COLUMN_list = colsNode.SelectNodes("column");
           
            // Get <column> nodes 
            XmlNode colNode;
            foreach (XmlNode xmlNode in COLUMN_list)
            {
                column = new SurfaceIntervalColumn();
                // Each <column> must have both pos and value children; a missing one makes
                // InnerText throw.
                colNode = xmlNode.SelectSingleNode("pos");

                // Get values
                column.Pos = colNode.InnerText;
                colNode = xmlNode.SelectSingleNode("value");
                column.Value = colNode.InnerText;

                // Add Column to ArrayList
                SurfaceIntervalColumnList.Add(column);
            }
        }

       private void importRows(XmlNode xmlTableNode)
        {
            SurfaceIntervalRow row;

            // Despite its name, colsNode holds the <rows> element here.
            XmlNode colsNode = xmlTableNode.SelectSingleNode("rows");
            XmlNodeList ROW_list = colsNode.SelectNodes("row");

            // Get <row> nodes 
            XmlNode colNode;
            foreach (XmlNode xmlNode in ROW_list)
            {
                row = new SurfaceIntervalRow();
                colNode = xmlNode.SelectSingleNode("pos");

                // Get values
                row.Pos = colNode.InnerText;
                colNode = xmlNode.SelectSingleNode("value");
                row.Value = colNode.InnerText;

                // Add Row to ArrayList
                SurfaceIntervalRowList.Add(row);
            }
        }

       /// <summary>
       /// Example entry: &lt;row&gt;2&lt;/row&gt;&lt;column&gt;3&lt;/column&gt;, start_pg and
       /// end_pg as text, and s_time_hrs 1, s_time_mins 5, e_time_hrs 2, e_time_mins 0 give Row=2,
       /// Column=3, StartHours=1, StartMinutes=5, EndHours=2, EndMinutes=0. Int32.Parse throws on
       /// text such as "1.5" or an empty value.
       /// </summary>
       private void importItems(XmlNode xmlTableNode)
       {
           SurfaceIntervalItem SI;

           // Get <entry> nodes
           XmlNode entriesNode = xmlTableNode.SelectSingleNode("entries");
           XmlNodeList entriesList = entriesNode.SelectNodes("entry");

           // Loop through entries list and create SI items
           XmlNode itemNode;
           foreach (XmlNode xmlNode in entriesList)
           {
               SI = new SurfaceIntervalItem();

               itemNode = xmlNode.SelectSingleNode("row");
               SI.Row = Int32.Parse(itemNode.InnerText);

               itemNode = xmlNode.SelectSingleNode("column");
               SI.Column = Int32.Parse(itemNode.InnerText);

               itemNode = xmlNode.SelectSingleNode("start_pg");
               SI.StartPressureGroup = itemNode.InnerText;

               itemNode = xmlNode.SelectSingleNode("end_pg");
               SI.EndPressureGroup = itemNode.InnerText;

               itemNode = xmlNode.SelectSingleNode("s_time_hrs");
               SI.StartHours = Int32.Parse(itemNode.InnerText);

               itemNode = xmlNode.SelectSingleNode("s_time_mins");
               SI.StartMinutes = Int32.Parse(itemNode.InnerText);

               itemNode = xmlNode.SelectSingleNode("e_time_hrs");
               SI.EndHours = Int32.Parse(itemNode.InnerText);

               itemNode = xmlNode.SelectSingleNode("e_time_mins");
               SI.EndMinutes = Int32.Parse(itemNode.InnerText);

               // Add SI to ArrayList
               SurfaceIntervalList.Add(SI);
           }
       }

       /// <summary>
       /// Columns, rows and items are saved in that order on separate connections, with no
       /// transaction around them.
       /// </summary>
       public void saveTable(int tableId)
       {   
           // Save SI columns
           SaveColumns(tableId);

           // Save SI rows
           SaveRows(tableId);

           // Save SI items
           SaveItems(tableId);
       }

       /// <summary>
       /// One command object is reused; clearing its parameters before each row keeps exactly two
       /// values bound to the two ? placeholders.
       /// </summary>
       private void SaveColumns(int tableId)
       {
           string sqlCommand;
           OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
           try
           {
               conn.Open();
               OleDbCommand myCommand = new OleDbCommand();
               myCommand.Connection = conn;


               foreach (SurfaceIntervalColumn c in SurfaceIntervalColumnList)
               {
                   // tableId is concatenated; Pos fills the first ? and Value the second, matching
                   // SIColumn_tab's column order.
                   sqlCommand = "INSERT INTO SIColumn_tab VALUES(" + tableId + ", ?, ?)";
                   myCommand.CommandText = sqlCommand;
                   myCommand.Parameters.Clear();
                   myCommand.Parameters.AddWithValue("?", c.Pos);
                   myCommand.Parameters.AddWithValue("?", c.Value);

                   // Save the current item
                   myCommand.ExecuteNonQuery();
               }
               conn.Close();
           }
       
            catch (Exception e)
            {
                Log.LogEntry("Exception:" + e.Message, "SurfaceIntervalTable", "SaveColumns");
                conn.Close();
                Console.WriteLine("Error: {0}", e.ToString());
            }            
       }

       private void SaveRows(int tableId)
       {
           string sqlCommand;
           OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
           try
           {
               conn.Open();
               OleDbCommand myCommand = new OleDbCommand();
               myCommand.Connection = conn;


               foreach (SurfaceIntervalRow r in SurfaceIntervalRowList)
               {
                   // Same pattern as SaveColumns, but into siRow_tab.
                   sqlCommand = "INSERT INTO siRow_tab VALUES(" + tableId + ", ?, ?)";
                   myCommand.CommandText = sqlCommand;
                   myCommand.Parameters.Clear();
                   myCommand.Parameters.AddWithValue("?", r.Pos);
                   myCommand.Parameters.AddWithValue("?", r.Value);

                   // Save the current item
                   myCommand.ExecuteNonQuery();
               }
               conn.Close();
           }

           catch (Exception e)
           {
               Log.LogEntry("Exception:" + e.Message, "SurfaceIntervalTable", "SaveRows");
               conn.Close();
               Console.WriteLine("Error: {0}", e.ToString());
           }
       }

       private void SaveItems(int tableId)
       {
           string sqlCommand;
           OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
           try
           {
               conn.Open();
               OleDbCommand myCommand = new OleDbCommand();
               myCommand.Connection = conn;


            foreach (SurfaceIntervalItem si in SurfaceIntervalList)
            {
               // Example: tableId 4 and the entry above give "INSERT INTO SI_tab VALUES(4, 2, 3,
               // ?, ?, 1, 5, 2, 0)", with the start and end pressure groups bound to the two ?s.
               // SI_tab's columns must be in this order.
               sqlCommand = "INSERT INTO SI_tab VALUES(" + tableId + ", " + si.Row + ", " +
                                                            si.Column + ", ?, ?, " +
                                                            si.StartHours + ", " +
                                                            si.StartMinutes + ", " +
                                                            si.EndHours + ", " +
                                                            si.EndMinutes + ")";
                  myCommand.CommandText = sqlCommand;
                  myCommand.Parameters.Clear();
                  myCommand.Parameters.AddWithValue("?", si.StartPressureGroup);
                  myCommand.Parameters.AddWithValue("?", si.EndPressureGroup);

                // Save the current item
                  myCommand.ExecuteNonQuery();
               }
               conn.Close();
           }

           catch (Exception e)
           {
               Log.LogEntry("Exception:" + e.Message, "SurfaceIntervalTable", "SaveItmes");
               conn.Close();
               Console.WriteLine("Error: {0}", e.ToString());
           }
       }

       /// <summary>
       /// Setting the lists to null makes any later import or save throw, so the object cannot be
       /// used after this call.
       /// </summary>
       public void Cleanup()
       {
           SurfaceIntervalList.Clear();
           SurfaceIntervalList = null;

           SurfaceIntervalRowList.Clear();
           SurfaceIntervalRowList = null;

           SurfaceIntervalColumnList.Clear();
           SurfaceIntervalColumnList = null;

       }
    }
}
