/*
 * The ReefNet Sensus Pro Manager Wizard window. It has no embedded resources; when TSWizards raises
 * LoadSteps it registers the shared import pages under the names their NextStep and PreviousStep
 * settings refer to, starting at Step1, with its texts and one SensusProProcessor. The download file
 * has no fixed extension; its dives are stored with the imperial unit (the reader keeps the
 * device's feet and degrees Fahrenheit).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer.ReefNetSensusProManagerWizard
{
	public class SensusProWizard : TSWizards.BaseWizard
	{

		public SensusProWizard()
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
			this.Name = "SensusProWizard";
			this.ShowInTaskbar = false;
			this.Text = "ReefNet Sensus Pro Manager Wizard";

			this.LoadSteps += new EventHandler(this.SensusProWizard_LoadSteps);

		}
		#endregion

		private void SensusProWizard_LoadSteps(object sender, EventArgs e)
		{
			SensusProProcessor reader = new SensusProProcessor();
			AddStep("Step1", new WelcomeStep("Welcome to the ReefNet Sensus Pro Manager Wizard!",
				"This wizard will take you through the process of importing data from the ReefNet Sensus Pro Manager " +
				"dive log application. "));
			AddStep("Step2", new FileStep("Select the file you want to import",
				"Select the Sensus Pro data file you want to import.",
				"All files (*.*)|*.*", reader, false));
			AddStep("Step3", new DiveListStep(reader, true));
			AddStep("Step4", new ImportStep("imperial"));
			AddStep("Step5", new FinishStep());
		}
	}
}
