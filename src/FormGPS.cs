/*
 * The GPS receiver window. The user names the port the receiver is on (a serial port such as COM1
 * or /dev/ttyUSB0, or any device that delivers the receiver's text, such as a pseudo-terminal) and
 * its speed, and Start reads NMEA 0183 sentences from it on a background thread until Stop or
 * closing. Each valid $GPRMC sentence with an active fix becomes the last fix, shown in the window
 * and offered to the dive log entry through GPSLatitude, GPSLongitude and GPSTime. Before the
 * first fix these give empty positions and the current time. Positions are kept as the sentence
 * gives them, degrees and minutes followed by the hemisphere, e.g. "4807.038 N".
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	public class FormGPS : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelPort;
		private System.Windows.Forms.ComboBox comboBoxPort;
		private System.Windows.Forms.Label labelBaud;
		private System.Windows.Forms.ComboBox comboBoxBaud;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelLatitude;
		private System.Windows.Forms.Label labelLongitude;
		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The last fix; written by the reading thread and read by the properties under fixLock.
		/// </summary>
		private string mLatitude = "";
		private string mLongitude = "";
		private DateTime mTime = DateTime.MinValue;
		private object fixLock = new object();

		private SerialPort port = null;
		private Stream stream = null;
		private Thread readThread = null;
		private volatile bool reading = false;

		public FormGPS()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelPort = new System.Windows.Forms.Label();
			this.comboBoxPort = new System.Windows.Forms.ComboBox();
			this.labelBaud = new System.Windows.Forms.Label();
			this.comboBoxBaud = new System.Windows.Forms.ComboBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelLatitude = new System.Windows.Forms.Label();
			this.labelLongitude = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelPort
			// 
			this.labelPort.AutoSize = true;
			this.labelPort.Location = new System.Drawing.Point(8, 11);
			this.labelPort.Name = "labelPort";
			this.labelPort.Size = new System.Drawing.Size(26, 16);
			this.labelPort.TabIndex = 10;
			this.labelPort.Text = "Port";
			// 
			// comboBoxPort
			// 
			this.comboBoxPort.Location = new System.Drawing.Point(56, 8);
			this.comboBoxPort.Name = "comboBoxPort";
			this.comboBoxPort.Size = new System.Drawing.Size(136, 21);
			this.comboBoxPort.TabIndex = 0;
			// 
			// labelBaud
			// 
			this.labelBaud.AutoSize = true;
			this.labelBaud.Location = new System.Drawing.Point(8, 43);
			this.labelBaud.Name = "labelBaud";
			this.labelBaud.Size = new System.Drawing.Size(31, 16);
			this.labelBaud.TabIndex = 11;
			this.labelBaud.Text = "Baud";
			// 
			// comboBoxBaud
			// 
			this.comboBoxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBaud.Items.AddRange(new object[] {
																											"4800",
																											"9600",
																											"19200",
																											"38400"});
			this.comboBoxBaud.Location = new System.Drawing.Point(56, 40);
			this.comboBoxBaud.Name = "comboBoxBaud";
			this.comboBoxBaud.Size = new System.Drawing.Size(136, 21);
			this.comboBoxBaud.TabIndex = 1;
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(208, 8);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.TabIndex = 2;
			this.buttonStart.Text = "&Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Enabled = false;
			this.buttonStop.Location = new System.Drawing.Point(208, 40);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.TabIndex = 3;
			this.buttonStop.Text = "S&top";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.labelLatitude);
			this.groupBox1.Controls.Add(this.labelLongitude);
			this.groupBox1.Controls.Add(this.labelTime);
			this.groupBox1.Location = new System.Drawing.Point(8, 72);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 96);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Last Fix";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Latitude";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Longitude";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "Time";
			// 
			// labelLatitude
			// 
			this.labelLatitude.Location = new System.Drawing.Point(80, 20);
			this.labelLatitude.Name = "labelLatitude";
			this.labelLatitude.Size = new System.Drawing.Size(192, 16);
			this.labelLatitude.TabIndex = 3;
			// 
			// labelLongitude
			// 
			this.labelLongitude.Location = new System.Drawing.Point(80, 44);
			this.labelLongitude.Name = "labelLongitude";
			this.labelLongitude.Size = new System.Drawing.Size(192, 16);
			this.labelLongitude.TabIndex = 4;
			// 
			// labelTime
			// 
			this.labelTime.Location = new System.Drawing.Point(80, 68);
			this.labelTime.Name = "labelTime";
			this.labelTime.Size = new System.Drawing.Size(192, 16);
			this.labelTime.TabIndex = 5;
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(8, 180);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(192, 32);
			this.labelStatus.TabIndex = 13;
			this.labelStatus.Text = "Stopped";
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(208, 184);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// FormGPS
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 216);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.comboBoxPort);
			this.Controls.Add(this.labelBaud);
			this.Controls.Add(this.comboBoxBaud);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGPS";
			this.ShowInTaskbar = false;
			this.Text = "GPS";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormGPS_Closing);
			this.Load += new System.EventHandler(this.FormGPS_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Latitude of the last fix, e.g. "4807.038 N"; empty before the first fix.
		/// </summary>
		public string GPSLatitude
		{
			get { lock (fixLock) { return mLatitude; } }
		}

		/// <summary>
		/// Longitude of the last fix, e.g. "01131.000 E"; empty before the first fix.
		/// </summary>
		public string GPSLongitude
		{
			get { lock (fixLock) { return mLongitude; } }
		}

		/// <summary>
		/// Local time of the last fix; the current time before the first fix.
		/// </summary>
		public DateTime GPSTime
		{
			get { lock (fixLock) { return mTime == DateTime.MinValue ? DateTime.Now : mTime; } }
		}

		private void FormGPS_Load(object sender, System.EventArgs e)
		{
			try
			{
				comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "FormGPS", "FormGPS_Load");
			}
			if (comboBoxPort.Items.Count > 0)
				comboBoxPort.SelectedIndex = 0;
			comboBoxBaud.SelectedIndex = 0;
		}

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			string portName = comboBoxPort.Text.Trim();
			if (portName == "")
				return;
			try
			{
				try
				{
					port = new SerialPort(portName, int.Parse(comboBoxBaud.Text));
					port.ReadTimeout = 500;
					port.Open();
					stream = port.BaseStream;
				}
				catch (IOException)
				{
					// A device that is no serial line, such as a pseudo-terminal, refuses the
					// line settings; it is read as a plain stream instead.
					port = null;
					stream = new FileStream(portName, FileMode.Open, FileAccess.Read);
				}
				reading = true;
				readThread = new Thread(new ThreadStart(ReadSentences));
				readThread.IsBackground = true;
				readThread.Start();
				buttonStart.Enabled = false;
				buttonStop.Enabled = true;
				labelStatus.Text = "Reading " + portName + ", waiting for a fix";
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "FormGPS", "buttonStart_Click");
				labelStatus.Text = "Cannot open " + portName + ": " + ex.Message;
			}
		}

		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			StopReading();
		}

		private void StopReading()
		{
			reading = false;
			try
			{
				if (port != null)
					port.Close();
				else if (stream != null)
					stream.Close();
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "FormGPS", "StopReading");
			}
			port = null;
			stream = null;
			buttonStart.Enabled = true;
			buttonStop.Enabled = false;
			labelStatus.Text = "Stopped";
		}

		/// <summary>
		/// Runs on the reading thread: splits the bytes into lines and hands each to ParseSentence,
		/// until Stop, the end of the stream or a read error.
		/// </summary>
		private void ReadSentences()
		{
			Stream input = stream;
			byte[] buffer = new byte[256];
			StringBuilder line = new StringBuilder();
			try
			{
				while (reading)
				{
					int count;
					try
					{
						count = input.Read(buffer, 0, buffer.Length);
					}
					catch (TimeoutException)
					{
						continue;
					}
					if (count == 0 || !reading)
						break;
					for (int i = 0; i < count; i++)
					{
						if (buffer[i] == '\n' || buffer[i] == '\r')
						{
							ParseSentence(line.ToString());
							line.Length = 0;
						}
						else
							line.Append((char)buffer[i]);
					}
				}
			}
			catch (Exception ex)
			{
				if (reading)
					Log.LogEntry(ex.Message, "FormGPS", "ReadSentences");
			}
			if (reading)
				BeginInvoke(new MethodInvoker(StopReading));
		}

		/// <summary>
		/// Takes a $GPRMC sentence (any talker's RMC) whose checksum, where given, matches and whose
		/// status is A (valid): hhmmss time, status, latitude, N/S, longitude, E/W, speed, course,
		/// ddmmyy date. Everything else is ignored.
		/// </summary>
		private void ParseSentence(string sentence)
		{
			try
			{
				if (sentence.Length < 7 || sentence[0] != '$' || sentence.Substring(3, 4) != "RMC,")
					return;
				int star = sentence.IndexOf('*');
				if (star >= 0)
				{
					int sum = 0;
					for (int i = 1; i < star; i++)
						sum ^= sentence[i];
					if (string.Compare(sentence.Substring(star + 1).Trim(), sum.ToString("X2"), true) != 0)
						return;
					sentence = sentence.Substring(0, star);
				}
				string[] fields = sentence.Split(',');
				if (fields.Length < 10 || fields[2] != "A")
					return;
				DateTime time = DateTime.ParseExact(fields[9] + fields[1].Substring(0, 6), "ddMMyyHHmmss",
					CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
				lock (fixLock)
				{
					mLatitude = fields[3] + " " + fields[4];
					mLongitude = fields[5] + " " + fields[6];
					mTime = time;
				}
				BeginInvoke(new MethodInvoker(ShowFix));
			}
			catch (Exception ex)
			{
				Log.LogEntry("Sentence:" + sentence + " Exception:" + ex.Message, "FormGPS", "ParseSentence");
			}
		}

		private void ShowFix()
		{
			labelLatitude.Text = GPSLatitude;
			labelLongitude.Text = GPSLongitude;
			labelTime.Text = GPSTime.ToString();
			labelStatus.Text = "Fix received";
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FormGPS_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (reading)
				StopReading();
		}
	}
}
