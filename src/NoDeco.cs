/*
 * Holds a no-decompression table as three in-memory lists: column headers, row headers and cell
 * entries. importNoDeco fills the lists from XML, and saveTable writes them to noDecoColumn_tab,
 * noDecoRow_tab and noDeco_tab under a caller-chosen table id. Imports append without clearing, so
 * importing twice duplicates every item. Each save step uses its own connection from
 * Connection.tableConnection and catches its own errors, so one failing step does not stop the
 * others and no transaction ties them together. Cleanup empties and nulls the lists, and the
 * object cannot be used again afterwards.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Data.OleDb;

namespace Selmerix.DiveAssistant
{
    public class NoDecoTable
    {
        /// <summary>
        /// Holds the cell entries as nodeco objects; the two lists below hold the row and column
        /// headers.
        /// </summary>
        private System.Collections.ArrayList noDecoList;
        private System.Collections.ArrayList noDecoRows;
        private System.Collections.ArrayList noDecoColumns;

        public NoDecoTable()
        {
            noDecoList = new System.Collections.ArrayList();
            noDecoRows = new System.Collections.ArrayList();
            noDecoColumns = new System.Collections.ArrayList();
        }

        #region Export
        /// <summary>
        /// Saves columns, then rows, then cells. After Cleanup, each step hits a null list inside
        /// its try block, so the call only logs three errors.
        /// </summary>
        public void saveTable(int tableId)
        {
            SaveColumns(tableId);
            SaveRows(tableId);
            SaveItems(tableId);
        }

        private void SaveColumns(int tableId)
        {
            OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
            try
            {
                conn.Open();
                OleDbCommand ccmd = new OleDbCommand();
                ccmd.Connection = conn;
                foreach (noDecoColumn nc in this.noDecoColumns)
                {
                    // The INSERT lists no column names, so values must be added in the table's
                    // column order. OLE DB binds ? placeholders by position and ignores the
                    // parameter names. Clearing the parameters each pass keeps the reused command
                    // from piling up earlier values, and a null Value is stored as an empty
                    // string.
                    string sql_store = "INSERT INTO noDecoColumn_tab VALUES(?, ?, ?)";
                    ccmd.CommandText = sql_store;
                    ccmd.Parameters.Clear();
                    ccmd.Parameters.AddWithValue("@tableId", tableId);
                    ccmd.Parameters.AddWithValue("@pos", nc.Pos);
                    ccmd.Parameters.AddWithValue("@value", nc.Value ?? string.Empty);
                    ccmd.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                string errMsg = "Exception:" + ex.Message;
                Log.LogEntry(errMsg, "NoDecoTable", "SaveColumns");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
            }
            finally
            {
                conn.Close();
            }
        }

        private void SaveRows(int tableId)
        {

            OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
            try
            {
                conn.Open();
                OleDbCommand rcmd = new OleDbCommand();
                rcmd.Connection = conn;
                foreach (NoDecoRow nr in this.noDecoRows)
                {
                    string sql_store = "INSERT INTO noDecoRow_tab VALUES(?, ?, ?)";
                    // Uses the same positional binding and parameter reuse as SaveColumns, writing
                    // to noDecoRow_tab.
                    rcmd.CommandText = sql_store;
                    rcmd.Parameters.Clear();
                    rcmd.Parameters.AddWithValue("@tableId", tableId);
                    rcmd.Parameters.AddWithValue("@pos", nr.Pos);
                    rcmd.Parameters.AddWithValue("@value", nr.Value ?? string.Empty);
                    rcmd.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                string errMsg = "Exception:" + ex.Message;
                Log.LogEntry(errMsg, "NoDecoTable", "SaveRows");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
            }
            finally
            {
                conn.Close();
            }
        }

        private void SaveItems(int tableId)
        {

            OleDbConnection conn = new OleDbConnection(Connection.tableConnection);
            try
            {
                conn.Open();
                OleDbCommand rcmd = new OleDbCommand();
                rcmd.Connection = conn;
                foreach (nodeco nd in this.noDecoList)
                {
                    // Nine positional values in table column order: table id, row, column, depth,
                    // pressure group, time, then the limit, safety stop and none flags. Null text
                    // becomes an empty string.
                    string sql_store = "INSERT INTO noDeco_tab VALUES(?, ?, ?, ?, ?, ?, ?, ?, ?)";
                    rcmd.CommandText = sql_store;
                    rcmd.Parameters.Clear();
                    rcmd.Parameters.AddWithValue("@tableId", tableId);
                    rcmd.Parameters.AddWithValue("@row", nd.Row);
                    rcmd.Parameters.AddWithValue("@column", nd.Column);
                    rcmd.Parameters.AddWithValue("@depth", nd.Depth);
                    rcmd.Parameters.AddWithValue("@pressureGroup", nd.PressureGroup ?? string.Empty);
                    rcmd.Parameters.AddWithValue("@time", nd.Time ?? string.Empty);
                    rcmd.Parameters.AddWithValue("@limit", nd.Limit);
                    rcmd.Parameters.AddWithValue("@safetyStop", nd.SafetyStop);
                    rcmd.Parameters.AddWithValue("@none", nd.None);
                    rcmd.ExecuteNonQuery();
                }
                conn.Close();
           }
            catch (Exception ex)
            {
                string errMsg = "Exception:" + ex.Message;
                Log.LogEntry(errMsg, "NoDecoTable", "SateItems");
                Console.WriteLine("Error: {0}",
                    ex.ToString());
            }
            finally
            {
                conn.Close();
            }
        }

        #endregion


        #region Import
        /// <summary>
        /// load NoDecoTable object with data in xml
        /// 
        /// xmlTableNode should be <tables><table><tableContent></tableContent></table></tables>
        /// </summary>
        public void importNoDeco(XmlNode xmlTableNode)
        {
            // The node must have direct columns, rows and entries children, each holding elements
            // with the child tags read below. Nothing is caught here: a missing element gives a
            // null node and a NullReferenceException, and items added before the failure stay in
            // the lists.
            importColumns(xmlTableNode);
            importRows(xmlTableNode);
            importItems(xmlTableNode);
        }


        /// <summary>
        /// import columns... first find the columns node
        /// </summary>
        public void importColumns(XmlNode xmlTableNode)
        {
            noDecoColumn nc;
            // find the columns node
            XmlNode xmlColumnsNode = xmlTableNode.SelectSingleNode("columns");

            // get a list of the col nodes
            XmlNodeList xmlColList = xmlColumnsNode.SelectNodes("column");
            
            XmlNode xmlChild;
            foreach (XmlNode xmlCol in xmlColList)
            {
                nc = new noDecoColumn();
                xmlChild = (XmlNode)xmlCol.SelectSingleNode("pos");
                // Pos and Value are kept as raw text and are not parsed.
                nc.Pos = xmlChild.InnerText;
                xmlChild = (XmlNode)xmlCol.SelectSingleNode("value");
                nc.Value = xmlChild.InnerText;
                this.noDecoColumns.Add(nc);
            }
        }

        public void importRows(XmlNode xmlTableNode)
        {
            NoDecoRow nr;
            // find the rows node
            XmlNode xmlRowsNode = xmlTableNode.SelectSingleNode("rows");

            // get a list of the row nodes
            XmlNodeList xmlRowList = xmlRowsNode.SelectNodes("row");
            
            XmlNode xmlChild;
            foreach (XmlNode xmlRow in xmlRowList)
            {
                nr = new NoDecoRow();
                xmlChild = (XmlNode)xmlRow.SelectSingleNode("pos");
                nr.Pos = xmlChild.InnerText;
                xmlChild = (XmlNode)xmlRow.SelectSingleNode("value");
                nr.Value = xmlChild.InnerText;
                this.noDecoRows.Add(nr);
            }
        }

        public void importItems(XmlNode xmlTableNode)
        {
            nodeco nod;
            // find the entries node
            XmlNode xmlEntriesNode = xmlTableNode.SelectSingleNode("entries");

            // get a list of the entry nodes
            XmlNodeList xmlEntriesList = xmlEntriesNode.SelectNodes("entry");
            
            XmlNode xmlChild;
            foreach (XmlNode xmlEntry in xmlEntriesList)
            {
                nod = new nodeco();
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("row");
                // Int32.Parse and Double.Parse use the invariant culture, so "12.5" is read the
                // same on every system. Boolean.Parse accepts only true or false in any letter
                // case, not 1 or 0.
                nod.Row = Int32.Parse(xmlChild.InnerText, CultureInfo.InvariantCulture);
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("column");
                nod.Column = Int32.Parse(xmlChild.InnerText, CultureInfo.InvariantCulture);
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("depth");
                nod.Depth = Double.Parse(xmlChild.InnerText, CultureInfo.InvariantCulture);
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("pressure_group");
                nod.PressureGroup = xmlChild.InnerText;
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("time");
                nod.Time = xmlChild.InnerText;
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("limit");
                nod.Limit = Boolean.Parse(xmlChild.InnerText);
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("safety_stop");
                nod.SafetyStop = Boolean.Parse(xmlChild.InnerText);
                xmlChild = (XmlNode)xmlEntry.SelectSingleNode("none");
                nod.None = Boolean.Parse(xmlChild.InnerText);

                // An entry is added only after all eight children have parsed, so a failing entry
                // is left out while earlier ones remain.
                this.noDecoList.Add(nod);
            }
        }
        #endregion



        #region CleanupStuff
        /// <summary>
        /// Each list is cleared and then set to null. Afterwards, an import throws when it adds an
        /// item, and the save steps fail inside their catch blocks.
        /// </summary>
        public void Cleanup()
        {
            this.noDecoList.Clear();
            this.noDecoList = null;
            this.noDecoRows.Clear();
            this.noDecoRows = null;
            this.noDecoColumns.Clear();
            this.noDecoColumns = null;
        }

        #endregion

    } // NoDecoTable

    /// <summary>
    /// Column header of an imported table: a position and a display value, both kept as the text
    /// read from the pos and value elements.
    /// </summary>
    public class noDecoColumn
    {
        private string m_pos;
        private string m_value;

        public noDecoColumn()
        {
        }

        public string Pos
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

    } // noDecoColumn

    /// <summary>
    /// Row header with the same shape as noDecoColumn, filled from row elements and saved to
    /// noDecoRow_tab.
    /// </summary>
    public class NoDecoRow
    {
        private string m_pos;
        private string m_value;

        public NoDecoRow()
        {
        }


        public string Pos
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

    } // noDecoRow

    /// <summary>
    /// One table cell: integer row and column, a depth, pressure group and time text, and three
    /// flags. The parameterless constructor leaves 0, null and false for importItems to fill
    /// through the properties.
    /// </summary>
    public class nodeco
    {
        private int row;
        private int col;
        private double depth;
        private string pressure_group;
        private string time;
        private Boolean limit;
        private Boolean safetyStop;
        private Boolean none;

        public nodeco()
        {
        }

        /// <summary>
        /// Copies each argument to its field; the safetystop parameter sets SafetyStop.
        /// </summary>
        public nodeco(int row, int col, double depth, string pressure_group, string time, Boolean limit, Boolean safetystop, Boolean none)
        {
            this.row = row;
            this.col = col;
            this.depth = depth;
            this.pressure_group = pressure_group;
            this.time = time;
            this.limit = limit;
            this.safetyStop = safetystop;
            this.none = none;
        }

        public int Row
        {
            get { return this.row; }
            set { this.row = value; }
        }

        public int Column
        {
            get { return this.col; }
            set { this.col = value; }
        }

        public double Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }

        public string PressureGroup
        {
            get { return this.pressure_group; }
            set { this.pressure_group = value; }
        }

        public string Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        public Boolean Limit
        {
            get { return this.limit; }
            set { this.limit = value; }
        }

        public Boolean SafetyStop
        {
            get { return this.safetyStop; }
            set { this.safetyStop = value; }
        }

        public Boolean None
        {
            get { return this.none; }
            set { this.none = value; }
        }

    } // noDeco
}
