/*
 * Stand-in for the TSWizards step classes (outside library, see BaseWizard.cs), written from the
 * program's callers. BaseStep is one page of a wizard: its navigation settings (NextStep,
 * PreviousStep, IsFinished or NextStep "FINISHED"), the header texts, and the ValidateStep, ResetStep
 * and ShowStep events the wizard raises. Description is a label already on the page; it stays hidden
 * on interior pages, whose title and description the wizard header shows, and is the visible title
 * of an exterior page. BaseExteriorStep is a first or last page shown beside the side bar, which can
 * carry its own side-bar image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TSWizards
{
	public class BaseStep : UserControl
	{
		protected Label Description;

		public event CancelEventHandler ValidateStep;
		public event EventHandler ResetStep;
		public event ShowStepEventHandler ShowStep;

		public string NextStep { get; set; }
		public string PreviousStep { get; set; }
		public string StepTitle { get; set; }
		public string StepDescription { get; set; }
		public bool IsFinished { get; set; }

		/// <summary>The wizard the step was added to.</summary>
		public BaseWizard Wizard { get; internal set; }

		public BaseStep()
		{
			// The page area of a 490 x 357 wizard (panel padding 8), so that anchored controls keep
			// their designed places.
			Size = new Size(474, 235);
			Description = new Label();
			Description.Visible = false;
			Controls.Add(Description);
		}

		/// <summary>Called when Finish is pressed on this step; closes the wizard with OK.</summary>
		protected virtual void OnFinish()
		{
			Wizard.CloseWith(DialogResult.OK);
		}

		internal void RaiseFinish()
		{
			OnFinish();
		}

		internal void RaiseValidateStep(CancelEventArgs e)
		{
			if (ValidateStep != null) ValidateStep(this, e);
		}

		internal void RaiseResetStep()
		{
			if (ResetStep != null) ResetStep(this, EventArgs.Empty);
		}

		internal void RaiseShowStep()
		{
			if (ShowStep != null) ShowStep(this, new ShowStepEventArgs());
		}
	}

	public class BaseExteriorStep : BaseStep
	{
		/// <summary>This page's side-bar picture; when null the wizard's SideBarImage is shown.</summary>
		public Image SideBarImage { get; set; }

		public BaseExteriorStep()
		{
			Size = new Size(334, 301);
			Description.Visible = true;
			Description.Location = new Point(16, 16);
			Description.Size = new Size(312, 48);
		}
	}
}
