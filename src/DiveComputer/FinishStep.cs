/*
 * Finish page of an import wizard: when shown it asks the import page (Step4) whether the import
 * succeeded and how many dives it saved, and says so in the page text and the step description.
 * It has no PreviousStep, so the import cannot be run a second time from here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TSWizards;

namespace Selmerix.DiveAssistant.DiveComputer
{
	public class FinishStep : TSWizards.BaseExteriorStep
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FinishStep()
		{
			// Required for designer support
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Description
			// 
			this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), ((System.Drawing.GraphicsUnit)(System.Drawing.GraphicsUnit.Point)), ((System.Byte)(0)));
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(312, 48);
			this.Description.Text = "Your import is complete!";
			// 
			// Step5
			// 
			this.IsFinished = true;
			this.Name = "Step5";
			this.NextStep = "FINISHED";
			this.StepDescription = "Your import is complete!";
			this.StepTitle = "Done!";
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step5_ShowStep);

		}
		#endregion

		private void Step5_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			ImportStep step4 = base.Wizard.GetStep("Step4") as ImportStep;

			if (step4.IsSuccessful())
			{
				Description.Text = "Your import is complete! " + step4.ImportedCount + " dive(s) imported.";
				StepDescription = "Your import is complete!";
			}
			else
			{
				Description.Text = "Your import failed!";
				StepDescription = "Your import failed!";
			}
		}
	}
}
