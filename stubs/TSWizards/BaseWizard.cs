/*
 * Stand-in for the TSWizards wizard framework (an outside library no registry serves), written from
 * the program's callers in src/ExportWizard and src/DiveComputer/MaresIRISWizard. BaseWizard is the
 * wizard window: a header (wizardTop) showing the current interior step's title, description and the
 * wizard's Logo, a side bar showing the side-bar image on exterior steps, the step panel (panelStep)
 * and a bottom bar with Cancel, Back and Next/Finish. The steps are registered by the LoadSteps
 * handler when the window is first shown; every step is reset once, then the FirstStepName step is
 * shown. Next validates the current step and moves to its NextStep or finishes; Back moves to its
 * PreviousStep without validating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TSWizards
{
	/// <summary>Whether the title-bar close box may close the wizard (Cancel and Finish always do).</summary>
	public enum AllowClose { True, False }

	/// <summary>Passed to ShowStep handlers each time a step is shown.</summary>
	public class ShowStepEventArgs : EventArgs { }

	public delegate void ShowStepEventHandler(object sender, ShowStepEventArgs e);

	public class BaseWizard : Form
	{
		protected Panel wizardTop;
		protected Panel panelStep;
		protected Button cancel;
		protected Button back;
		protected Button next;

		private Label headerTitle = new Label();
		private Label headerText = new Label();
		private PictureBox headerLogo = new PictureBox();
		private Label headerLine = new Label();
		private Panel sideBar = new Panel();
		private PictureBox sideBarLogoBox = new PictureBox();
		private Dictionary<string, BaseStep> steps = new Dictionary<string, BaseStep>();
		private string firstAdded;
		private BaseStep current;
		private bool closeFromButton;

		public event EventHandler LoadSteps;

		public AllowClose AllowClose { get; set; }
		public string FirstStepName { get; set; }
		public Image Logo { get; set; }
		public Image SideBarImage { get; set; }
		public Image SideBarLogo { get; set; }

		public bool NextEnabled
		{
			get { return next.Enabled; }
			set { next.Enabled = value; }
		}

		public BaseWizard()
		{
			wizardTop = new Panel();
			panelStep = new Panel();
			cancel = new Button();
			back = new Button();
			next = new Button();
			Panel buttonBar = new Panel();
			Label barLine = new Label();

			wizardTop.BackColor = Color.White;
			wizardTop.Dock = DockStyle.Top;
			wizardTop.Height = 64;
			wizardTop.DockPadding.All = 8;
			headerText.Dock = DockStyle.Fill;
			headerText.Padding = new Padding(16, 2, 0, 0);
			headerTitle.Dock = DockStyle.Top;
			headerTitle.Height = 18;
			headerTitle.Font = new Font(Font, FontStyle.Bold);
			headerLogo.Dock = DockStyle.Right;
			headerLogo.Width = 56;
			headerLogo.SizeMode = PictureBoxSizeMode.CenterImage;
			wizardTop.Controls.AddRange(new Control[] { headerText, headerTitle, headerLogo });
			headerLine.BorderStyle = barLine.BorderStyle = BorderStyle.Fixed3D;
			headerLine.Dock = barLine.Dock = DockStyle.Top;
			headerLine.Height = barLine.Height = 2;

			sideBar.Dock = DockStyle.Left;
			sideBar.Width = 140;
			sideBar.BackgroundImageLayout = ImageLayout.Stretch;
			sideBar.Visible = false;
			sideBarLogoBox.Location = new Point(12, 12);
			sideBarLogoBox.SizeMode = PictureBoxSizeMode.AutoSize;
			sideBarLogoBox.BorderStyle = BorderStyle.FixedSingle;
			sideBarLogoBox.BackColor = Color.White;
			sideBar.Controls.Add(sideBarLogoBox);

			panelStep.Dock = DockStyle.Fill;

			cancel.Text = "Cancel";
			back.Text = "< &Back";
			next.Text = "&Next >";
			cancel.Location = new Point(30, 8);
			back.Location = new Point(300, 8);
			next.Location = new Point(396, 8);
			cancel.Click += new EventHandler(cancel_Click);
			back.Click += new EventHandler(back_Click);
			next.Click += new EventHandler(next_Click);
			buttonBar.Dock = DockStyle.Bottom;
			buttonBar.Height = 40;
			buttonBar.Controls.AddRange(new Control[] { cancel, back, next, barLine });

			// Docking runs from the last control added to the first: the bar, the side bar, the
			// header and its line, then the step panel fills what is left.
			Controls.AddRange(new Control[] { panelStep, headerLine, wizardTop, sideBar, buttonBar });
		}

		protected void AddStep(string name, BaseStep step)
		{
			step.Wizard = this;
			step.Dock = DockStyle.Fill;
			step.Visible = false;
			steps[name] = step;
			panelStep.Controls.Add(step);
			if (firstAdded == null) firstAdded = name;
		}

		public BaseStep GetStep(string name)
		{
			BaseStep step;
			steps.TryGetValue(name, out step);
			return step;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (LoadSteps != null) LoadSteps(this, EventArgs.Empty);
			foreach (BaseStep step in steps.Values) step.RaiseResetStep();
			ShowPage(GetStep(string.IsNullOrEmpty(FirstStepName) ? firstAdded : FirstStepName));
		}

		private static bool IsLast(BaseStep step)
		{
			return step.IsFinished || step.NextStep == "FINISHED";
		}

		private void ShowPage(BaseStep step)
		{
			if (current != null) current.Visible = false;
			current = step;
			bool exterior = step is BaseExteriorStep;
			wizardTop.Visible = headerLine.Visible = !exterior;
			sideBar.Visible = exterior;
			step.Visible = true;
			back.Enabled = !string.IsNullOrEmpty(step.PreviousStep);
			next.Text = IsLast(step) ? "&Finish" : "&Next >";
			NextEnabled = true;
			step.RaiseShowStep();

			// After ShowStep, because a handler may rewrite the step's description.
			headerTitle.Text = step.StepTitle;
			headerText.Text = step.StepDescription;
			headerLogo.Image = Logo;
			if (exterior)
			{
				Image own = ((BaseExteriorStep)step).SideBarImage;
				sideBar.BackgroundImage = own != null ? own : SideBarImage;
				sideBarLogoBox.Image = SideBarLogo;
				sideBarLogoBox.Visible = SideBarLogo != null;
			}
		}

		private void next_Click(object sender, EventArgs e)
		{
			CancelEventArgs ce = new CancelEventArgs();
			current.RaiseValidateStep(ce);
			if (ce.Cancel) return;
			if (IsLast(current)) current.RaiseFinish();
			else ShowPage(GetStep(current.NextStep));
		}

		private void back_Click(object sender, EventArgs e)
		{
			ShowPage(GetStep(current.PreviousStep));
		}

		private void cancel_Click(object sender, EventArgs e)
		{
			CloseWith(DialogResult.Cancel);
		}

		/// <summary>Closes the wizard on Cancel or Finish, whatever AllowClose says.</summary>
		internal void CloseWith(DialogResult result)
		{
			closeFromButton = true;
			DialogResult = result;
			if (!Modal) Close();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (AllowClose == AllowClose.False && !closeFromButton) e.Cancel = true;
			base.OnFormClosing(e);
		}
	}
}
