/*
 * Edits and prints one dive held in aDive. The Print helpers each draw one boxed section of a
 * logbook page at a given x,y origin on the print graphics, reading values from aDive and, for
 * dive time, also from formMain.dives. The Leave and CheckedChanged handlers copy each control's
 * value into aDive, so a value is only stored once its control loses focus or changes state. Deco
 * stops, tanks and profile points all follow the same pattern. A New or Update menu item loads a
 * pending object (pDecoStop, pTank or pProfilePoint) and sets the shared isEdit flag, then the
 * matching OK button saves that object, adds it to aDive's collection only when isEdit is false,
 * and relists. Closing the profile panel rebuilds the NPlot depth chart from aDive.profile.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Models; // import all Cell models classes
using SourceGrid.Cells.Controllers; // import all Cell controller classes
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using Selmerix.DiveComputer;

 
namespace Selmerix.DiveAssistant
{
	public partial class frmDiveLogEntry : System.Windows.Forms.Form
	{
        /// <summary>
        /// Draws a 115 by 100 box with three rows: time to date, this dive, and their sum. Each
        /// value is treated as minutes and printed as hours:minutes. Labels sit at x+5 and values
        /// at x+65, on rows at y+25, y+52 and y+80.
        /// </summary>
        private void PrintBottomTime(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y )
        {
            string ZeroString;
            int lastdivetime =0;
            int thisdivetime =0;
            int totaldivetime =0;

            e.Graphics.DrawRectangle(myPen, x, y, 115, 100  );
            e.Graphics.DrawString("Dive Time", myFont, myBrush, x + 5, y + 5);
            // The to-date figure comes from formMain.dives, keyed by this dive's DiveNo. The total
            // is that figure plus aDive.DiveTime, with no further lookup.
            lastdivetime = formMain.dives.DiveTime( aDive.DiveNo );
            
            thisdivetime = aDive.DiveTime;
            totaldivetime = lastdivetime + thisdivetime;

           

 
            // Single-digit minutes get a leading zero. For example, 125 gives 125/60 = 2 and
            // 125%60 = 5, and 5 < 10, so the text is "2:05" rather than "2:5". ZeroString is
            // shared by all three rows, so the test is repeated before each row is drawn.
            if ((lastdivetime % 60) < 10)
                ZeroString = "0";
            else
                ZeroString = "";
            
            e.Graphics.DrawString("To Date", myFont, myBrush, x + 5, y + 25);
            e.Graphics.DrawString((lastdivetime / 60).ToString() + ":" + ZeroString + (lastdivetime % 60).ToString(), myFont, myBrush, x + 65, y + 25);

            if ((thisdivetime % 60) < 10)
                ZeroString = "0";
            else
                ZeroString = "";
            e.Graphics.DrawString("This Dive", myFont, myBrush, x + 5, y + 52);
            e.Graphics.DrawString((thisdivetime / 60).ToString() + ":" + ZeroString +(thisdivetime % 60).ToString(), myFont, myBrush, x + 65, y + 52 );

            // The total gets its own padding test because its minutes can differ from either part.
            // For example, 50 + 15 = 65 gives 1:05.
            if ((totaldivetime % 60) < 10)
                ZeroString = "0";
            else
                ZeroString = "";
            e.Graphics.DrawString("Total", myFont, myBrush, x + 5, y + 80 );
            e.Graphics.DrawString((totaldivetime / 60).ToString() + ":" + ZeroString + (totaldivetime % 60).ToString(), myFont, myBrush, x + 65, y + 80);
         }

        /// <summary>
        /// Draws a 115 by 75 box with the air, surface and bottom temperature strings exactly as
        /// stored on aDive, each followed by a caption.
        /// </summary>
        private void PrintTemperature(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y )
        {
            Bitmap bitmap1;

            e.Graphics.DrawRectangle(myPen, x , y , 115 , 75 );
            e.Graphics.DrawString("Temperature", myFont, myBrush, x + 5 , y + 5 );

            // The image is loaded from the images folder under formMain.ApplicationDirectory on
            // every print call. If the file cannot be opened, the Bitmap constructor throws out of
            // the print handler.
            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/temperature.gif" );

            e.Graphics.DrawString(aDive.TemperatureAir + " Air", myFont, myBrush, x + 5, y + 25);
            // The graphic is stretched to 78 by 6 pixels and placed between the Air row and the
            // Surface row.
            e.Graphics.DrawImage(bitmap1, x + 5, y + 39, 78, 6 );
            bitmap1.Dispose();
            e.Graphics.DrawString(aDive.TemperatureSurface + " Surface", myFont, myBrush, x + 5, y + 40);
            e.Graphics.DrawString(aDive.TemperatureBottom + " Bottom", myFont, myBrush, x + 5, y + 55);            
        }

        /// <summary>
        /// Draws the 115 by 75 Air box: start pressure, end pressure and tank size. isMetric only
        /// chooses the unit suffix (bars and l, or psi and cuf). The stored strings are printed
        /// unchanged, with no conversion between unit systems.
        /// </summary>
        private void PrintAir(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y, Boolean isMetric )
        {
            Bitmap bitmap1;
            string pressureunits;
            string volumeunits;

            if (isMetric)
            {
                pressureunits = " bars";
                volumeunits = " l";
            }
            else
            {
                pressureunits = " psi";
                volumeunits = " cuf";
            }
            e.Graphics.DrawRectangle(myPen, x, y, 115, 75);
            
            e.Graphics.DrawString("Air" , myFont, myBrush, x + 5, y + 5 );
            
            // Each row has a small icon at the left edge, the value at x+15 and a caption at x+75.
            // The rows are at y+25, y+40 and y+55, 15 pixels apart to match the icon height.
            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/pressfull.bmp" );
            
            e.Graphics.DrawImage(bitmap1, x + 6, y + 25, 5, 15);
            bitmap1.Dispose();
            e.Graphics.DrawString( aDive.PressureStart + pressureunits , myFont, myBrush, x + 15, y + 25);
            e.Graphics.DrawString( "Start" , myFont, myBrush, x + 75, y + 25);           

            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/pressempty.bmp" );
            
            e.Graphics.DrawImage(bitmap1, x + 6, y + 40, 5, 15);
            bitmap1.Dispose();
            e.Graphics.DrawString( aDive.PressureEnd + pressureunits, myFont, myBrush, x + 15, y + 40);
            e.Graphics.DrawString( "End" , myFont, myBrush, x + 75, y + 40);
            
            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/air.gif" );
            
            e.Graphics.DrawImage(bitmap1, x + 3, y + 55, 10, 15);
            bitmap1.Dispose();
            e.Graphics.DrawString( aDive.TankSize + volumeunits, myFont, myBrush, x + 15, y + 55);
            e.Graphics.DrawString( "Size", myFont, myBrush, x + 75, y + 55);
      }

        /// <summary>
        /// Draws a 345 by 45 box with the operator name at x+15 and "Rating: " plus OperatorRating
        /// at x+250 on the same row.
        /// </summary>
        private void PrintOperator(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y )
        {
            e.Graphics.DrawRectangle(myPen, x, y, 345 , 45 );
     
            e.Graphics.DrawString("Operator", myFont,   myBrush, x + 5, y + 5 );
            e.Graphics.DrawString( aDive.Operator , myFont,   myBrush, x + 15, y + 25 );
            e.Graphics.DrawString("Rating: " + aDive.OperatorRating, myFont,  myBrush, x + 250, y + 25);
        }

        /// <summary>
        /// Draws a 345 by 45 box with a small visibility icon and the Visibility text exactly as
        /// stored.
        /// </summary>
        private void PrintVisibility(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y  )
        {
            Bitmap bitmap1;

            e.Graphics.DrawRectangle(myPen, x, y, 345, 45);
            e.Graphics.DrawString("Visibility", myFont,   myBrush, x + 5, y + 5 );
            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/visibility.gif" );
            e.Graphics.DrawImage(bitmap1, x+2, y+29, 15, 9 );
            bitmap1.Dispose();
            e.Graphics.DrawString( aDive.Visibility , myFont, myBrush, x + 15, y + 25 );
         }

        /// <summary>
        /// Draws a 115 by 45 box with a weight icon and the Weight string. isMetric chooses " kg"
        /// or " lbs" as the suffix, with no conversion.
        /// </summary>
        private void PrintWeights(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y, Boolean isMetric )
        {
            Bitmap bitmap1;
            string weightunit;
            if (isMetric)
                weightunit = " kg";
            else
                weightunit = " lbs";
            e.Graphics.DrawRectangle(myPen, x, y, 115, 45);
            e.Graphics.DrawString("Weight", myFont, myBrush, x + 5, y + 5);
            bitmap1 = new Bitmap(formMain.ApplicationDirectory + @"/images/weight.gif");
            e.Graphics.DrawImage(bitmap1, x + 2, y + 25, 15, 15);
            bitmap1.Dispose();
            e.Graphics.DrawString( aDive.Weight + weightunit, myFont, myBrush, x + 15, y + 25 );
        }
        /// <summary>
        /// Draws a 170 by 105 box with two columns of four check boxes, each 15 pixels square. The
        /// left column at x+5 holds Fresh, Salt, Shore and Boat. The right column at x+90 holds
        /// Waves, Current, Surf and Surge. Rows step by 20 pixels from y+25 to y+85, and each box
        /// is drawn Checked or Normal from the matching aDive flag.
        /// </summary>
        private void PrintConditions(System.Drawing.Printing.PrintPageEventArgs e, Font myFont, Pen myPen, SolidBrush myBrush, int x, int y )
        {
            e.Graphics.DrawString( "Conditions", myFont,   myBrush, x + 5, y + 5 );
            e.Graphics.DrawRectangle(myPen, x, y, 170, 105);
            
            if (aDive.ConditionsFresh)
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15, ButtonState.Checked );
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 25, 15, 15, ButtonState.Normal);
            
            e.Graphics.DrawString( "Fresh", myFont,   myBrush, x + 20, y + 25 );

            if (aDive.ConditionsSalt)
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 45, 15, 15, ButtonState.Normal);

            e.Graphics.DrawString( "Salt", myFont,   myBrush, x + 20, y + 45 );

            if (aDive.ConditionsShore)
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 65, 15, 15, ButtonState.Normal);
                
            e.Graphics.DrawString( "Shore", myFont,   myBrush, x + 20, y + 65 );

            if ( aDive.ConditionsBoat)
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 5, y + 85, 15, 15, ButtonState.Normal);
                
            e.Graphics.DrawString( "Boat", myFont,   myBrush, x + 20, y + 85 );

            if ( aDive.ConditionsWaves)
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15, ButtonState.Checked );
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 25, 15, 15, ButtonState.Normal);
                
            e.Graphics.DrawString( "Waves", myFont,   myBrush, x + 110, y + 25 );

            if ( aDive.ConditionsCurrent)
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15, ButtonState.Checked );
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 45, 15, 15, ButtonState.Normal);
                
            e.Graphics.DrawString( "Current", myFont,   myBrush, x + 110, y + 45 );

            if ( aDive.ConditionsSurf)
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 65, 15, 15, ButtonState.Normal);
                        
            e.Graphics.DrawString( "Surf", myFont,   myBrush, x + 110, y + 65 );

            if ( aDive.ConditionsSurge)
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(e.Graphics, x + 90, y + 85, 15, 15, ButtonState.Normal);
    
            e.Graphics.DrawString( "Surge", myFont,   myBrush, x + 110, y + 85 );
        }
        
        private void textDepth_TextChanged(object sender, System.EventArgs e)
        {
             
        }

        /// <summary>
        /// The date is stored on aDive first so that SetSI, CalcPG and CalcABT, called afterwards
        /// in that order, run with the new date.
        /// </summary>
        private void dateTimePicker1_Leave(object sender, System.EventArgs e)
        {
            aDive.DiveDate = dateTimePicker1.Value;
            SetSI();
            CalcPG();
            CalcABT();
        }

        /// <summary>
        /// As with the other Leave handlers, the value reaches aDive only when focus leaves the
        /// control. Text typed into a control that never loses focus is not stored.
        /// </summary>
        private void comboBoxLocation_Leave(object sender, System.EventArgs e)
        {
            aDive.Location = comboBoxLocation.Text;
        }

        private void textSite_TextChanged(object sender, System.EventArgs e)
        {
            
        }


        private void textSite_Leave(object sender, System.EventArgs e)
        {
            // The value always comes from comboBoxDiveSites, whichever control raised the event.
            aDive.Site = comboBoxDiveSites.Text;
        }

        private void comboEndPG_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void comboEndPG_Leave(object sender, System.EventArgs e)
        {
            aDive.PressureGroupOut = comboEndPG.Text;
        }

        private void checkSafetyStop_CheckedChanged(object sender, System.EventArgs e)
        {
            // This flag updates on every check change rather than on Leave, so it is stored even
            // if focus never moves off the box.
            aDive.SafetyStop = checkSafetyStop.Checked;
        }

        private void checkProtectionNone_Leave(object sender, System.EventArgs e)
        {
            // The exposure flags are independent booleans, and several may be true at once. Each
            // is written only when its own check box loses focus.
            aDive.ExposureSwimSuit  = checkProtectionNone.Checked;
        }

        private void checkProtectionShorty_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureShorty  = checkProtectionShorty.Checked;
        }

        private void checkProtectionWetsuit_CheckedChanged(object sender, System.EventArgs e)
        {
         
        }

        private void checkProtectionWetsuit_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureWetsuit  = checkProtectionWetsuit.Checked;
        }

        private void checkProtectionSemiDry_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureSemiDrysuit  = checkProtectionSemiDry.Checked;
        }

        private void checkProtectionDrySuit_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureDrysuit  = checkProtectionDrySuit.Checked;
        }

        private void checkProtectionGloves_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureGloves  = checkProtectionGloves.Checked;
        }

        private void checkProtectionBoots_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureBoots  = checkProtectionBoots.Checked;
        }

        private void checkProtectionHood_Leave(object sender, System.EventArgs e)
        {
            aDive.ExposureHood  = checkProtectionHood.Checked;
        }
        /// <summary>
        /// The condition flags written here are the same ones PrintConditions reads to choose each
        /// printed box state.
        /// </summary>
        private void checkConditionFresh_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsFresh  = checkConditionFresh.Checked;
        }

        private void checkConditionSalt_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsSalt  = checkConditionSalt.Checked;
        }

        private void checkConditionShore_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsShore  = checkConditionShore.Checked;
        }

        private void checkConditionBoat_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsBoat  = checkConditionBoat.Checked;
        }

        private void checkConditionWaves_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsWaves  = checkConditionWaves.Checked;
        }

        private void checkConditionCurrent_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsCurrent  = checkConditionCurrent.Checked;
        }

        private void checkConditionSurf_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsSurf  = checkConditionSurf.Checked;
        }

        private void checkConditionSurge_Leave(object sender, System.EventArgs e)
        {
            aDive.ConditionsSurge  = checkConditionSurge.Checked;
        }

        private void textVisibility_Leave(object sender, System.EventArgs e)
        {
            aDive.Visibility  = textVisibility.Text;
        }

        private void textAirEnd_Leave(object sender, System.EventArgs e)
        {
            aDive.PressureEnd = textAirEnd.Text;
        }

        private void textAirTankSize_Leave(object sender, System.EventArgs e)
        {
            aDive.TankSize = textAirTankSize.Text;
        }

        private void textOperator_Leave(object sender, System.EventArgs e)
        {
            aDive.Operator = textOperator.Text;
        }

        private void comboOperatorRating_Leave(object sender, System.EventArgs e)
        {
            aDive.OperatorRating = comboOperatorRating.Text;
        }

        private void comboBoxBuddy_Leave(object sender, System.EventArgs e)
        {
            aDive.DiveBuddy = comboBoxBuddy.Text;
        }

        private void radioVerifierBuddy_Leave(object sender, System.EventArgs e)
        {
            // Each verifier radio writes only its own flag, and only when it loses focus. The
            // other two flags keep whatever values they already held.
            aDive.VerifierBuddy = radioVerifierBuddy.Checked;
        }

        private void radioVerifierDiveMaster_Leave(object sender, System.EventArgs e)
        {
            aDive.VerifierDiveMaster = radioVerifierDiveMaster.Checked;
        }

        private void radioVerifierInstructor_Leave(object sender, System.EventArgs e)
        {
            aDive.VerifierInstructor = radioVerifierInstructor.Checked;
        }

        private void textNotes_Leave(object sender, System.EventArgs e)
        {
            aDive.Comment = textNotes.Text;
        }

        private void comboDiveRating_Leave(object sender, System.EventArgs e)
        {
            aDive.DiveRating = comboDiveRating.Text;
        }

        private void contextMenuDecoStopShow_Popup(object sender, System.EventArgs e)
        {
        }
 
        private void menuItemShowDeco_Click(object sender, System.EventArgs e)
        {
            // The deco-stop panel is both enabled and made visible, and focus moves to the depth
            // box so the user can type straight away.
            panelDecoStops.Enabled = true;
            panelDecoStops.Visible = true;
            textBoxDecoStopDepth.Focus();
        }

        private void buttonDecoStopsClose_Click(object sender, System.EventArgs e)
        {
            // Hides the entry panel as well as the list panel, so a half-filled entry is not left
            // showing on its own.
            panelDecoStops.Visible = false;
            panelDecoStopEntry.Visible = false;
        }

        /// <summary>
        /// Copies the entry boxes into pDecoStop, saves it, and relists the stops. Time must parse
        /// as an integer and depth as a float in the current culture. Time is assigned before depth
        /// is parsed, so a bad depth leaves the new Time on pDecoStop in memory but skips Save.
        /// </summary>
        private void buttonDecoStopsOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                pDecoStop.Time = Int32.Parse(textBoxDecoStopTime.Text);
                pDecoStop.Depth = float.Parse(textBoxDecoStopDepth.Text);
                pDecoStop.LastUpdated = DateTime.Now;
                pDecoStop.Save();

                // A new stop from menuItemDecoStopNew_Click is not yet in aDive.decostops. An
                // edited stop came from getIDDecoStop and is already in the collection, so it is
                // not added a second time.
                if (!isEdit)
                    aDive.decostops.Add(pDecoStop);

                // The boxes are cleared only after a successful save. After a parse failure, the
                // typed text stays in place.
                textBoxDecoStopDepth.Text = "";
                textBoxDecoStopTime.Text = "";

                ListDecoStops();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Invalid Entry");
                return;
            }
                // The panel hides after a successful save; after a failure it stays open with a
                // message.
                panelDecoStopEntry.Hide();
        }

        private void buttonDecoStopsCancel_Click(object sender, System.EventArgs e)
        {
            panelDecoStopEntry.Hide();
        }

        private void listViewDecoStop_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Edit and Delete (positions 2 and 3, after the separator) are enabled only while a row is
        /// selected and the dive is not locked, and item 0 is always left alone.
        /// </summary>
        private void contextMenuDecoStop_Popup(object sender, System.EventArgs e)
        {
            if (listViewDecoStop.SelectedIndices.Count == 0)
            {
                contextMenuDecoStop.MenuItems[2].Enabled = false;
                contextMenuDecoStop.MenuItems[3].Enabled = false;
            }
            else
            {
                contextMenuDecoStop.MenuItems[2].Enabled = !aDive.Locked;
                contextMenuDecoStop.MenuItems[3].Enabled = !aDive.Locked;
            }
        }

        /// <summary>
        /// The constructor receives -1 as the ID, which is immediately replaced by
        /// DecoStops.getNextId(). The second argument ties the stop to this dive. Depth and time
        /// start at zero, and isEdit is cleared so OK will add the stop to the collection.
        /// </summary>
        private void menuItemDecoStopNew_Click(object sender, System.EventArgs e)
        {
            pDecoStop = new DecoStop(-1, aDive.ID);
            pDecoStop.ID = DecoStops.getNextId();
            pDecoStop.Depth = 0.0f;
            pDecoStop.Time = 0;

            isEdit = false;

            panelDecoStopEntry.Show();
            panelDecoStopEntry.BringToFront();
        }

        private void menuItemDecoStopUpdate_Click(object sender, System.EventArgs e)
        {
            // isEdit is set even when nothing is selected and the method then does nothing.
            isEdit = true;

            if (listViewDecoStop.SelectedIndices.Count > 0)
            {
                try
                {
                    int index = listViewDecoStop.SelectedIndices[0];
                    int id;
                    ListViewItem item = listViewDecoStop.Items[index];
                    // The first column of each row holds the stop's ID, not its position. It is
                    // parsed back here to find the stop with getIDDecoStop. A failed parse or
                    // lookup is written to the console and the entry panel stays hidden.
                    id = Int32.Parse(item.Text);

                    pDecoStop = aDive.decostops.getIDDecoStop(id);

                    textBoxDecoStopDepth.Text = pDecoStop.Depth.ToString();
                    textBoxDecoStopTime.Text = pDecoStop.Time.ToString();

                    panelDecoStopEntry.Show();
                    panelDecoStopEntry.BringToFront();
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.ToString());
                }
            }
        }

        /// <summary>
        /// Removes the stop from aDive.decostops by ID, then removes just the selected row instead
        /// of rebuilding the whole list.
        /// </summary>
        private void menuItemDecoStopDelete_Click(object sender, System.EventArgs e)
        {
            if (listViewDecoStop.SelectedIndices.Count > 0)
            {
                int index = listViewDecoStop.SelectedIndices[0];
                int id = Int32.Parse(listViewDecoStop.Items[index].Text);

                aDive.decostops.DeleteDecoStop(id);

                listViewDecoStop.Items.Remove(listViewDecoStop.Items[index]);
            }
        }

        private void menuFilePrint_Click(object sender, System.EventArgs e)
        {

        }



        private void vScrollBarDecoStop_ValueChanged(object sender, System.EventArgs e)
        {
            if (aDive.decostops.Count > 0)
            {
                // The scroll bar value is used as a position in aDive.decostops, not as an ID.
                // Nothing happens when the collection is empty.
                DecoStop x = aDive.decostops.getDecoStop(vScrollBarDecoStop.Value);
                labelDecoDepth.Text = x.Depth.ToString();
                labelDecoTime.Text = x.Time.ToString();
            }
        }

        private void listViewDecoStop_DoubleClick(object sender, System.EventArgs e)
        {
            // A double-click goes through the same path as the Update menu item, which a locked
            // dive does not offer.
            if (!aDive.Locked)
                menuItemDecoStopUpdate_Click(sender, e);
        }

        /// <summary>
        /// Uses the scroll bar value as a position in aDive.tanks and shows that tank in the main
        /// air boxes. Setting Text here does not write to aDive; only the boxes' Leave handlers do
        /// that.
        /// </summary>
        private void vScrollBarGas_ValueChanged(object sender, System.EventArgs e)
        {
            if (aDive.tanks.Count > 0)
            {
                Tank x = aDive.tanks.getTank(vScrollBarGas.Value);
                textAirTankSize.Text= x.Size;
                textAirStart.Text = x.PressureStart;
                textAirEnd.Text = x.PressureEnd;
            }
        }

        private void contextMenuTanksShow_Popup(object sender, System.EventArgs e)
        {
        }

        private void menuItemTanksShow_Click(object sender, System.EventArgs e)
        {
            // The tank list is rebuilt before the panel is shown, so it reflects the current
            // aDive.tanks.
            ListTanks();
            panelCylinders.Show();
            textBoxTanksStart.Focus();
        }

        private void contextMenuTanks_Popup(object sender, System.EventArgs e)
        {
            if (listViewAir.SelectedIndices.Count == 0)
            {
                contextMenuTanks.MenuItems[2].Enabled = false;
                contextMenuTanks.MenuItems[3].Enabled = false;
            }
            else
            {
                contextMenuTanks.MenuItems[2].Enabled = !aDive.Locked;
                contextMenuTanks.MenuItems[3].Enabled = !aDive.Locked;
            }
        }

        /// <summary>
        /// Starts a new tank with an ID from Tanks.getNextId() and every gas and pressure field set
        /// to an empty string, then clears isEdit so OK will add it.
        /// </summary>
        private void menuItemTanksNew_Click(object sender, System.EventArgs e)
        {
            pTank = new Tank(-1, aDive.ID);
            pTank.ID = Tanks.getNextId();
            pTank.Size = "";
            pTank.PressureEnd = "";         
            pTank.PressureStart = ""; 
            pTank.O2 = "";
            pTank.N2 = "";
            pTank.He = "";              

            isEdit = false;

            panelCylinder.Show();
            panelCylinder.BringToFront();
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            panelCylinders.Hide();
        }

        /// <summary>
        /// Unlike the deco-stop update, isEdit is set only after the lookup and box filling
        /// succeed, so a failed lookup leaves it unchanged.
        /// </summary>
        private void menuItemTanksUpdate_Click(object sender, System.EventArgs e)
        {
            if (listViewAir.SelectedIndices.Count > 0)
            {
                try
                {
                    int index = listViewAir.SelectedIndices[0];
                    int id;
                    ListViewItem item = listViewAir.Items[index];
                    id = Int32.Parse(item.Text);

                    pTank = aDive.tanks.getIDTank(id);

                    textBoxTanksSize.Text = pTank.Size;
                    textBoxTanksStart.Text = pTank.PressureStart;
                    textBoxTanksEnd.Text = pTank.PressureEnd;
                    textBoxTanksO2.Text = pTank.O2;
                    textBoxTanksN2.Text = pTank.N2;
                    textBoxTanksHe.Text = pTank.He;

                    isEdit  = true;

                    panelCylinder.Show();
                    panelCylinder.BringToFront();
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.ToString());
                }
            }
       }

        private void button1_Click(object sender, System.EventArgs e)
        {
            panelCylinder.Hide();
        }

        /// <summary>
        /// Tank fields are plain strings copied as typed, so nothing is parsed here. The tank is
        /// saved, added to aDive.tanks only when new, and the entry boxes are cleared before
        /// relisting.
        /// </summary>
        private void buttonCylinderOK_Click(object sender, System.EventArgs e)
        {
            pTank.Size = textBoxTanksSize.Text;
            pTank.PressureStart = textBoxTanksStart.Text;
            pTank.PressureEnd = textBoxTanksEnd.Text;
            pTank.O2 = textBoxTanksO2.Text;
            pTank.N2 = textBoxTanksN2.Text;
            pTank.He = textBoxTanksHe.Text;              
            pTank.LastUpdated = DateTime.Now;
            pTank.Save();

            if (!isEdit)
                aDive.tanks.Add(pTank);

            panelCylinder.Hide();
            textBoxTanksSize.Text = "";
            textBoxTanksStart.Text = "";
            textBoxTanksEnd.Text = "";
            textBoxTanksO2.Text = "";
            textBoxTanksN2.Text = "";
            textBoxTanksHe.Text = "";
            ListTanks();
        }

        /// <summary>
        /// Deletes the tank by the ID in the row's first column, then removes only that row from
        /// listViewAir.
        /// </summary>
        private void menuItemTanksDelete_Click(object sender, System.EventArgs e)
        {
            if (listViewAir.SelectedIndices.Count > 0)
            {
                int index = listViewAir.SelectedIndices[0];
                int id = Int32.Parse(listViewAir.Items[index].Text);

                aDive.tanks.DeleteTank(id);

                listViewAir.Items.Remove(listViewAir.Items[index]);
            }
        }

        private void listViewAir_DoubleClick(object sender, System.EventArgs e)
        {
            if (!aDive.Locked)
                menuItemTanksUpdate_Click(sender,e);
        }

        private void contextMenuPopup_Popup(object sender, System.EventArgs e)
        {
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // Only shows the panel; the chart is rebuilt when the panel is closed.
            panelProfile.Show();
       }

        private void buttonProfileClose_Click(object sender, System.EventArgs e)
        {
            // Rebuilding the chart on close makes profile points added or changed in the panel
            // appear in the chart.
            panelProfile.Hide();
            panelProfilePoint.Hide();
            LoadProfileChart();
        }

        /// <summary>
        /// Rebuilds the depth chart from aDive.profile. The plot surface is cleared, a fine grid is
        /// added, the points are copied into time and depth arrays in collection order, and one
        /// navy line is drawn through them.
        /// </summary>
        private void LoadProfileChart()
        {
            int i;
            ProfilePoint p;
            Profile ll = aDive.profile;
            int j = 0; 
            double maxdepth=0;

            plotSurface.Clear();
            NPlot.Grid grid = new NPlot.Grid();
            grid.HorizontalGridType = NPlot.Grid.GridType.Fine;
            grid.VerticalGridType = NPlot.Grid.GridType.Fine;
            plotSurface.Add(grid);

             float[] curdepth = new float[ll.Count];
             float[] curtime = new float[ll.Count];
             float maxtemp = 0.1f;

            for (i=0; i < ll.Count; i++)
            {
                p = ll.getProfilePoint(i);
                curtime[i] = p.Time;
                // Depth is negated so deeper points plot lower, with the surface at 0. For
                // example, a point at time 10 and depth 18 becomes (10, -18).
                curdepth[i] = -1*p.Depth;
                if (p.Depth > maxdepth)
                    maxdepth = p.Depth;
             }

            // With no points the arrays are empty and only the grid is drawn before Refresh.
            if (curtime.Length > 0)
            {
                float mintimeval = curtime [0];
                float maxtimeval = curtime[ll.Count-1];
                float mintempval = curdepth[0];
                float maxtempval = curdepth[ll.Count - 1];

                // NPlot joins the points in array order, so the line follows the collection order
                // rather than sorting by time.
                NPlot.LinePlot lineplot1 = new NPlot.LinePlot();
                lineplot1.OrdinateData = curdepth;
                lineplot1.AbscissaData = curtime;          
                lineplot1.Pen = new Pen(Color.Navy, 2.0f);                
                plotSurface.Add(lineplot1 );

                plotSurface.XAxis1.Label = "Time";
                plotSurface.YAxis1.Label = "Depth";

            }

            // draw the chart
            plotSurface.Refresh();

        }



        /// <summary>
        /// As with the other list menus, Edit and Delete (items 2 and 3) are enabled only while a
        /// profile row is selected.
        /// </summary>
        private void contextMenuProfile_Popup(object sender, System.EventArgs e)
        {
			if (listViewProfile.SelectedIndices.Count == 0)
            {
                contextMenuProfile.MenuItems[2].Enabled = false;
                contextMenuProfile.MenuItems[3].Enabled = false;
            }
            else
            {
                contextMenuProfile.MenuItems[2].Enabled = !aDive.Locked;
                contextMenuProfile.MenuItems[3].Enabled = !aDive.Locked;
            }
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            panelProfilePoint.Hide();
        }

        /// <summary>
        /// Parses time as an integer and depth as a float, then rejects a time already used by
        /// another point of this dive. Saving updates the point and adds it to aDive.profile only
        /// when isEdit is false. The panel hides on every path except a parse failure, which shows
        /// a message and keeps it open.
        /// </summary>
        private void buttonProfileOK_Click(object sender, System.EventArgs e)
        {
            int i;
            ProfilePoint pp;
            bool exists = false;

            try
            {
                int t = Int32.Parse(textBoxProfileTime.Text);
                float d = float.Parse(textBoxProfileDepth.Text.ToString());

                for (i=0; i < aDive.profile.Count; i++)
                {
                    pp = aDive.profile.getProfilePoint(i);
                    // A point's own ID is skipped, so editing a point without changing its time is
                    // allowed. For example, with points at times 0, 5 and 10, a new point at 5 is
                    // refused with a message and nothing is saved.
                    if ((pp.Time == t) && (pp.ID != pProfilePoint.ID))
                        exists = true;
                }

                if (exists)
                {
                    MessageBox.Show("The time you have entered already exists. Please enter a different time.", "Time Exists");
                }
                else
                {
                    pProfilePoint.Time = t;
                    pProfilePoint.Depth = d;
                    pProfilePoint.LastUpdated = DateTime.Now;
                    pProfilePoint.Save();

                    if (!isEdit)
                        aDive.profile.Add(pProfilePoint);

                    ListProfile();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Invalid Entry");
                return;
            }
                panelProfilePoint.Hide();
        }

        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            isEdit = false;
            pProfilePoint = new ProfilePoint(-1, aDive.ID);
            // The new point takes its ID from Profile.getNextId() in place of the -1 passed to the
            // constructor. The time and depth boxes are cleared before the entry panel is shown.
            pProfilePoint.ID  = Profile.getNextId();
            textBoxProfileTime.Text = "";
            textBoxProfileDepth.Text = "";

            panelProfilePoint.Show();
            panelProfilePoint.BringToFront();
        }
    }
}
