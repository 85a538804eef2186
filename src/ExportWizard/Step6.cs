/*
 * Final wizard page, marked as finished, that reports the export result. Each time it is shown it
 * asks Step5 whether its validation succeeded. It then sets both the page text and the step
 * description to a success or a failure message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using TSWizards;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.ExportWizard
{
	public class Step6 : BaseExteriorStep
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Loads the sidebar picture from a resource embedded alongside the Step1 type, looked up
		/// by that type's namespace.
		/// </summary>
		public Step6()
		{
			InitializeComponent();
			
			// SetUp Side Bar Image
			base.SideBarImage = new Bitmap(typeof(Step1), "customSideBarImage.jpg");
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
			this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Description.Name = "Description";
			this.Description.Text = "Your export is complete!";
			// 
			// Step6
			// 
			this.IsFinished = true;
			this.Name = "Step6";
			this.NextStep = "FINISHED";
			this.StepDescription = "Your export is complete!";
			this.StepTitle = "Done!";
			this.ShowStep += new TSWizards.ShowStepEventHandler(this.Step6_ShowStep);

		}
		#endregion

		protected override void OnFinish()
		{
			base.OnFinish ();
		}

		/// <summary>
		/// Both texts are rewritten here because the designer sets only the success message.
		/// </summary>
		private void Step6_ShowStep(object sender, TSWizards.ShowStepEventArgs e)
		{
			Step5 s5 = Wizard.GetStep("Step5") as Step5;
			
			if (s5.IsSuccessful())
			{
				Description.Text = "Your export is complete!";
				StepDescription = "Your export is complete!";				 		
			}
			else
			{
				Description.Text = "Your export failed!";
				StepDescription = "Your export failed!";				 		
			}
		}
	}
}
