/*
 * Shows the disclaimer that must be accepted before the logbook is used. formMain shows it modally
 * on a start where the registry does not yet record the disclaimer as accepted, and writes that
 * record itself once the dialog closes, whatever the dialog returned. The form holds no state and
 * touches no data: it shows the text and closes with OK when the agree button is pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant
{
	/// <summary>
	/// Summary description for formDisclaimer.
	/// </summary>
	public class formDisclaimer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxDisclaimer;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formDisclaimer()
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
				if(components != null)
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
			this.textBoxDisclaimer = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxDisclaimer
			// 
			this.textBoxDisclaimer.Location = new System.Drawing.Point(8, 8);
			this.textBoxDisclaimer.Multiline = true;
			this.textBoxDisclaimer.Name = "textBoxDisclaimer";
			this.textBoxDisclaimer.ReadOnly = true;
			this.textBoxDisclaimer.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDisclaimer.Size = new System.Drawing.Size(336, 192);
			this.textBoxDisclaimer.TabIndex = 1;
			this.textBoxDisclaimer.TabStop = false;
			this.textBoxDisclaimer.Text = "This program is a dive logbook and planning aid only. The dive tables, no-decompr" +
				"ession limits, surface intervals, gas and air consumption figures it shows are wo" +
				"rked out from the data you enter and may be wrong. They are no substitute for pro" +
				"per training, a dive computer, a buddy check or your own judgement.\r\n\r\nAlways di" +
				"ve within the limits of your training and experience and check every figure befor" +
				"e you rely on it. You use this program entirely at your own risk: its authors acc" +
				"ept no liability for any injury, loss or damage arising from its use.\r\n\r\nPress I" +
				" Agree to accept these terms.";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(136, 208);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "I &Agree";
			// 
			// formDisclaimer
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 240);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxDisclaimer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDisclaimer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Disclaimer";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
