/*
 * Edits one logged dive held in aDive and prints it as a one-page logbook sheet. Numeric text
 * boxes are checked when the user leaves them (or, for end pressure and tank size, as they
 * change), and accepted values are copied into aDive field by field. Buddy, location, photo and
 * planner windows are opened from here, and the planner's results are copied back into the
 * controls. Before printing, PopulateDiveObject copies every control into aDive, because
 * printDocument1_PrintPage and its Print helpers read only aDive and aDiver, never the controls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Drawing.Printing;

namespace Selmerix.DiveAssistant
{
	public partial class frmDiveLogEntry : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fills labelABT with the bottom time in minutes, counting a blank hours or minutes box as
		/// zero, so hours "1" and minutes "25" give 85. If either box holds a non-number, the parse
		/// throws, the catch swallows it and labelABT keeps its previous text.
		/// </summary>
		private void CalcABT()
		{
			try
			{
				int hrs;
				if (textBottomHours.Text == "")
					hrs = 0;
				else
					hrs = int.Parse(textBottomHours.Text);
				int min;
				if (textBottomMinutes.Text == "")
					min = 0;
				else
					min = int.Parse(textBottomMinutes.Text);
				int abt = hrs * 60 + min;
				labelABT.Text = abt.ToString();

			}
			catch (Exception)
			{
			}

		}

		/// <summary>
		/// On leaving, a non-numeric hour entry is cleared and focus is put back on the box.
		/// aDive.TimeOutHours is then always updated, so a rejected entry is stored as an empty
		/// string.
		/// </summary>
		private void textTimeOutHours_Leave(object sender, System.EventArgs e)
		{
			if (textTimeOutHours.Text != "")
			{
				try
				{
					int h = int.Parse(textTimeOutHours.Text);
				}
				catch (Exception)
				{
					textTimeOutHours.Focus();
					textTimeOutHours.Text = "";
				}
			}
			aDive.TimeOutHours = textTimeOutHours.Text;
		}

		/// <summary>
		/// Normalises minutes to two digits and caps them at 59: "5" becomes "05", "75" becomes
		/// "59", and a non-number becomes "00" with focus returned. aDive.TimeOutMinutes is written
		/// only when the box is not blank; a blank box leaves the stored value until
		/// PopulateDiveObject runs.
		/// </summary>
		private void textTimeOutMinutes_Leave(object sender, System.EventArgs e)
		{
			if (textTimeOutMinutes.Text != "")
			{
				try
				{
					int m = int.Parse(textTimeOutMinutes.Text);
					if (m < 10)
						textTimeOutMinutes.Text = "0" + m.ToString();
					if (m > 59)
						textTimeOutMinutes.Text = "59";
				}
				catch (Exception)
				{
					textTimeOutMinutes.Focus();
					textTimeOutMinutes.Text = "00";

				}
				aDive.TimeOutMinutes = textTimeOutMinutes.Text;
			}	

		}

		/// <summary>
		/// Start pressure may be a decimal; a value double.Parse rejects is cleared, focus returns,
		/// and the empty text is stored in aDive.PressureStart.
		/// </summary>
		private void textAirStart_Leave(object sender, System.EventArgs e)
		{
			if (textAirStart.Text != "")
			{
				try
				{
					double sp = double.Parse(textAirStart.Text);
				}
				catch (Exception)
				{
					textAirStart.Focus();
					textAirStart.Text = "";
				}
			}
			aDive.PressureStart = textAirStart.Text;
		}

		/// <summary>
		/// Runs on every keystroke rather than on leave, and never writes to aDive; the end
		/// pressure reaches aDive.PressureEnd only through PopulateDiveObject. Clearing a bad entry
		/// raises TextChanged again, but the empty-text check makes that second call do nothing.
		/// </summary>
		private void textAirEnd_TextChanged(object sender, System.EventArgs e)
		{
			if (textAirEnd.Text != "")
			{
				try
				{
					double ep = double.Parse(textAirEnd.Text);
				}
				catch (Exception)
				{
					textAirEnd.Focus();
					textAirEnd.Text = "";
				}
			}
		
		}

		/// <summary>
		/// Same per-keystroke check as textAirEnd_TextChanged; the tank size reaches aDive.TankSize
		/// only through PopulateDiveObject.
		/// </summary>
		private void textAirTankSize_TextChanged(object sender, System.EventArgs e)
		{
			if (textAirTankSize.Text != "")
			{
				try
				{
					double tz = double.Parse(textAirTankSize.Text);
				}
				catch (Exception)
				{
					textAirTankSize.Focus();
					textAirTankSize.Text = "";
				}
			}
		
		}

		/// <summary>
		/// The three temperature handlers share one pattern: accept any value double.Parse reads,
		/// otherwise clear the box and return focus, then store the text (possibly empty) in the
		/// matching aDive field.
		/// </summary>
		private void textTemperatureAir_Leave(object sender, System.EventArgs e)
		{
			if (textTemperatureAir.Text != "")
			{
				try
				{
					double ta = double.Parse(textTemperatureAir.Text);
				}
				catch (Exception)
				{
					textTemperatureAir.Focus();
					textTemperatureAir.Text = "";
				}
			}
			aDive.TemperatureAir = textTemperatureAir.Text;
		}

		private void textTemperatureSurface_Leave(object sender, System.EventArgs e)
		{
			if (textTemperatureSurface.Text != "")
			{
				try
				{
					double ts = double.Parse(textTemperatureSurface.Text);
				}
				catch (Exception)
				{
					textTemperatureSurface.Focus();
					textTemperatureSurface.Text = "";
				}
			}
			aDive.TemperatureSurface = textTemperatureSurface.Text;
		}

		private void textTemperatureBottom_Leave(object sender, System.EventArgs e)
		{
			if (textTemperatureBottom.Text != "")
			{
				try
				{
					double tb = double.Parse(textTemperatureBottom.Text);
				}
				catch (Exception)
				{
					textTemperatureBottom.Focus();
					textTemperatureBottom.Text = "";
				}
			}
			aDive.TemperatureBottom = textTemperatureBottom.Text;
		}

		/// <summary>
		/// Weight follows the same rule as the temperatures: a non-numeric entry is stored in
		/// aDive.Weight as an empty string.
		/// </summary>
		private void textWeights_Leave(object sender, System.EventArgs e)
		{
			if (textWeights.Text != "")
			{
				try
				{
					double w = double.Parse(textWeights.Text);
				}
				catch (Exception)
				{
					textWeights.Focus();
					textWeights.Text = "";
				}
			}

			aDive.Weight = textWeights.Text;
		}

		/// <summary>
		/// Rebuilds the buddy list as "last, first" strings from formMain.buddies, so the combo
		/// holds text, not Buddy objects, and aDive.DiveBuddy later stores that text.
		/// </summary>
		public void LoadBuddyList()
		{
			comboBoxBuddy.Items.Clear();
			for (int i = 0;i < formMain.buddies.Count; i++)
			{
				Buddy b = formMain.buddies.getBuddy(i);
				comboBoxBuddy.Items.Add(b.lastName + ", " + b.firstName);
				b = null;
			}
		}

		/// <summary>
		/// Clearing the items also clears the selection, so the current text is saved first and
		/// written back afterwards; a reload from the locations window keeps what the user had
		/// chosen or typed. Unlike the buddy list, the items are Location objects.
		/// </summary>
		public void LoadLocations()
		{
			string selectedText = comboBoxLocation.Text;
			comboBoxLocation.Items.Clear();
			for (int i = 0; i < formMain.locations.Count; i++)
			{
				Location location = (Location) formMain.locations.getLocation(i);
				comboBoxLocation.Items.Add(location);
				location = null;
			}
			comboBoxLocation.Text = selectedText;
		}

		/// <summary>
		/// Lists the dive sites of the selected Location. When nothing is selected the method
		/// returns without clearing, so the previous site list stays in place.
		/// </summary>
		public void LoadDiveSites()
		{
			Location selectedLocation = (Location)comboBoxLocation.SelectedItem;
			if (selectedLocation != null)
			{
				comboBoxDiveSites.Items.Clear();
				for (int i = 0; i < selectedLocation.DiveSitesCount; i++)
				{
					DiveSite diveSite = (DiveSite) selectedLocation.getDiveSite(i);
					comboBoxDiveSites.Items.Add(diveSite);
					diveSite = null;
				}
			}
		}

		/// <summary>
		/// Keeps at most one buddies window among the MDI parent's children: an existing one is
		/// shown and focused, otherwise a new one is made a sibling of this form. The form must
		/// have an MdiParent, or the loop throws.
		/// </summary>
		private void buttonBuddies_Click(object sender, System.EventArgs e)
		{
			formBuddies theChild = null;
			foreach (Form childForm in this.MdiParent.MdiChildren)
			{
				if (childForm is formBuddies)
				{
					theChild = (formBuddies) childForm;
					break;
				}
			}
			if (theChild != null)
			{
				theChild.Show();
				theChild.Focus();
			}
			else
			{
				theChild = new formBuddies();
				theChild.MdiParent = this.MdiParent;
				theChild.Show();
				theChild.Focus();
			}
		}

		/// <summary>
		/// Same single-instance lookup as buttonBuddies_Click, for the locations window.
		/// </summary>
		private void buttonLocations_Click(object sender, System.EventArgs e)
		{

			formLocations theChild = null;
			foreach (Form childForm in this.MdiParent.MdiChildren)
			{
				if (childForm is formLocations)
				{
					theChild = (formLocations) childForm;
					break;
				}
			}
			if (theChild != null)
			{
				theChild.Show();
				theChild.Focus();
			}
			else
			{
				theChild = new formLocations();
				theChild.MdiParent = this.MdiParent;
				theChild.Show();
				theChild.Focus();
			}
		}

		/// <summary>
		/// The planner fills divePlan while shown modally; nothing is copied unless it closes with
		/// OK. Only the date goes straight into aDive; the other values go into the controls and
		/// reach aDive later through PopulateDiveObject or the leave handlers.
		/// </summary>
		private void buttonPlan_Click(object sender, System.EventArgs e)
		{
			DivePlan divePlan = new DivePlan();
			formPlan childForm = new formPlan(divePlan);
			DialogResult result;
			result = childForm.ShowDialog(this);
			childForm.Dispose();
			if (result == DialogResult.OK)
			{
				dateTimePicker1.Value = divePlan.DiveDate;
				aDive.DiveDate = divePlan.DiveDate;	
				textSIHours.Text = divePlan.SIHours.ToString();
				textSIMinutes.Text = divePlan.SIMinutes.ToString();
				textDepth.Text = divePlan.Depth.ToString();
				comboStartPG.Text = divePlan.StartPG.ToString();
				comboEndPG.Text = divePlan.EndPG.ToString();
				textTimeInHours.Text = divePlan.TimeInHours.ToString();
				textTimeInMinutes.Text = divePlan.TimeInMinutes.ToString();
				textBottomHours.Text = divePlan.BottomTimeHours.ToString();
				textBottomMinutes.Text = divePlan.BottomTimeMinutes.ToString();
				textTimeOutHours.Text = divePlan.TimeOutHours.ToString();
				textTimeOutMinutes.Text = divePlan.TimeOutMinutes.ToString();
				// Called after all the plan's values are in the boxes so CalcPG sees the new start
				// group, depth and times together.
				CalcPG();

				
			}
		}

		/// <summary>
		/// Recalculation runs only when the diver has AutoCalc turned on; the start group is stored
		/// in aDive either way.
		/// </summary>
		private void comboStartPG_Leave(object sender, System.EventArgs e)
		{
			if (aDiver.AutoCalc)
				CalcPG();
			aDive.PressureGroupIn = comboStartPG.Text;
		}

		/// <summary>
		/// Photo windows are matched by their title, so one window can exist per photo per dive.
		/// The title built for a new window must stay identical to the string compared in the loop,
		/// or every double-click opens another window.
		/// </summary>
		private void pictureBoxPhoto_DoubleClick(object sender, System.EventArgs e)
		{
			formPhoto theChild = null;
			foreach (Form childForm in this.MdiParent.MdiChildren)
			{
				if (childForm is formPhoto)
				{
					if (childForm.Text == "Photo " + currentPhoto.ID + " - Dive " + aDive.DiveNo)
					{
						theChild = (formPhoto) childForm;
						break;
					}
				}
			}
			if (theChild != null)
			{
				theChild.Show();
				theChild.Focus();
			}
			else
			{
				theChild = new formPhoto(currentPhoto);
				theChild.Text = "Photo " + currentPhoto.ID + " - Dive " + aDive.DiveNo;
				theChild.MdiParent = this.MdiParent;
				theChild.Show();
			}
		}

		/// <summary>
		/// Steps forward through the photos and wraps: with 3 photos photoCount is 2, so index 2
		/// goes to 0. buttonMaintain_Click disables this button when the dive has no photos.
		/// </summary>
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			int photoCount = aDive.photos.Count - 1;
			if (photoIndex == photoCount)
				photoIndex = 0;
			else
				photoIndex++;
			showImage();
			Photo anImage = aDive.photos.getPhoto(photoIndex);
		}

		/// <summary>
		/// Steps backward with wraparound: with 3 photos, index 0 goes to 2.
		/// </summary>
		private void buttonLast_Click(object sender, System.EventArgs e)
		{
			int photoCount = aDive.photos.Count - 1;
			if (photoIndex == 0)
				photoIndex = photoCount;
			else
				photoIndex--;
			showImage();
			
		}

		/// <summary>
		/// photoIndex is reset to 0 before the photos dialog because photos may be deleted there,
		/// leaving the old index past the end. After the dialog, the navigation buttons are enabled
		/// only if photos remain, then the first image is shown.
		/// </summary>
		private void buttonMaintain_Click(object sender, System.EventArgs e)
		{
			formPhotos frm = new formPhotos(aDive);
			photoIndex = 0;
			frm.ShowDialog(this);
			frm.Dispose();

			if (aDive.photos.Count > 0)
			{
				buttonNext.Enabled = true;
				buttonLast.Enabled = true;
			}
			else
			{
				buttonNext.Enabled = false;
				buttonLast.Enabled = false;
			}
			showImage();
		}

		/// <summary>
		/// Closing from the menu runs exactly the same code as the OK button.
		/// </summary>
		private void menuFileClose_Click(object sender, System.EventArgs e)
		{
			buttonOK_Click(sender,e);
		}

		/// <summary>
		/// Copies every control and the signature pad into aDive, overwriting values set by the leave
		/// handlers. int.Parse throws when the dive number box is blank or not a whole number, so
		/// callers need a valid number there. RNT, ABT and TBT come from the labels filled by the calculation code, not
		/// from user input.
		/// </summary>
		private void PopulateDiveObject()
		{
			aDive.DiveNo				= int.Parse(textDiveNo.Text);
			aDive.DiveDate				= dateTimePicker1.Value;
			aDive.Location				= comboBoxLocation.Text;
			aDive.Site                  = comboBoxDiveSites.Text;
			aDive.SurfaceIntervalHours	= textSIHours.Text;
			aDive.SurfaceIntervalMinutes= textSIMinutes.Text;
			aDive.PressureGroupIn		= comboStartPG.Text;
			aDive.PressureGroupOut		= comboEndPG.Text;
			aDive.Depth					= textDepth.Text;
			aDive.SafetyStop			= checkSafetyStop.Checked;
			aDive.TimeBottomHours		= textBottomHours.Text;
			aDive.TimeBottomMinutes		= textBottomMinutes.Text;
			aDive.TimeInHours			= textTimeInHours.Text;
			aDive.TimeInMinutes			= textTimeInMinutes.Text;
			aDive.TimeOutHours			= textTimeOutHours.Text;
			aDive.TimeOutMinutes		= textTimeOutMinutes.Text;
			aDive.ExposureSwimSuit		= checkProtectionNone.Checked;
			aDive.ExposureShorty		= checkProtectionShorty.Checked;
			aDive.ExposureWetsuit		= checkProtectionWetsuit.Checked;
			aDive.ExposureSemiDrysuit	= checkProtectionSemiDry.Checked;
			aDive.ExposureDrysuit		= checkProtectionDrySuit.Checked;
			aDive.ExposureGloves		= checkProtectionGloves.Checked;
			aDive.ExposureBoots			= checkProtectionBoots.Checked;
			aDive.ExposureHood			= checkProtectionHood.Checked;
			aDive.ConditionsFresh		= checkConditionFresh.Checked;
			aDive.ConditionsSalt		= checkConditionSalt.Checked;
			aDive.ConditionsShore		= checkConditionShore.Checked;
			aDive.ConditionsBoat		= checkConditionBoat.Checked;
			aDive.ConditionsWaves		= checkConditionWaves.Checked;
			aDive.ConditionsCurrent		= checkConditionCurrent.Checked;
			aDive.ConditionsSurf		= checkConditionSurf.Checked;
			aDive.ConditionsSurge		= checkConditionSurge.Checked;
			aDive.PressureStart			= textAirStart.Text;
			aDive.PressureEnd			= textAirEnd.Text;
			aDive.TankSize				= textAirTankSize.Text;
			aDive.TemperatureAir		= textTemperatureAir.Text;
			aDive.TemperatureSurface	= textTemperatureSurface.Text;
			aDive.TemperatureBottom		= textTemperatureBottom.Text;
			aDive.Visibility			= textVisibility.Text;
			aDive.Weight				= textWeights.Text;
			aDive.Operator				= textOperator.Text;
			aDive.OperatorRating		= comboOperatorRating.Text;
			aDive.DiveBuddy				= comboBoxBuddy.Text;
			aDive.VerifierBuddy			= radioVerifierBuddy.Checked;
			aDive.VerifierDiveMaster	= radioVerifierDiveMaster.Checked;
			aDive.VerifierInstructor	= radioVerifierInstructor.Checked;
			aDive.Comment				= textNotes.Text;
			aDive.DiveRating			= comboDiveRating.Text;
			aDive.RNT					= labelRNT.Text;
			aDive.ABT					= labelABT.Text;
			aDive.TBT					= labelTBT.Text;
			// The pad as SaveDive copies it, so a printed page shows what the pad shows.
			CopySignature();
		}

		/// <summary>
		/// A dive number that is not a whole number is reported before PopulateDiveObject runs.
		/// Only failures after the dialog, during printing, are logged and reported.
		/// </summary>
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			int diveNo;
			if (!int.TryParse(textDiveNo.Text, out diveNo))
			{
				MessageBox.Show("The dive number must be a whole number.", "Print Error");
				return;
			}
			// Update the object
			PopulateDiveObject();

			// print
			try
			{
				printDialog1.Document = printDocument1;
				if ( printDialog1.ShowDialog() == DialogResult.OK)
				{
					printDocument1.Print();
				}
			}
			catch (Exception ex)
			{
				Log.LogEntry(ex.Message, "formDiveLogEntry", "buttonPrint_Click");
				MessageBox.Show("The dive log entry could not be printed. Please check that the printer is turned on and connected.", "Print Error");
			}
		}

		/// <summary>
		/// Draws the whole sheet at fixed coordinates in the printer's page units; HasMorePages is
		/// never set, so the document is always one page. The profile image and logo are loaded
		/// from the images folder under the application directory and drawn first, so the text
		/// drawn afterwards sits on top of the profile picture. bMetric is true only for the exact
		/// unit string "metric" and is passed to the air and weight sections.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			bool bMetric;
			if (aDiver.Unit == "metric")
				bMetric = true;
			else
				bMetric = false;
			// The page is laid out in hundredths of an inch. libgdiplus places printed text in
			// points whatever the page unit, so the page is drawn in points scaled to hundredths of
			// an inch, with the font enlarged by as much to stay at 10 points.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			e.Graphics.ScaleTransform(0.72f, 0.72f);
			Font myFont = new Font(FontFamily.GenericSansSerif, 10 / 0.72f);
			SolidBrush myBrush = new SolidBrush( System.Drawing.Color.Black );
			Bitmap imageProfile = new Bitmap(formMain.ApplicationDirectory + "/images/profile1.png");
			Pen myPen = new Pen(myBrush, 2);
			e.Graphics.DrawImage(imageProfile, 170,90,270,80);
			imageProfile.Dispose();
			Bitmap imageLogo = new Bitmap(formMain.ApplicationDirectory + "/images/logo.gif");
			e.Graphics.DrawImage(imageLogo, 435,15,90,64);
			imageLogo.Dispose();
			PrintMain(e, myFont, myPen, myBrush);
			e.Graphics.DrawString("Dive No: " + aDive.DiveNo, myFont, myBrush, 70,15);
			e.Graphics.DrawString("Date: " + aDive.DiveDate.ToShortDateString(), myFont, myBrush, 70,30);
			e.Graphics.DrawString("Location: " + aDive.Location, myFont, myBrush, 70,45);
			e.Graphics.DrawString("Site: " + aDive.Site, myFont, myBrush, 70,60);
			// The two pressure group labels are placed over the start and end of the profile image
			// at y 79, just above its top edge at 90.
			e.Graphics.DrawString("PG: " + aDive.PressureGroupIn, myFont, myBrush, 190,79);
			e.Graphics.DrawString("PG: " + aDive.PressureGroupOut, myFont, myBrush, 385,79);
			if (aDive.SafetyStop)
				ControlPaint.DrawCheckBox(e.Graphics,380, 127,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,380, 127,15,15, ButtonState.Normal);

			e.Graphics.DrawString("Stop", myFont, myBrush, 400,127);
			// Each profile value is drawn with an underline and a caption beneath it; SI, depth
			// and safety stop sit on the row at y 127, time in, bottom time and time out on the
			// row at y 168.
			e.Graphics.DrawString(aDive.SurfaceIntervalHours + ":" + aDive.SurfaceIntervalMinutes, myFont, myBrush, 170,127);
			e.Graphics.DrawLine(myPen, 172, 145, 209, 145);
			e.Graphics.DrawString("SI", myFont, myBrush, 180,145);
			e.Graphics.DrawString(aDive.TimeBottomHours + ":" + aDive.TimeBottomMinutes, myFont, myBrush, 278,168);
			e.Graphics.DrawLine(myPen, 255, 186, 331, 186);
			e.Graphics.DrawString("Bottom Time", myFont, myBrush, 253,186);

			e.Graphics.DrawString(aDive.Depth, myFont, myBrush, 279,127);
			e.Graphics.DrawLine(myPen, 273, 145, 309, 145);
			e.Graphics.DrawString("Depth", myFont, myBrush, 271,145);

			// Time in is printed only when both hours and minutes are non-empty, so a half-filled
			// time leaves a blank above the line instead of "1:" or ":30". The line and caption
			// are always drawn.
			if (aDive.TimeInHours != null && aDive.TimeInHours != "" && aDive.TimeInMinutes != null && aDive.TimeInMinutes != "" )
				e.Graphics.DrawString(aDive.TimeInHours + ":" + aDive.TimeInMinutes, myFont, myBrush, 175,168);
			e.Graphics.DrawLine(myPen, 172, 186, 218, 186);
			e.Graphics.DrawString("Time In", myFont, myBrush, 170,186);

			// Same both-parts rule as time in.
			if (aDive.TimeOutHours != null && aDive.TimeOutHours != "" && aDive.TimeOutMinutes != null && aDive.TimeOutMinutes != "" )
				e.Graphics.DrawString(aDive.TimeOutHours + ":" + aDive.TimeOutMinutes, myFont, myBrush, 390,168);
			e.Graphics.DrawLine(myPen, 382, 186, 440, 186);
			e.Graphics.DrawString("Time Out", myFont, myBrush, 380,186);

			// The RNT, ABT and TBT box to the right of the profile, with labels at x 465 and
			// values at x 500.
			e.Graphics.DrawRectangle(myPen, 460, 152, 75, 53);
			e.Graphics.DrawString("RNT", myFont, myBrush, 465,157);
			e.Graphics.DrawString(aDive.RNT, myFont, myBrush, 500,157);

			e.Graphics.DrawString("ABT ", myFont, myBrush, 465,172);
			e.Graphics.DrawString(aDive.ABT, myFont, myBrush, 500,172);
			e.Graphics.DrawString("TBT ", myFont, myBrush, 465,187);
			e.Graphics.DrawString(aDive.TBT, myFont, myBrush, 500,187);
			// The remaining sections get their top-left corner from here; each helper places its
			// content relative to that corner.
			PrintComments(e, myFont, myPen, myBrush, 70, 210);
			PrintExposure(e, myFont, myPen, myBrush, 190, 465);
			PrintConditions(e, myFont, myPen, myBrush, 365, 465);
			PrintTemperature(e, myFont, myPen, myBrush, 70, 465);
			PrintAir(e, myFont, myPen, myBrush, 70, 545, bMetric);
			PrintWeights(e, myFont, myPen, myBrush, 70, 625, bMetric);
			PrintVisibility(e, myFont, myPen, myBrush, 190, 625);
			PrintOperator(e, myFont, myPen, myBrush, 190, 575);
			PrintBottomTime(e, myFont, myPen, myBrush, 70, 675);
			PrintBuddy(e, myFont, myPen, myBrush, 190, 675);
			myPen.Dispose();
			myBrush.Dispose();
			myFont.Dispose();
		}

		private void PrintMain(PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush)
		{
			e.Graphics.DrawRectangle(myPen, 0, 0, 545, 800);
			e.Graphics.DrawString("©" + " Copyright Selmerix" , myFont, myBrush, 390,780);
		}

		/// <summary>
		/// The comment is wrapped inside a 455 by 200 area below the heading; the rating sits near
		/// the bottom of the 250-high box.
		/// </summary>
		private void PrintComments(PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 465, 250);
			e.Graphics.DrawString("Comments", myFont, myBrush, x + 5, y + 5);
			RectangleF rectangle = new RectangleF(new PointF(x + 5, y + 25), new SizeF(455, 200));
			e.Graphics.DrawString(aDive.Comment, myFont, myBrush, rectangle);
			e.Graphics.DrawString("Rating: " + aDive.DiveRating, myFont, myBrush, x + 200, y + 230);
		}

		/// <summary>
		/// Two columns of four check boxes, at x + 5 and x + 90, with rows 20 units apart starting
		/// at y + 25; each box is drawn checked or unchecked from the matching aDive flag.
		/// </summary>
		private void PrintExposure(PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 170, 105);
			e.Graphics.DrawString("Protection", myFont, myBrush, x + 5, y + 5);
			if (aDive.ExposureSwimSuit)
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 25,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 25,15,15, ButtonState.Normal);
			e.Graphics.DrawString("None", myFont, myBrush, x + 20, y + 25);
			if (aDive.ExposureShorty)
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 45,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 45,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Shorty", myFont, myBrush, x + 20, y + 45);
			if (aDive.ExposureWetsuit)
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 65,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 65,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Wet Suit", myFont, myBrush, x + 20, y + 65);
			if (aDive.ExposureSemiDrysuit)
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 85,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 5,y + 85,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Semi Dry", myFont, myBrush, x + 20, y + 85);
			if (aDive.ExposureDrysuit)
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 25,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 25,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Dry Suit", myFont, myBrush, x + 110, y + 25);
			if (aDive.ExposureGloves)
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 45,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 45,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Gloves", myFont, myBrush, x + 110, y + 45);
			if (aDive.ExposureBoots)
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 65,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 65,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Boots", myFont, myBrush, x + 110, y + 65);
			if (aDive.ExposureHood)
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 85,15,15, ButtonState.Checked);
			else
				ControlPaint.DrawCheckBox(e.Graphics,x + 90,y + 85,15,15, ButtonState.Normal);
			e.Graphics.DrawString("Hood", myFont, myBrush, x + 110, y + 85);
		}

		/// <summary>
		/// Draws the verification box: the buddy's name, the stored signature strokes, a signature
		/// line at y + 65 and the three verifier radio buttons.
		/// </summary>
		private void PrintBuddy(PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y)
		{
			e.Graphics.DrawRectangle(myPen, x, y, 345, 100);
			e.Graphics.DrawString("Verification : ( " + aDive.DiveBuddy + " )", myFont, myBrush, x + 5, y + 5);
			// The signature is a list of strokes separated by '|'; each stroke is a list of "x,y"
			// points separated by '*'. For "0,0*10,5|20,0*20,10" two lines are drawn: (x, y+15) to
			// (x+10, y+20) and (x+20, y+15) to (x+20, y+25).
			string data = aDive.signature.DiveSignature;
			int i = 0;
			int X1,Y1,X,Y;
			X1 = 0;
			Y1 = 0;
			X = 0;
			Y = 0;

			if (data != null)
			{				
				if (data != "")
				{
					string[] sp;
					Point[] pnt;
					string[] strPoints = data.Split(new Char[] {'|'});
					foreach (string S in strPoints)
					{
					
						sp = S.Split(new Char[] {'*'});
						pnt = new Point[sp.Length];
						for (i= 0; i < sp.Length;i++)
						{
							string[] data1 = sp[i].Split(new Char[] {','});
							// The first point of each stroke only sets the pen position; a stroke
							// with a single point draws nothing, and strokes are never joined to
							// each other.
							if (i == 0)
							{
								X1 = int.Parse(data1[0]);
								Y1 = int.Parse(data1[1]);
								X  = X1;
								Y = Y1;
								pnt[i].X = X1;
								pnt[i].Y = Y1;
							}
							else
							{
								X1 = X;
								Y1 = Y;
								X = int.Parse(data1[0]);
								Y = int.Parse(data1[1]);
								pnt[i].X = X;
								pnt[i].Y = Y;
								// Every point is shifted by the box corner, plus 15 down to clear
								// the heading line.
								e.Graphics.DrawLine(myPen, X1 + x, Y1 + y + 15 , X + x, Y + y + 15 );
							}
						}
					}
				}
			}
			e.Graphics.DrawLine(myPen, x + 5, y + 65, x + 340, y + 65);
			// The verifier radio buttons are drawn 110 to 115 units apart along y + 75, each
			// checked from its own aDive flag.
			if (aDive.VerifierBuddy)
				ControlPaint.DrawRadioButton(e.Graphics,x + 5, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics,x + 5, y + 75, 15, 15, ButtonState.Normal);
			e.Graphics.DrawString("Buddy", myFont, myBrush, x + 20, y + 75);

			if (aDive.VerifierDiveMaster)
				ControlPaint.DrawRadioButton(e.Graphics,x + 115, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics,x + 115, y + 75, 15, 15, ButtonState.Normal);
			e.Graphics.DrawString("Dive Master", myFont, myBrush, x + 135, y + 75);

			if (aDive.VerifierInstructor)
				ControlPaint.DrawRadioButton(e.Graphics,x + 230, y + 75, 15, 15, ButtonState.Checked);
			else
				ControlPaint.DrawRadioButton(e.Graphics,x + 230, y + 75, 15, 15, ButtonState.Normal);
			e.Graphics.DrawString("Instructor", myFont, myBrush, x + 250, y + 75);
		}
	}
}
