/*
 * The Universal Dive Computer Format Wizard window. It has no embedded resources; when TSWizards raises LoadSteps it
 * registers the shared import pages under the names their NextStep and PreviousStep settings refer
 * to, starting at Step1, with its texts and one UDCFProcessor. The dives keep the unit the reader
 * took from the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer.UDCFWizard
{
	public class UDCFWizard : TSWizards.BaseWizard
	{

		public UDCFWizard()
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
			this.Name = "UDCFWizard";
			this.ShowInTaskbar = false;
			this.Text = "Universal Dive Computer Format Wizard";

			this.LoadSteps += new EventHandler(this.UDCFWizard_LoadSteps);

		}
		#endregion

		private void UDCFWizard_LoadSteps(object sender, EventArgs e)
		{
			UDCFProcessor reader = new UDCFProcessor();
			AddStep("Step1", new WelcomeStep("Welcome to the Universal Dive Computer Format Wizard!",
				"This wizard will take you through the process of importing dives from a " +
				"Universal Dive Computer Format file. "));
			AddStep("Step2", new FileStep("Select the file you want to import",
				"Select the file you want to import. The wizard will only import UDCF files. ",
				"UDCF (*.udcf;*.xml)|*.udcf;*.xml|All files (*.*)|*.*", reader, false));
			AddStep("Step3", new DiveListStep(reader, false));
			AddStep("Step4", new ImportStep(null));
			AddStep("Step5", new FinishStep());
		}
	}
}
