/*
 * Shows one dive table from the table database as coloured SourceGrid grids on up to four tabs.
 * The constructor keeps the DiveTable, and on Load the form adds only the tab pages that the
 * table's flags allow. It then runs the no-decompression, surface-interval and repetitive loaders,
 * each opening its own OleDb connection and filling one grid in three passes: column headers, row
 * headers, then cell values placed by the row and column indices stored with each record. The
 * decompression loader only lists depths in the combo box, and choosing a depth runs the handler
 * that builds that depth's grid. Resize keeps the tabs, grids and OK button sized to the window,
 * and Ctrl+T steps through the tabs.
 */
namespace Selmerix.DiveAssistant
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	public class formDiveTableLookup : System.Windows.Forms.Form
	{
		/// <summary>
		/// One nodeco item per NoDeco_tab record, rebuilt from scratch each time loadNoDeco runs.
		/// </summary>
		System.Collections.ArrayList noDecoData;
		/// <summary>
		/// One SurfaceIntervalItem per SI_tab record, rebuilt from scratch each time loadSI runs.
		/// </summary>
		System.Collections.ArrayList SurfaceIntervalData;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabNoDeco;
		private System.Windows.Forms.TabPage tabSI;
		private System.Windows.Forms.TabPage tabRepetitive;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.TabPage tabDeco;
		private System.Windows.Forms.Label labDepth;
		private System.Windows.Forms.ComboBox comboDepth;
		private SourceGrid.Grid sgridNoDeco;
		private SourceGrid.Grid sgridSI;
		private SourceGrid.Grid sgridRD;
		private SourceGrid.Grid sgridDeco;
		private System.Drawing.Point pointInCell00;
		/// <summary>
		/// The table being shown, supplied by the caller. Every query filters on its ID, and its
		/// flags decide which tabs appear.
		/// </summary>
		private DiveTable aTable;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public formDiveTableLookup(DiveTable table)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Only stored here: nothing is read until the Load event, so the table must be set
			// before the form is shown.
			aTable = table;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the four tab pages and their grids but never adds the pages to tabControl, so no
		/// tab appears until the Load handler adds the pages the table uses.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDiveTableLookup));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabNoDeco = new System.Windows.Forms.TabPage();
			this.sgridNoDeco = new SourceGrid.Grid();
			this.tabSI = new System.Windows.Forms.TabPage();
			this.sgridSI = new SourceGrid.Grid();
			this.tabRepetitive = new System.Windows.Forms.TabPage();
			this.sgridRD = new SourceGrid.Grid();
			this.tabDeco = new System.Windows.Forms.TabPage();
			this.sgridDeco = new SourceGrid.Grid();
			this.comboDepth = new System.Windows.Forms.ComboBox();
			this.labDepth = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.tabNoDeco.SuspendLayout();
			this.tabSI.SuspendLayout();
			this.tabRepetitive.SuspendLayout();
			this.tabDeco.SuspendLayout();
			this.SuspendLayout();
			//
			// tabControl
			//
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(416, 328);
			this.tabControl.TabIndex = 2;
			this.tabControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl_KeyDown);
			//
			// tabNoDeco
			//
			this.tabNoDeco.Controls.Add(this.sgridNoDeco);
			this.tabNoDeco.Location = new System.Drawing.Point(4, 22);
			this.tabNoDeco.Name = "tabNoDeco";
			this.tabNoDeco.Size = new System.Drawing.Size(408, 302);
			this.tabNoDeco.TabIndex = 0;
			this.tabNoDeco.Text = "No Decompression";
			//
			// sgridNoDeco
			//
			this.sgridNoDeco.AllowAutoSize = true;
			this.sgridNoDeco.AllowChangeCellHeight = true;
			this.sgridNoDeco.AllowChangeCellWidth = true;
			this.sgridNoDeco.AutoSizeMinHeight = 20;
			this.sgridNoDeco.AutoSizeMinWidth = 20;
			this.sgridNoDeco.BackColor = System.Drawing.Color.DarkCyan;
			this.sgridNoDeco.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.sgridNoDeco.CellsContainerToolTipText = "";
			this.sgridNoDeco.Cols = 0;
			this.sgridNoDeco.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.sgridNoDeco.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridNoDeco.FixedCols = 0;
			this.sgridNoDeco.FixedRows = 0;
			this.sgridNoDeco.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridNoDeco.Location = new System.Drawing.Point(8, 8);
			this.sgridNoDeco.Name = "sgridNoDeco";
			this.sgridNoDeco.Rows = 0;
			this.sgridNoDeco.SelectionMode = SourceGrid.GridSelectionMode.Cell;
			this.sgridNoDeco.Size = new System.Drawing.Size(392, 288);
			this.sgridNoDeco.TabIndex = 2;
			this.sgridNoDeco.ToolTipActive = false;
			//
			// tabSI
			//
			this.tabSI.Controls.Add(this.sgridSI);
			this.tabSI.Location = new System.Drawing.Point(4, 22);
			this.tabSI.Name = "tabSI";
			this.tabSI.Size = new System.Drawing.Size(408, 302);
			this.tabSI.TabIndex = 1;
			this.tabSI.Text = "Surface Interval";
			this.tabSI.Visible = false;
			//
			// sgridSI
			//
			this.sgridSI.AllowAutoSize = true;
			this.sgridSI.AllowChangeCellHeight = true;
			this.sgridSI.AllowChangeCellWidth = true;
			this.sgridSI.AutoSizeMinHeight = 20;
			this.sgridSI.AutoSizeMinWidth = 20;
			this.sgridSI.BackColor = System.Drawing.Color.DarkCyan;
			this.sgridSI.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.sgridSI.CellsContainerToolTipText = "";
			this.sgridSI.Cols = 0;
			this.sgridSI.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.sgridSI.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridSI.FixedCols = 0;
			this.sgridSI.FixedRows = 0;
			this.sgridSI.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridSI.Location = new System.Drawing.Point(8, 8);
			this.sgridSI.Name = "sgridSI";
			this.sgridSI.Rows = 0;
			this.sgridSI.SelectionMode = SourceGrid.GridSelectionMode.Cell;
			this.sgridSI.Size = new System.Drawing.Size(392, 288);
			this.sgridSI.TabIndex = 3;
			this.sgridSI.ToolTipActive = false;
			//
			// tabRepetitive
			//
			this.tabRepetitive.Controls.Add(this.sgridRD);
			this.tabRepetitive.Location = new System.Drawing.Point(4, 22);
			this.tabRepetitive.Name = "tabRepetitive";
			this.tabRepetitive.Size = new System.Drawing.Size(408, 302);
			this.tabRepetitive.TabIndex = 2;
			this.tabRepetitive.Text = "Repetitive Dive";
			this.tabRepetitive.Visible = false;
			//
			// sgridRD
			//
			this.sgridRD.AllowAutoSize = true;
			this.sgridRD.AllowChangeCellHeight = true;
			this.sgridRD.AllowChangeCellWidth = true;
			this.sgridRD.AutoSizeMinHeight = 20;
			this.sgridRD.AutoSizeMinWidth = 20;
			this.sgridRD.BackColor = System.Drawing.Color.DarkCyan;
			this.sgridRD.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.sgridRD.CellsContainerToolTipText = "";
			this.sgridRD.Cols = 0;
			this.sgridRD.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.sgridRD.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridRD.FixedCols = 0;
			this.sgridRD.FixedRows = 0;
			this.sgridRD.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridRD.Location = new System.Drawing.Point(8, 8);
			this.sgridRD.Name = "sgridRD";
			this.sgridRD.Rows = 0;
			this.sgridRD.SelectionMode = SourceGrid.GridSelectionMode.Cell;
			this.sgridRD.Size = new System.Drawing.Size(392, 288);
			this.sgridRD.TabIndex = 3;
			this.sgridRD.ToolTipActive = false;
			//
			// tabDeco
			//
			this.tabDeco.Controls.Add(this.sgridDeco);
			this.tabDeco.Controls.Add(this.comboDepth);
			this.tabDeco.Controls.Add(this.labDepth);
			this.tabDeco.Location = new System.Drawing.Point(4, 22);
			this.tabDeco.Name = "tabDeco";
			this.tabDeco.Size = new System.Drawing.Size(408, 302);
			this.tabDeco.TabIndex = 3;
			this.tabDeco.Text = "Decompression";
			this.tabDeco.Visible = false;
			//
			// sgridDeco
			//
			this.sgridDeco.AllowAutoSize = true;
			this.sgridDeco.AllowChangeCellHeight = true;
			this.sgridDeco.AllowChangeCellWidth = true;
			this.sgridDeco.AutoSizeMinHeight = 20;
			this.sgridDeco.AutoSizeMinWidth = 20;
			this.sgridDeco.BackColor = System.Drawing.Color.DarkCyan;
			this.sgridDeco.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.sgridDeco.CellsContainerToolTipText = "";
			this.sgridDeco.Cols = 0;
			this.sgridDeco.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.sgridDeco.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridDeco.FixedCols = 0;
			this.sgridDeco.FixedRows = 0;
			this.sgridDeco.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.sgridDeco.Location = new System.Drawing.Point(8, 32);
			this.sgridDeco.Name = "sgridDeco";
			this.sgridDeco.Rows = 0;
			this.sgridDeco.SelectionMode = SourceGrid.GridSelectionMode.Cell;
			this.sgridDeco.Size = new System.Drawing.Size(392, 264);
			this.sgridDeco.TabIndex = 4;
			this.sgridDeco.ToolTipActive = false;
			//
			// comboDepth
			//
			this.comboDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDepth.Location = new System.Drawing.Point(48, 8);
			this.comboDepth.Name = "comboDepth";
			this.comboDepth.Size = new System.Drawing.Size(121, 21);
			this.comboDepth.TabIndex = 3;
			this.comboDepth.SelectedIndexChanged += new System.EventHandler(this.comboDepth_SelectedIndexChanged);
			//
			// labDepth
			//
			this.labDepth.AutoSize = true;
			this.labDepth.Location = new System.Drawing.Point(8, 8);
			this.labDepth.Name = "labDepth";
			this.labDepth.Size = new System.Drawing.Size(34, 16);
			this.labDepth.TabIndex = 2;
			this.labDepth.Text = "Depth";
			//
			// cmdOK
			//
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(344, 344);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 23);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			// formDiveTableLookup
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 373);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.tabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "formDiveTableLookup";
			this.Text = "Dive Table Lookup";
			this.Resize += new System.EventHandler(this.formDiveTableLookup_Resize);
			this.Load += new System.EventHandler(this.formDiveTableLookup_Load);
			this.tabNoDeco.ResumeLayout(false);
			this.tabSI.ResumeLayout(false);
			this.tabRepetitive.ResumeLayout(false);
			this.tabDeco.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#region Custom functions
		/// <summary>
		/// Builds the no-decompression grid with row 0 and column 0 as fixed yellow headers and
		/// times in the body.
		/// </summary>
		private void loadNoDeco()
		{
			int maxCol=1;
			int maxRow=1;
			string	SQLStr;
			int newRow;
			int newColumn;
			double newDepth;
			string newPressureGroup;
			string newTime;
			bool newLimit;
			bool newSafetyStop;
			bool newNone;

			OleDbConnection myConnection = new OleDbConnection(Connection.tableConnection);
			try
			{
				myConnection.Open();

				SQLStr = "SELECT * FROM noDecoColumn_tab WHERE tableId=?";
				OleDbCommand myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				OleDbDataReader myDataReader = myCommand.ExecuteReader();

				maxCol=1;
				while (myDataReader.Read())
				{
					// Redim grows the grid by one column per header record, and it also sets the
					// row count to one. With three header records, maxCol ends at 4 and the grid
					// is 1 by 4, so the stored column indices are expected to run 1 to 3.
					sgridNoDeco.Redim(1,maxCol+1);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.TopBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					// Field 1 is the header's position and field 2 its caption. The position comes
					// from the record, not from read order.
					sgridNoDeco[0,myDataReader.GetInt32(1)] = myCell;
					maxCol++;
				}
				myDataReader.Close();

				SQLStr = "SELECT * FROM noDecoRow_tab WHERE tableId=?";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				maxRow=1;
				while (myDataReader.Read())
				{
					// Rows grow the same way, using the final maxCol from the column pass. This is
					// why the column headers must be read first.
					sgridNoDeco.Redim(maxRow+1,maxCol);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.LeftBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					// Drops the top border so stacked row headers draw as one continuous column.
					myCell.TopBorder.Width = 0;
					sgridNoDeco[myDataReader.GetInt32(1),0] = myCell;
					maxRow++;
				}
				myDataReader.Close();
				SourceGrid.Cell myBlankCell = new SourceGrid.Cell("");
				myBlankCell.BackColor = Color.LemonChiffon;
				myBlankCell.TopBorder.Color = Color.Black;
				myBlankCell.BottomBorder.Color = Color.Black;
				myBlankCell.LeftBorder.Color = Color.Black;
				myBlankCell.RightBorder.Color = Color.Black;
				// The corner cell sits above the row headers and to the left of the column
				// headers. Both header bands are then frozen so they stay visible while scrolling.
				sgridNoDeco[0,0] = myBlankCell;
				sgridNoDeco.FixedCols = 1;
				sgridNoDeco.FixedRows = 1;

				SQLStr = "SELECT row, column, depth, pressure_group, time, limit, safetyStop, none FROM NoDeco_tab WHERE tableId=? ORDER BY row, column";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				ArrayList noDecoItems = new ArrayList();
				noDecoData = new ArrayList();
				while (myDataReader.Read())
				{
					newRow = myDataReader.GetInt32(0);
					newColumn = myDataReader.GetInt32(1);
					// Depth is stored as text and parsed with Double.Parse, which uses the current
					// culture's number format.
					newDepth = Double.Parse(myDataReader.GetString(2));
					newPressureGroup = myDataReader.GetString(3);
					newTime = myDataReader.GetString(4);
					newLimit= myDataReader.GetBoolean(5);
					newSafetyStop = myDataReader.GetBoolean(6);
					newNone= myDataReader.GetBoolean(7);

					nodeco noDecoItem = new nodeco(newRow,newColumn,newDepth,newPressureGroup,newTime,newLimit,newSafetyStop,newNone);
					noDecoData.Add(noDecoItem);

					SourceGrid.Cell myCell = new SourceGrid.Cell(newTime);
					// The tests are checked in this order, so a cell flagged both as a limit and
					// as a safety stop shows black with white text.
					if (newLimit)
					{
						myCell.BackColor = Color.Black;
						myCell.ForeColor = Color.White;
					}
					else if (newSafetyStop)
					{
						myCell.BackColor = Color.LightGray;
						myCell.ForeColor = Color.Black;
					}
					else
					{
						myCell.BackColor = Color.White;
						myCell.ForeColor = Color.Black;
					}
					myCell.BottomBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridNoDeco[newRow,newColumn] = myCell;
				}
				// Sizes the columns and rows to their text only after every cell is placed, so
				// each is sized once to its widest content.
				sgridNoDeco.AutoSizeAll();
				myDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				// Any failure, including a bad index or an unparseable depth, is logged and
				// written to the console. The grid keeps whatever was placed before the error.
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "loadNoDeco");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		/// <summary>
		/// Maps a fixed key to the matching DiveTable flag. Any other key returns false, so a
		/// misspelt key hides its tab.
		/// </summary>
		private bool usesTable(string strTable)
		{
			//Check which dive table the dive uses
			switch (strTable)
			{
				case "no deco": 
					return (aTable.NoDeco);
				case "surface interval":
					return (aTable.SI);
				case "repetitive":
					return (aTable.Repetitive);
				case "deco":
					return (aTable.Deco);
				default:
				{
					return (false);
				}
			}
		}
		/// <summary>
		/// Builds the surface-interval grid with the same three passes as loadNoDeco, from the SI
		/// tables.
		/// </summary>
		private void loadSI()
		{
			string	SQLStr;
			int newRow;
			int newColumn;
			string newStart_pg;
			string newEnd_pg;
			int newS_hrs;
			int newS_mins;
			int newE_hrs;
			int newE_mins;

			OleDbConnection myConnection = new OleDbConnection(Connection.tableConnection);
			try
			{
				myConnection.Open();

				//Get columns
				SQLStr = "SELECT * FROM SIColumn_tab WHERE tableId=?";
				OleDbCommand myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				OleDbDataReader myDataReader = myCommand.ExecuteReader();

				int maxCol=1;
				while (myDataReader.Read())
				{
					sgridSI.Redim(1,maxCol+1);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.TopBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridSI[0,myDataReader.GetInt32(1)] = myCell;
					maxCol++;
				}
				myDataReader.Close();

				//Get rows
				SQLStr = "SELECT * FROM SIRow_tab WHERE tableId=?";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				int maxRow=1;
				while (myDataReader.Read())
				{
					sgridSI.Redim(maxRow+1,maxCol);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.LeftBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					myCell.TopBorder.Width = 0;
					sgridSI[myDataReader.GetInt32(1),0] = myCell;
					maxRow++;
				}
				myDataReader.Close();
				SourceGrid.Cell myBlankCell = new SourceGrid.Cell("");
				myBlankCell.BackColor = Color.LemonChiffon;
				myBlankCell.TopBorder.Color = Color.Black;
				myBlankCell.BottomBorder.Color = Color.Black;
				myBlankCell.LeftBorder.Color = Color.Black;
				myBlankCell.RightBorder.Color = Color.Black;
				sgridSI[0,0] = myBlankCell;
				sgridSI.FixedCols = 1;
				sgridSI.FixedRows = 1;

				//Get cell values
				SQLStr = "SELECT row, column, start_pg, end_pg, s_time_hrs, s_time_mins, e_time_hrs, e_time_mins FROM SI_tab WHERE tableId=? ORDER BY row, column";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				SurfaceIntervalData = new ArrayList();
				SurfaceIntervalItem si;
				while (myDataReader.Read())
				{
					si = new SurfaceIntervalItem();
					newRow = myDataReader.GetInt32(0);
					newColumn = myDataReader.GetInt32(1);
					newStart_pg = myDataReader.GetString(2);
					newEnd_pg = myDataReader.GetString(3);
					newS_hrs = myDataReader.GetInt32(4);
					newS_mins = myDataReader.GetInt32(5);
					newE_hrs= myDataReader.GetInt32(6);
					newE_mins = myDataReader.GetInt32(7);

					si = new SurfaceIntervalItem(newRow,newColumn,newStart_pg,newEnd_pg,newS_mins,newS_hrs,newE_mins,newE_hrs);
					SurfaceIntervalData.Add(si);

					string newValue;
					// Shows the start time as h:mm, padding single-digit minutes. For example, 1
					// hour 5 minutes becomes "1:05" and 2 hours 30 minutes becomes "2:30". The end
					// times are kept only in the stored item.
					if (newS_mins < 10)
						newValue = newS_hrs + ":0" + newS_mins;
					else
						newValue = newS_hrs + ":" + newS_mins;
					SourceGrid.Cell myCell = new SourceGrid.Cell(newValue);
					myCell.BackColor = Color.White;
					myCell.ForeColor = Color.Black;
					myCell.BottomBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridSI[newRow,newColumn] = myCell;
				}
				sgridSI.AutoSizeAll();
				myDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "loadSI");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		/// <summary>
		/// Builds the repetitive-dive grid with the same three passes, from the RD tables.
		/// </summary>
		private void loadRD()
		{
			string	SQLStr;
			int newRow;
			int newColumn;
			int newTime;

			OleDbConnection myConnection = new OleDbConnection(Connection.tableConnection);
			try
			{
				myConnection.Open();

				//Get columns
				SQLStr = "SELECT * FROM RDColumn_tab WHERE tableId=?";
				OleDbCommand myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				OleDbDataReader myDataReader = myCommand.ExecuteReader();

				int maxCol=1;
				while (myDataReader.Read())
				{
					sgridRD.Redim(1,maxCol+1);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.TopBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridRD[0,myDataReader.GetInt32(1)] = myCell;
					maxCol++;
				}
				myDataReader.Close();

				//Get rows
				SQLStr = "SELECT * FROM RDRow_tab WHERE tableId=?";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				int maxRow=1;
				while (myDataReader.Read())
				{
					sgridRD.Redim(maxRow+1,maxCol);
					// The row header here is built from an integer field (field 2), not from text
					// as in the other grids.
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetInt32(2));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.LeftBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					myCell.TopBorder.Width = 0;
					sgridRD[myDataReader.GetInt32(1),0] = myCell;
					maxRow++;
				}
				myDataReader.Close();
				SourceGrid.Cell myBlankCell = new SourceGrid.Cell("");
				myBlankCell.BackColor = Color.LemonChiffon;
				myBlankCell.TopBorder.Color = Color.Black;
				myBlankCell.BottomBorder.Color = Color.Black;
				myBlankCell.LeftBorder.Color = Color.Black;
				myBlankCell.RightBorder.Color = Color.Black;
				sgridRD[0,0] = myBlankCell;
				sgridRD.FixedCols = 1;
				sgridRD.FixedRows = 1;

				//Get values
				SQLStr = "SELECT row, column, time FROM RD_tab WHERE tableId=? ORDER BY row, column";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myDataReader = myCommand.ExecuteReader();

				ArrayList RDItems = new ArrayList();
				while (myDataReader.Read())
				{
					newRow = myDataReader.GetInt32(0);
					newColumn = myDataReader.GetInt32(1);
					newTime = myDataReader.GetInt32(2);

					// Each cell holds an integer time with no colour coding.
					SourceGrid.Cell myCell = new SourceGrid.Cell(newTime);
					myCell.BackColor = Color.White;
					myCell.ForeColor = Color.Black;
					myCell.BottomBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridRD[newRow,newColumn] = myCell;
				}
				sgridRD.AutoSizeAll();
				myDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "loadRD");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		/// <summary>
		/// Lists the decompression depths in ascending order rather than building a grid.
		/// </summary>
		private void loadDeco()
		{
			string	SQLStr;

			OleDbConnection myConnection = new OleDbConnection(Connection.tableConnection);
			try
			{
				myConnection.Open();

				SQLStr = "SELECT * FROM decoDepth_tab WHERE tableId=? ORDER BY depth";
				OleDbCommand myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				OleDbDataReader myDataReader = myCommand.ExecuteReader();

				while (myDataReader.Read())
				{
					comboDepth.Items.Add(myDataReader.GetInt32(1));
				}
				myDataReader.Close();
				myConnection.Close();
				if (comboDepth.Items.Count > 0)
					comboDepth.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "loadDeco");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		#endregion
		private void formDiveTableLookup_Load(object sender, System.EventArgs e)
		{
			// The caption set in the designer is replaced with one that names the chosen table.
			this.Text = "Dive Tables - " + aTable.Name;
			sgridNoDeco.FixedRows=1;
			sgridNoDeco.FixedCols=1;
			try
			{
				// Tab pages are added in a fixed order, so their indices follow the order of these
				// checks.
				if (usesTable("no deco"))
					tabControl.Controls.Add(tabNoDeco);
				if (usesTable("surface interval"))
					tabControl.Controls.Add(tabSI);
				if (usesTable("repetitive"))
					tabControl.Controls.Add(tabRepetitive);
				if (usesTable("deco"))
					tabControl.Controls.Add(tabDeco);
				// All four loaders run whichever tabs were added. Each catches and logs its own
				// errors, so one failed grid does not stop the others.
				loadNoDeco();
				loadSI();
				loadRD();
				loadDeco();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "formDiveTableLookup_Load");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
		}

		private void gridNoDeco_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		
		}

		#region formDiveTableLookup GUI events
		private void formDiveTableLookup_Resize(object sender, System.EventArgs e)
		{
			// The tab control keeps a 24-pixel width margin and an 83-pixel height margin to the
			// form's outer size, which leaves room for the OK button below.
			tabControl.Width = this.Size.Width-(24);
			tabControl.Height = this.Size.Height-(83);
			tabControl.Refresh();

			// Anchors the button to the bottom-right corner. At a form height of 407 its top is
			// 344, and at a width of 608 its left is 512, so it stays 63 pixels above the bottom
			// edge and 96 pixels in from the right edge.
			cmdOK.Top = this.Height-407+344;
			cmdOK.Left = this.Width-608+512;

			sgridNoDeco.Width = tabControl.Width - 24;
			sgridNoDeco.Height = tabControl.Height - 40;
			sgridNoDeco.Refresh();

			sgridSI.Width = tabControl.Width - 24;
			sgridSI.Height = tabControl.Height - 40;
			sgridSI.Refresh();

			sgridRD.Width = tabControl.Width - 24;
			sgridRD.Height = tabControl.Height - 40;
			sgridRD.Refresh();

			// The decompression grid starts 24 pixels lower than the others, below the depth combo
			// box, so it is 24 pixels shorter.
			sgridDeco.Width = tabControl.Width - 24;
			sgridDeco.Height = tabControl.Height - 64;
			sgridDeco.Refresh();
		}
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult only closes the form when it is shown modally. Calling
			// Close also closes it when it is shown modeless.
			this.Close();
		}
		/// <summary>
		/// Rebuilds the decompression grid for the depth now chosen. The combo text is converted to
		/// Int32 and passed as the depth parameter to each of the three queries.
		/// </summary>
		private void comboDepth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string strDepth = comboDepth.Text;
			string	SQLStr;

			OleDbConnection myConnection = new OleDbConnection(Connection.tableConnection);
			try
			{
				myConnection.Open();

				//Get columns
				SQLStr = "SELECT * FROM DecoColumn_tab WHERE tableId=? AND depth=?";
				OleDbCommand myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myCommand.Parameters.AddWithValue("@depth", Convert.ToInt32(strDepth));
				OleDbDataReader myDataReader = myCommand.ExecuteReader();

				int maxCol=1;
				string newPressureGroup="";
				while (myDataReader.Read())
				{
					// The first header record sizes the grid to one row. This drops the rows built
					// for an earlier depth before the new ones are added.
					sgridDeco.Redim(1,maxCol+1);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(3));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.TopBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					// In the decompression tables, field 2 is the header position and field 3 the
					// caption, one field later than in the other tables because of the depth
					// field.
					sgridDeco[0,myDataReader.GetInt32(2)] = myCell;
					maxCol++;
					newPressureGroup = myDataReader.GetString(3);
				}
				myDataReader.Close();

				//Get rows
				SQLStr = "SELECT * FROM decoRow_tab WHERE tableId=? AND depth=?";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myCommand.Parameters.AddWithValue("@depth", Convert.ToInt32(strDepth));
				myDataReader = myCommand.ExecuteReader();

				int maxRow=1;
				while (myDataReader.Read())
				{
					sgridDeco.Redim(maxRow+1,maxCol);
					SourceGrid.Cell myCell = new SourceGrid.Cell(myDataReader.GetString(3));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.LeftBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					myCell.TopBorder.Width = 0;
					// Each row record fills two cells: its caption goes in column 0 and its field
					// 4 text goes in the last column (maxCol-1). For example, with three column
					// records maxCol is 4, so the text lands in column 3.
					sgridDeco[myDataReader.GetInt32(2),0] = myCell;

					myCell = new SourceGrid.Cell(myDataReader.GetString(4));
					myCell.BackColor = Color.LemonChiffon;
					myCell.BottomBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridDeco[myDataReader.GetInt32(2),maxCol-1] = myCell;

					maxRow++;
				}
				myDataReader.Close();

				SourceGrid.Cell myBlankCell = new SourceGrid.Cell("");
				myBlankCell.BackColor = Color.LemonChiffon;
				myBlankCell.TopBorder.Color = Color.Black;
				myBlankCell.BottomBorder.Color = Color.Black;
				myBlankCell.LeftBorder.Color = Color.Black;
				myBlankCell.RightBorder.Color = Color.Black;
				sgridDeco[0,0] = myBlankCell;
				sgridDeco.FixedCols = 1;
				sgridDeco.FixedRows = 1;

				//Get values
				SQLStr = "SELECT row, column, time, stop, stopTime FROM deco_tab WHERE  tableId=? AND depth=? ORDER BY row, column";
				myCommand = new OleDbCommand(SQLStr,myConnection);
				myCommand.Parameters.AddWithValue("@tableId", aTable.ID);
				myCommand.Parameters.AddWithValue("@depth", Convert.ToInt32(strDepth));
				myDataReader = myCommand.ExecuteReader();

				int newRow=0;
				int newColumn=0;
				int newTime;
				int newStop;
				int newStopTime;
				while (myDataReader.Read())
				{
					newRow = myDataReader.GetInt32(0);
					newColumn = myDataReader.GetInt32(1);
					newTime = myDataReader.GetInt32(2);
					newStop = myDataReader.GetInt32(3);
					newStopTime = myDataReader.GetInt32(4);

					// Only the stop time is shown in the body cells.
					SourceGrid.Cell myCell = new SourceGrid.Cell(newStopTime);
					myCell.BackColor = Color.White;
					myCell.ForeColor = Color.Black;
					myCell.BottomBorder.Color = Color.Black;
					myCell.RightBorder.Color = Color.Black;
					sgridDeco[newRow,newColumn] = myCell;
				}
				sgridDeco.AutoSizeAll();
				myDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message,"frmDiveTableLookup", "comboDepth_SelectedIndexChanged");
				Console.WriteLine("Error: {0}", ex.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		#endregion

		private void tabControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ctrl+T moves to the next tab and wraps around. For example, with three tabs, index 2
			// goes back to 0.
			if (e.Control && (e.KeyCode.ToString()=="T"))
			{
				tabControl.SelectedIndex = (tabControl.SelectedIndex+1) % tabControl.TabCount;
			}
		}
	}
}
