       /*
        * Handles the dive log entry window's edits: profile points and GPS positions, weather,
        * locking and signing, tab keys, and the time and pressure-group calculation. Profile and
        * GPS edits share one pattern. A New or Update handler sets isEdit, fills the shared field
        * pProfilePoint or pCoordinate, and shows an edit panel. The panel's OK handler then writes
        * the field back and rebuilds the list view from the dive's own collection. CalcDive turns
        * depth, bottom time and start pressure group into bottom, residual and total times and the
        * ending group. LockDive and UnlockDive switch every editable control together and must be
        * kept in step.
        */
       using System;
       using System.Drawing;
       using System.ComponentModel;
       using System.Windows.Forms;
       using System.Collections.Generic;

       namespace Selmerix.DiveAssistant
       {
               public partial class frmDiveLogEntry : System.Windows.Forms.Form
               {
                       /// <summary>
                       /// Opens the profile-point panel for the first selected row. isEdit is set
                       /// to true before the selection is checked, so it becomes true even when
                       /// nothing is selected. The selected point is read from the row's Tag into
                       /// the shared pProfilePoint field, and its depth and time are copied into
                       /// the panel's text boxes. Any exception is written to the console and the
                       /// panel stays hidden.
                       /// </summary>
                       private void menuItemUpdate_Click(object sender, System.EventArgs e)
                       {
                               isEdit = true;

                               if (listViewProfile.SelectedIndices.Count > 0)
                               {
                                       try
                                       {
                                               int index = listViewProfile.SelectedIndices[0];
                                               ListViewItem item = listViewProfile.Items[index];
                                               pProfilePoint = (ProfilePoint)listViewProfile.SelectedItems[0].Tag;

                                               textBoxProfileDepth.Text = pProfilePoint.Depth.ToString();
                                               textBoxProfileTime.Text = pProfilePoint.Time.ToString();

                                               panelProfilePoint.Show();
                                               panelProfilePoint.BringToFront();
                                       }
                                       catch (Exception err)
                                       {
                                               Console.WriteLine(err.ToString());
                                       }
                               }
                       }

                       /// <summary>
                       /// Double-clicking a GPS row does the same as the Update menu entry, which
                       /// does nothing when no row is selected.
                       /// </summary>
                       private void listViewGPS_DoubleClick(object sender, System.EventArgs e)
                       {
                               menuItemGPSUpdate_Click(sender, e);
                       }

                       /// <summary>
                       /// Removes the first selected profile point from the dive's profile by its
                       /// ID, then removes the row at the same index. The row's Tag is what links
                       /// it to the stored point. ListProfile runs afterwards even when nothing was
                       /// selected.
                       /// </summary>
                       private void menuItemDelete_Click(object sender, System.EventArgs e)
                       {
                               if (listViewProfile.SelectedIndices.Count > 0)
                               {
                                       int index = listViewProfile.SelectedIndices[0];
                                       ProfilePoint pProfilePoint = (ProfilePoint)listViewProfile.SelectedItems[0].Tag;
                                       aDive.profile.DeleteDiveProfile(pProfilePoint.ID);
                                       listViewProfile.Items.Remove(listViewProfile.Items[index]);
                               }

                               ListProfile();
                       }

                       /// <summary>
                       /// Double-clicking a profile row opens it for editing through the Update
                       /// menu handler.
                       /// </summary>
                       private void listViewProfile_DoubleClick(object sender, System.EventArgs e)
                       {
                               // As the profile menu's Update, which a locked dive does not offer.
                               if (!aDive.Locked)
                                       menuItemUpdate_Click(sender, e);

                       }

                       private void chartProfile_Load(object sender, System.EventArgs e)
                       {

                       }
                       /// <summary>
                       /// Maps the dive's weather text to an icon in imageListWeather, which must
                       /// hold at least seven images in this order. For example, "Showers" selects
                       /// index 5. Null clears the picture. Any other text, including an empty
                       /// string, matches no case and leaves the current picture unchanged.
                       /// </summary>
                       public void SetWeatherImage()
                       {
                               if (aDive.Weather == null)
                                       pictureBoxWeather.Image = null;
                               else
                               {
                                       switch (aDive.Weather)
                                       {
                                               case "Sunny":
                                                       pictureBoxWeather.Image = imageListWeather.Images[0];
                                                       break;
                                               case "Partly Cloudy":
                                                       pictureBoxWeather.Image = imageListWeather.Images[1];
                                                       break;
                                               case "Mostly Cloudy":
                                                       pictureBoxWeather.Image = imageListWeather.Images[2];
                                                       break;
                                               case "Cloudy":
                                                       pictureBoxWeather.Image = imageListWeather.Images[3];
                                                       break;
                                               case "Scattered Showers":
                                                       pictureBoxWeather.Image = imageListWeather.Images[4];
                                                       break;
                                               case "Showers":
                                                       pictureBoxWeather.Image = imageListWeather.Images[5];
                                                       break;
                                               case "Snow":
                                                       pictureBoxWeather.Image = imageListWeather.Images[6];
                                                       break;
                                       }
                               }
                       }

                       /// <summary>
                       /// Discards the weather choice by putting the stored aDive.Weather back into
                       /// the combo box, so the panel shows the saved value when it is reopened.
                       /// </summary>
                       private void buttonWeatherCancel_Click(object sender, System.EventArgs e)
                       {
                               comboBoxWeather.Text = aDive.Weather;
                               panelWeather.Enabled = false;
                               panelWeather.Hide();
                       }

                       /// <summary>
                       /// Commits the combo box text to the dive first, so that SetWeatherImage
                       /// reads the new value when it redraws the icon.
                       /// </summary>
                       private void buttonWeatherOK_Click(object sender, System.EventArgs e)
                       {
                               aDive.Weather = comboBoxWeather.Text;
                               SetWeatherImage();
                               panelWeather.Hide();
                       }



                       /// <summary>
                       /// The weather panel is enabled here because the Cancel handler disables it
                       /// when it hides it.
                       /// </summary>
                       private void pictureBoxWeather_Click(object sender, System.EventArgs e)
                       {
                               panelWeather.Enabled = true;
                               panelWeather.Show();
                       }

                       /// <summary>
                       /// Asks whether to save unless the buttonExit flag is set. Only Yes calls
                       /// SaveDive. No closes without saving, removing a new dive's stored child
                       /// rows as Cancel does. With only Yes and No offered, the
                       /// close can never be cancelled from here.
                       /// </summary>
                       private void frmDiveLogEntry_Closing(object sender, System.ComponentModel.CancelEventArgs e)
                       {
                               if (!buttonExit)
                               {
                                       DialogResult dResult = MessageBox.Show("Do you want to save the Dive?", "Save Dive", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                                       if (dResult == DialogResult.Yes)
                                               SaveDive();
                                       else if (bModeEdit == false)
                                               Dives.DeleteChildren(aDive.ID);
                               }
                       }

                       /// <summary>
                       /// Brings forward an open FormWeightingTable found among the MDI parent's
                       /// children. If none is found, it creates one with the same MDI parent as
                       /// this window.
                       /// </summary>
                       private void buttonWeight_Click(object sender, System.EventArgs e)
                       {
                               FormWeightingTable aFormWeightingTable = null;
                               foreach (Form myForm in this.MdiParent.MdiChildren)
                               {
                                       if (myForm is FormWeightingTable)
                                       {
                                               aFormWeightingTable = (FormWeightingTable)myForm;
                                               break;
                                       }
                               }
                               if (aFormWeightingTable != null)
                               {
                                       aFormWeightingTable.Show();
                                       aFormWeightingTable.Focus();
                               }
                               else
                               {
                                       aFormWeightingTable = new FormWeightingTable();
                                       aFormWeightingTable.MdiParent = this.MdiParent;
                                       aFormWeightingTable.Show();
                                       aFormWeightingTable.Focus();
                               }
                       }

                       /// <summary>
                       /// Locking disables the editing controls. Unlocking re-enables them and
                       /// discards the signature: the pad is cleared, the stored DiveSignature is
                       /// emptied, and that empty value is loaded back into the pad. As a result,
                       /// an unlocked entry never keeps an old signature.
                       /// </summary>
                       private void checkBoxLock_CheckedChanged(object sender, System.EventArgs e)
                       {

                               if (checkBoxLock.Checked)
                                       LockDive();
                               else
                               {
                                       UnlockDive();
                                       _signature.Clear();
                                       aDive.signature.DiveSignature = "";
                                       _signature.LoadSignature(aDive.signature.DiveSignature);
                               }


                       }

                       /// <summary>
                       /// Marks the dive as locked and disables every field, check box, radio
                       /// button and signature control that can change it, plus the tank and
                       /// deco-stop menu entries and the profile's New. UnlockDive enables the
                       /// same list, so a control added to one method must be added to the other.
                       /// </summary>
                       private void LockDive()
                       {
                               aDive.Locked = true;
                               textDiveNo.Enabled = false;
                               comboBoxLocation.Enabled = false;
                               comboBoxDiveSites.Enabled = false;
                               comboStartPG.Enabled = false;
                               comboEndPG.Enabled = false;
                               textSIHours.Enabled = false;
                               textSIMinutes.Enabled = false;
                               textDepth.Enabled = false;
                               textTimeInHours.Enabled = false;
                               textTimeInMinutes.Enabled = false;
                               textBottomHours.Enabled = false;
                               textBottomMinutes.Enabled = false;
                               textTimeOutHours.Enabled = false;
                               textTimeOutMinutes.Enabled = false;
                               dateTimePicker1.Enabled = false;
                               checkConditionFresh.Enabled = false;
                               checkConditionBoat.Enabled = false;
                               checkConditionCurrent.Enabled = false;
                               checkConditionSalt.Enabled = false;
                               checkConditionShore.Enabled = false;
                               checkConditionSurf.Enabled = false;
                               checkConditionSurge.Enabled = false;
                               checkConditionWaves.Enabled = false;
                               checkProtectionBoots.Enabled = false;
                               checkProtectionDrySuit.Enabled = false;
                               checkProtectionGloves.Enabled = false;
                               checkProtectionHood.Enabled = false;
                               checkProtectionNone.Enabled = false;
                               checkProtectionSemiDry.Enabled = false;
                               checkProtectionShorty.Enabled = false;
                               checkProtectionWetsuit.Enabled = false;
                               checkSafetyStop.Enabled = false;
                               textVisibility.Enabled = false;
                               textAirEnd.Enabled = false;
                               textAirStart.Enabled = false;
                               textAirTankSize.Enabled = false;
                               textWeights.Enabled = false;
                               textTemperatureAir.Enabled = false;
                               textTemperatureBottom.Enabled = false;
                               textTemperatureSurface.Enabled = false;
                               textOperator.Enabled = false;
                               comboBoxBuddy.Enabled = false;
                               radioVerifierBuddy.Enabled = false;
                               radioVerifierDiveMaster.Enabled = false;
                               radioVerifierInstructor.Enabled = false;
                               areaSignature.Enabled = false;
                               _signature.Enabled = false;
                               comboBoxDiveType.Enabled = false;
                               menuItemTanksDelete.Enabled = false;
                               menuItemTanksNew.Enabled = false;
                               menuItemTanksUpdate.Enabled = false;
                               menuItemDecoStopDelete.Enabled = false;
                               menuItemDecoStopNew.Enabled = false;
                               menuItemDecoStopUpdate.Enabled = false;
                               menuItem3.Enabled = false;
                       }


                       /// <summary>
                       /// Exact reverse of LockDive. It clears aDive.Locked and re-enables the same
                       /// controls in the same order.
                       /// </summary>
                       private void UnlockDive()
                       {
                               aDive.Locked = false;
                               textDiveNo.Enabled = true;
                               comboBoxLocation.Enabled = true;
                               comboBoxDiveSites.Enabled = true;
                               comboStartPG.Enabled = true;
                               comboEndPG.Enabled = true;
                               textSIHours.Enabled = true;
                               textSIMinutes.Enabled = true;
                               textDepth.Enabled = true;
                               textTimeInHours.Enabled = true;
                               textTimeInMinutes.Enabled = true;
                               textBottomHours.Enabled = true;
                               textBottomMinutes.Enabled = true;
                               textTimeOutHours.Enabled = true;
                               textTimeOutMinutes.Enabled = true;
                               dateTimePicker1.Enabled = true;
                               checkConditionFresh.Enabled = true;
                               checkConditionBoat.Enabled = true;
                               checkConditionCurrent.Enabled = true;
                               checkConditionSalt.Enabled = true;
                               checkConditionShore.Enabled = true;
                               checkConditionSurf.Enabled = true;
                               checkConditionSurge.Enabled = true;
                               checkConditionWaves.Enabled = true;
                               checkProtectionBoots.Enabled = true;
                               checkProtectionDrySuit.Enabled = true;
                               checkProtectionGloves.Enabled = true;
                               checkProtectionHood.Enabled = true;
                               checkProtectionNone.Enabled = true;
                               checkProtectionSemiDry.Enabled = true;
                               checkProtectionShorty.Enabled = true;
                               checkProtectionWetsuit.Enabled = true;
                               checkSafetyStop.Enabled = true;
                               textVisibility.Enabled = true;
                               textAirEnd.Enabled = true;
                               textAirStart.Enabled = true;
                               textAirTankSize.Enabled = true;
                               textWeights.Enabled = true;
                               textTemperatureAir.Enabled = true;
                               textTemperatureBottom.Enabled = true;
                               textTemperatureSurface.Enabled = true;
                               textOperator.Enabled = true;
                               comboBoxBuddy.Enabled = true;
                               radioVerifierBuddy.Enabled = true;
                               radioVerifierDiveMaster.Enabled = true;
                               radioVerifierInstructor.Enabled = true;
                               areaSignature.Enabled = true;
                               _signature.Enabled = true;
                               comboBoxDiveType.Enabled = true;
                               menuItemTanksDelete.Enabled = true;
                               menuItemTanksNew.Enabled = true;
                               menuItemTanksUpdate.Enabled = true;
                               menuItemDecoStopDelete.Enabled = true;
                               menuItemDecoStopNew.Enabled = true;
                               menuItemDecoStopUpdate.Enabled = true;
                               menuItem3.Enabled = true;
                       }

                       private void tabNotes_Click(object sender, System.EventArgs e)
                       {

                       }

                       private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
                       {

                       }

                       /// <summary>
                       /// Stop and Start only switch the Get Coordinate button. Coordinates can be
                       /// read only between a Start and a Stop.
                       /// </summary>
                       private void buttonStop_Click(object sender, System.EventArgs e)
                       {
                               try
                               {
                               }
                               catch
                               {
                               }
                               buttonGetCoordinate.Enabled = false;
                       }

                       private void buttonStart_Click(object sender, System.EventArgs e)
                       {
                               try
                               {
                                       buttonGetCoordinate.Enabled = true;
                               }
                               catch
                               {
                                       buttonGetCoordinate.Enabled = false;
                               }
                       }

                       /// <summary>
                       /// Reads the current position from the formGPS held by the MDI parent, which
                       /// must be a formMain or the cast throws. If formGPS is null, a new FormGPS
                       /// is created and shown, and its values are read at once. Longitude and
                       /// latitude go into the panel's text boxes and the GPS time goes into
                       /// pCoordinate. pCoordinate is set only by the GPS New or Update handlers.
                       /// Every exception is swallowed, leaving the text boxes as they were.
                       /// </summary>
                       private void buttonGetCoordinate_Click(object sender, System.EventArgs e)
                       {
                               try
                               {
                                       FormGPS aFormGPS = ((formMain)this.MdiParent).formGPS;
                                       if (aFormGPS == null)
                                       {
                                               aFormGPS = new FormGPS();
                                               aFormGPS.MdiParent = this.MdiParent;
                                               aFormGPS.Show();
                                               textBoxLongitude.Text = aFormGPS.GPSLongitude;
                                               textBoxLatitude.Text = aFormGPS.GPSLatitude;
                                               pCoordinate.GPSTime = aFormGPS.GPSTime;
                                       }
                                       else
                                       {
                                               textBoxLongitude.Text = aFormGPS.GPSLongitude;
                                               textBoxLatitude.Text = aFormGPS.GPSLatitude;
                                               pCoordinate.GPSTime = aFormGPS.GPSTime;
                                       }
                               }
                               catch
                               {
                               }
                       }

                       /// <summary>
                       /// Starts a new GPS point for this dive. The constructor's -1 ID is
                       /// overwritten with GPS.getNextId(). isEdit is false so that the OK handler
                       /// adds the point to aDive.gps. The text boxes are blanked so the panel does
                       /// not show values from a previous edit.
                       /// </summary>
                       private void menuItemGPSNew_Click(object sender, System.EventArgs e)
                       {
                               isEdit = false;
                               pCoordinate = new GPSCoordinate(-1, aDive.ID);
                               pCoordinate.ID = GPS.getNextId();
                               textBoxLatitude.Text = "";
                               textBoxLongitude.Text = "";
                               textBoxComment.Text = "";
                               panelGPSPoint.Show();
                       }

                       /// <summary>
                       /// Loads the selected row's point for editing. It takes the ID from the
                       /// row's Tag and fetches the point again from aDive.gps with
                       /// getIDCoordinate, so later changes apply to the instance the dive holds.
                       /// Exceptions are logged to the console and the panel stays hidden.
                       /// </summary>
                       private void menuItemGPSUpdate_Click(object sender, System.EventArgs e)
                       {
                               isEdit = true;

                               if (listViewGPS.SelectedIndices.Count > 0)
                               {
                                       try
                                       {
                                               int id;
                                               ListViewItem item = listViewGPS.SelectedItems[0];
                                               id = ((GPSCoordinate)item.Tag).ID;
                                               pCoordinate = aDive.gps.getIDCoordinate(id);
                                               textBoxLatitude.Text = pCoordinate.Latitude;
                                               textBoxLongitude.Text = pCoordinate.Longitude;
                                               textBoxComment.Text = pCoordinate.Comment;

                                               panelGPSPoint.Show();
                                       }
                                       catch (Exception err)
                                       {
                                               Console.WriteLine(err.ToString());
                                       }
                               }
                       }

                       /// <summary>
                       /// Deletes the selected point from the dive's GPS collection by ID and
                       /// removes its row. LoadGPS then rebuilds the whole list, whether or not
                       /// anything was deleted.
                       /// </summary>
                       private void menuItemGPSDelete_Click(object sender, System.EventArgs e)
                       {

                               if (listViewGPS.SelectedIndices.Count > 0)
                               {
                                       int id;
                                       ListViewItem item = listViewGPS.SelectedItems[0];
                                       id = ((GPSCoordinate)item.Tag).ID;
                                       aDive.gps.DeleteCoordinate(id);
                                       listViewGPS.Items.Remove(item);
                               }

                               LoadGPS();
                       }

                       /// <summary>
                       /// Hides the GPS panel without writing the text boxes back, so pCoordinate
                       /// keeps its old values.
                       /// </summary>
                       private void buttonOrganisationCancel_Click(object sender, System.EventArgs e)
                       {
                               panelGPSPoint.Hide();
                       }

                       /// <summary>
                       /// Copies the panel's values into pCoordinate, stamps LastUpdated with the
                       /// local time and saves it. Save runs for both new and edited points. Only a
                       /// new point (isEdit false) is added to aDive.gps, because an edited point
                       /// already came from that collection and adding it again would list it
                       /// twice.
                       /// </summary>
                       private void buttonOrganisationOK_Click(object sender, System.EventArgs e)
                       {

                               pCoordinate.Longitude = textBoxLongitude.Text;
                               pCoordinate.Latitude = textBoxLatitude.Text;
                               pCoordinate.Comment = textBoxComment.Text;
                               pCoordinate.LastUpdated = DateTime.Now;
                               pCoordinate.Save();

                               if (!isEdit)
                                       aDive.gps.Add(pCoordinate);

                               LoadGPS();
                               panelGPSPoint.Hide();
                       }

                       /// <summary>
                       /// Rebuilds the GPS list view from aDive.gps by position. Each row shows
                       /// latitude, longitude and comment, and its Tag holds the coordinate object
                       /// that the Update and Delete handlers read back for its ID.
                       /// </summary>
                       private void LoadGPS()
                       {
                               listViewGPS.Items.Clear();
                               for (int i = 0; i < aDive.gps.Count; i++)
                               {
                                       GPSCoordinate myPosition = aDive.gps.getCoordinate(i);
                                       ListViewItem aListViewItem = new ListViewItem(myPosition.Latitude.ToString());
                                       aListViewItem.SubItems.Add(myPosition.Longitude.ToString());
                                       aListViewItem.SubItems.Add(myPosition.Comment.ToString());
                                       aListViewItem.Tag = myPosition;
                                       listViewGPS.Items.Add(aListViewItem);
                               }
                       }

                       /// <summary>
                       /// Enables the second and third context-menu entries only when a GPS row is
                       /// selected. The first entry is never changed here.
                       /// </summary>
                       private void contextMenuGPS_Popup(object sender, System.EventArgs e)
                       {
                               if (listViewGPS.SelectedIndices.Count == 0)
                               {
                                       contextMenuGPS.MenuItems[1].Enabled = false;
                                       contextMenuGPS.MenuItems[2].Enabled = false;
                               }
                               else
                               {
                                       contextMenuGPS.MenuItems[1].Enabled = true;
                                       contextMenuGPS.MenuItems[2].Enabled = true;
                               }

                       }

                       /// <summary>
                       /// A double-click on the plot runs the same code as menuItem2.
                       /// </summary>
                       private void plotSurface_DoubleClick(object sender, System.EventArgs e)
                       {
                               menuItem2_Click(sender, e);
                       }

                       /// <summary>
                       /// Recomputes the dive times from the form fields. All three labels are
                       /// reset to "N/A" first, so an early return for an empty depth, empty bottom
                       /// time or tableId of -1 never leaves stale results. Bottom time is hours
                       /// times 60 plus minutes. For example, 0 h 45 min gives 45. With no start
                       /// pressure group, RNT is 0 and TBT is 45. If the table returns an RNT of
                       /// 12, TBT is 57. TBT and depth then look up the ending pressure group,
                       /// which is stored on the dive and shown in comboEndPG.
                       /// </summary>
                       private void CalcDive()
                       {
                               try
                               {
                                       labelABT.Text = "N/A";
                                       labelRNT.Text = "N/A";
                                       labelTBT.Text = "N/A";
                                       if (textDepth.Text == "")
                                               return;
                                       double Depth = double.Parse(textDepth.Text);
                                       if (textBottomHours.Text == "" || textBottomMinutes.Text == "")
                                               return;
                                       int hour = int.Parse(textBottomHours.Text);
                                       int minute = int.Parse(textBottomMinutes.Text);
                                       // Bottom time is shown before the table check, so it still
                                       // appears when no dive table is chosen (tableId == -1),
                                       // while RNT and TBT stay "N/A".
                                       labelABT.Text = ((hour * 60 + minute)).ToString();
                                       if (tableId == -1)
                                               return;
                                       String sPressureGroup = comboStartPG.Text;
                                       int iRNT;
                                       if (sPressureGroup == "")
                                       {
                                               iRNT = 0;
                                               labelRNT.Text = "0";
                                       }
                                       else
                                       {
                                               iRNT = Dive.calcResidualNitrogen(tableId, Depth, sPressureGroup);
                                               labelRNT.Text = iRNT.ToString();
                                       }
                                       // calcResidualNitrogen returning -1 is treated as no
                                       // result. Both labels are blanked, and the ending pressure
                                       // group and comboEndPG are left unchanged.
                                       if (iRNT == -1)
                                       {
                                               labelRNT.Text = "";
                                               labelTBT.Text = "";
                                       }
                                       else
                                       {
                                               int TBT=(hour * 60 + minute) + iRNT;
                                               labelTBT.Text = TBT.ToString();
                                               string newPagVal=Dive.FindPG(tableId, TBT, Depth);
                                               aDive.PressureGroupOut = newPagVal;
                                               comboEndPG.Text = aDive.PressureGroupOut;
                                       }
                               }
                               catch (Exception ex)
                               {
                                       Log.LogEntry("frmDiveLogEntry: Exception:" + ex.Message, "frmDiveLogEntry", "CalcDive");
                               }
                       }

                       private void textSIHours_TextChanged(object sender, System.EventArgs e)
                       {

                       }

                       /// <summary>
                       /// Reuses an open FormDiveSites from the MDI parent's children, so only one
                       /// is created. Otherwise it opens a new one under the same parent.
                       /// </summary>
                       private void buttonDiveSites_Click(object sender, System.EventArgs e)
                       {
                               FormDiveSites aFormDiveSites = null;
                               foreach (Form myForm in this.MdiParent.MdiChildren)
                               {
                                       if (myForm is FormDiveSites)
                                       {
                                               aFormDiveSites = (FormDiveSites)myForm;
                                               break;
                                       }
                               }
                               if (aFormDiveSites != null)
                               {
                                       aFormDiveSites.Show();
                                       aFormDiveSites.Focus();
                               }
                               else
                               {
                                       aFormDiveSites = new FormDiveSites();
                                       aFormDiveSites.MdiParent = this.MdiParent;
                                       aFormDiveSites.Show();
                                       aFormDiveSites.Focus();
                               }
                       }

                       /// <summary>
                       /// Refills the dive-site combo with the DiveSite objects of the selected
                       /// Location. It is cleared first so that sites from the previous location do
                       /// not remain. A null selection leaves the list untouched. The combo shows
                       /// each site through its ToString.
                       /// </summary>
                       private void comboBoxLocation_SelectedIndexChanged(object sender, System.EventArgs e)
                       {
                               if (comboBoxLocation.SelectedItem != null)
                               {
                                       Location myLocation = (Location)comboBoxLocation.SelectedItem;
                                       comboBoxDiveSites.Items.Clear();
                                       for (int i = 0; i < myLocation.DiveSitesCount; i++)
                                       {
                                               DiveSite ds = myLocation.getDiveSite(i);
                                               comboBoxDiveSites.Items.Add(ds);
                                       }
                               }
                       }

                       private void frmDiveLogEntry_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
                       {

                       }

                       /// <summary>
                       /// Ctrl+T moves to the next tab and wraps around with the modulo. For
                       /// example, with 5 tabs, index 4 becomes (4 + 1) % 5 = 0. Checking
                       /// KeyCode.ToString() against "T" is the same as comparing with Keys.T.
                       /// </summary>
                       private void tabControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
                       {
                               if (e.Control && e.KeyCode.ToString() == "T")
                                       tabControl.SelectedIndex = (tabControl.SelectedIndex + 1) % tabControl.TabCount;
                       }
               }
       }
