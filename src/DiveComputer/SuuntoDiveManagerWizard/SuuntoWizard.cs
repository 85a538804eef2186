/*
 * The Suunto Dive Manager 2.x Wizard window. It has no embedded resources; when TSWizards raises LoadSteps it
 * registers the shared import pages under the names their NextStep and PreviousStep settings refer
 * to, starting at Step1: welcome, database file, dives to import, import, finish, with its texts
 * and one SuuntoProcessor. The dives get the metric unit (the Dive Manager log keeps metres and
 * seconds).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer.SuuntoDiveManagerWizard
{
	public class SuuntoWizard : TSWizards.BaseWizard
	{

		public SuuntoWizard()
		{
			// Required for designer support
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		void InitializeComponent() 
		{
			this.wizardTop.Name = "wizardTop";
			this.wizardTop.Size = new System.Drawing.Size(490, 64);
			this.cancel.Location = new System.Drawing.Point(30, 8);
			this.cancel.Name = "cancel";
			this.back.Location = new System.Drawing.Point(300, 8);
			this.back.Name = "back";
			this.next.Location = new System.Drawing.Point(396, 8);
			this.next.Name = "next";
			this.panelStep.BackColor = System.Drawing.SystemColors.Control;
			this.panelStep.DockPadding.All = 8;
			this.panelStep.Location = new System.Drawing.Point(0, 66);
			this.panelStep.Name = "panelStep";
			this.panelStep.Size = new System.Drawing.Size(490, 251);
			this.AllowClose = TSWizards.AllowClose.False;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(490, 357);
			this.FirstStepName = "Step1";
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SuuntoWizard";
			this.ShowInTaskbar = false;
			this.Text = "Suunto Dive Manager 2.x Wizard";

			this.LoadSteps += new EventHandler(this.SuuntoWizard_LoadSteps);

		}
		#endregion

		private void SuuntoWizard_LoadSteps(object sender, EventArgs e)
		{
			SuuntoProcessor reader = new SuuntoProcessor();
			AddStep("Step1", new WelcomeStep("Welcome to the Suunto Dive Manager 2.x Wizard!",
				"This wizard will take you through the process of importing data from the Suunto Dive Manager 2.x " +
				"dive log application. "));
			AddStep("Step2", new FileStep("Select the Dive Manager database you want to import",
				"Select the Dive Manager 2.x database you want to import. The wizard will only import mdb files. ",
				"MDB (*.mdb)|*.mdb|All files (*.*)|*.*", reader, false));
			AddStep("Step3", new DiveListStep(reader, true));
			AddStep("Step4", new ImportStep("metric"));
			AddStep("Step5", new FinishStep());
		}
	}
}
