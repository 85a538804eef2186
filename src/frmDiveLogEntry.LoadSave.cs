/*
 * Holds the logic of the dive entry form, which copies one Dive object into the controls and back
 * and recalculates table values as fields are edited. On load it resolves the current diver, fills
 * the lookup combos, runs LoadDive, finds the diver's dive table id and then shows tanks, deco
 * stops, the profile and GPS data according to the diver's settings. Each field's Leave handler
 * checks the typed text, resets bad input and, when the diver has AutoCalc on, calls SetSI and
 * CalcPG. CalcPG depends on the tableId field and writes its results to both the labels and aDive.
 * SaveDive reads every control back and saves the dive.
 */
namespace Selmerix.DiveAssistant {
  using System;
  using System.Data;
  using System.Data.OleDb;
  using System.Drawing;
  using System.Windows.Forms;
  using StormSource.Gps;
  using NPlot;

  public partial class frmDiveLogEntry : System.Windows.Forms.Form {

    /// <summary>
    /// SaveDive runs before Close so the dive is stored and the log views are refreshed while the
    /// form still exists; the buttonExit flag is set just before closing.
    /// </summary>
    void buttonOK_Click(object sender, EventArgs e) {
      SaveDive();
      buttonExit = true;
      Close();
    }

    /// <summary>
    /// Copies every control into aDive, stamps LastUpdated, saves, and then refreshes the logs
    /// window and the parent's statistics.
    /// </summary>
    private void SaveDive() {
      // Text that is not a whole number keeps the dive's stored number, as textDiveNo_Leave does.
      int diveNo;
      if(Int32.TryParse(textDiveNo.Text, out diveNo)) aDive.DiveNo = diveNo;
      aDive.DiveDate             = dateTimePicker1.Value;
      aDive.Location             = comboBoxLocation.Text;
      aDive.Site                 = comboBoxDiveSites.Text;
      aDive.SurfaceIntervalHours = textSIHours.Text;
      aDive.SurfaceIntervalMinutes = textSIMinutes.Text;
      aDive.PressureGroupIn      = comboStartPG.Text;
      aDive.PressureGroupOut     = comboEndPG.Text;
      aDive.Depth                = textDepth.Text;
      aDive.SafetyStop           = checkSafetyStop.Checked;
      aDive.TimeBottomHours      = textBottomHours.Text;
      aDive.TimeBottomMinutes    = textBottomMinutes.Text;
      aDive.TimeInHours          = textTimeInHours.Text;
      aDive.TimeInMinutes        = textTimeInMinutes.Text;
      aDive.TimeOutHours         = textTimeOutHours.Text;
      aDive.TimeOutMinutes       = textTimeOutMinutes.Text;
      aDive.ExposureSwimSuit     = checkProtectionNone.Checked;
      aDive.ExposureShorty       = checkProtectionShorty.Checked;
      aDive.ExposureWetsuit      = checkProtectionWetsuit.Checked;
      aDive.ExposureSemiDrysuit  = checkProtectionSemiDry.Checked;
      aDive.ExposureDrysuit      = checkProtectionDrySuit.Checked;
      aDive.ExposureGloves       = checkProtectionGloves.Checked;
      aDive.ExposureBoots        = checkProtectionBoots.Checked;
      aDive.ExposureHood         = checkProtectionHood.Checked;
      aDive.ConditionsFresh      = checkConditionFresh.Checked;
      aDive.ConditionsSalt       = checkConditionSalt.Checked;
      aDive.ConditionsShore      = checkConditionShore.Checked;
      aDive.ConditionsBoat       = checkConditionBoat.Checked;
      aDive.ConditionsWaves      = checkConditionWaves.Checked;
      aDive.ConditionsCurrent    = checkConditionCurrent.Checked;
      aDive.ConditionsSurf       = checkConditionSurf.Checked;
      aDive.ConditionsSurge      = checkConditionSurge.Checked;
      aDive.PressureStart        = textAirStart.Text;
      aDive.PressureEnd          = textAirEnd.Text;
      aDive.TankSize             = textAirTankSize.Text;
      aDive.TemperatureAir       = textTemperatureAir.Text;
      aDive.TemperatureSurface   = textTemperatureSurface.Text;
      aDive.TemperatureBottom    = textTemperatureBottom.Text;
      aDive.Visibility           = textVisibility.Text;
      aDive.Weight               = textWeights.Text;
      aDive.Operator             = textOperator.Text;
      aDive.OperatorRating       = comboOperatorRating.Text;
      aDive.DiveBuddy            = comboBoxBuddy.Text;
      aDive.VerifierBuddy        = radioVerifierBuddy.Checked;
      aDive.VerifierDiveMaster   = radioVerifierDiveMaster.Checked;
      aDive.VerifierInstructor   = radioVerifierInstructor.Checked;
      aDive.Comment              = textNotes.Text;
      aDive.DiveRating           = comboDiveRating.Text;
      // The RNT, ABT and TBT values are taken from the labels, which CalcPG fills, rather than
      // from editable fields.
      aDive.RNT                  = labelRNT.Text;
      aDive.ABT                  = labelABT.Text;
      aDive.TBT                  = labelTBT.Text;
      aDive.DiveType             = comboBoxDiveType.Text;
      // Only the imperial radio is tested, so any other state of the two buttons is stored as
      // "metric".
      if(radioButtonUnitImperial.Checked) aDive.Unit = "imperial";
      else aDive.Unit = "metric";
      aDive.LastUpdated = DateTime.Now;
      CopySignature();
      // Both branches save, but only a new dive is added to the shared formMain.dives list, which
      // keeps an edited dive from appearing twice.
      if(bModeEdit == false) {
        aDive.Save();
        formMain.dives.Add(aDive);
      }
      else aDive.Save();
      // update dive logs
      if(fLogs != null) fLogs.LoadDives();
      ((formMain)this.MdiParent).loadStatistics();
    }

    /// <summary>
    /// Copies the pad into the dive's signature, stamping it only when the strokes changed; used by
    /// SaveDive and, for the printed page, by PopulateDiveObject.
    /// </summary>
    private void CopySignature() {
      if(aDive.signature.DiveSignature != _signature.Signature) {
        aDive.signature.DiveSignature = _signature.Signature;
        aDive.signature.LastUpdated = DateTime.Now;
      }
    }

    /// <summary>
    /// Fills the form from aDive, the reverse of SaveDive; frmDiveLogEntry_Load calls it after the
    /// combo lists are filled.
    /// </summary>
    private void LoadDive() {
      textDiveNo.Text                  = aDive.DiveNo.ToString();
      dateTimePicker1.Value            = aDive.DiveDate;
      comboBoxLocation.Text            = aDive.Location;
      // Runs after the location text is set and before the site text, so the site list is loaded
      // before a site is chosen from it.
      LoadDiveSites();
      comboBoxDiveSites.Text           = aDive.Site;
      textSIHours.Text                 = aDive.SurfaceIntervalHours;
      textSIMinutes.Text               = aDive.SurfaceIntervalMinutes;
      comboStartPG.Text                = aDive.PressureGroupIn;
      comboEndPG.Text                  = aDive.PressureGroupOut;
      textDepth.Text                   = aDive.Depth;
      textTimeInHours.Text             = aDive.TimeInHours;
      textTimeInMinutes.Text           = aDive.TimeInMinutes;
      textTimeOutHours.Text            = aDive.TimeOutHours;
      textTimeOutMinutes.Text          = aDive.TimeOutMinutes;
      checkSafetyStop.Checked          = aDive.SafetyStop;
      textBottomHours.Text             = aDive.TimeBottomHours;
      textBottomMinutes.Text           = aDive.TimeBottomMinutes;
      checkProtectionNone.Checked      = aDive.ExposureSwimSuit;
      checkProtectionShorty.Checked    = aDive.ExposureShorty;
      checkProtectionWetsuit.Checked   = aDive.ExposureWetsuit;
      checkProtectionSemiDry.Checked   = aDive.ExposureSemiDrysuit;
      checkProtectionDrySuit.Checked   = aDive.ExposureDrysuit;
      checkProtectionGloves.Checked    = aDive.ExposureGloves;
      checkProtectionBoots.Checked     = aDive.ExposureBoots;
      checkProtectionHood.Checked      = aDive.ExposureHood;
      checkConditionFresh.Checked      = aDive.ConditionsFresh;
      checkConditionSalt.Checked       = aDive.ConditionsSalt;
      checkConditionShore.Checked      = aDive.ConditionsShore;
      checkConditionBoat.Checked       = aDive.ConditionsBoat;
      checkConditionWaves.Checked      = aDive.ConditionsWaves;
      checkConditionCurrent.Checked    = aDive.ConditionsCurrent;
      checkConditionSurf.Checked       = aDive.ConditionsSurf;
      checkConditionSurge.Checked      = aDive.ConditionsSurge;
      textAirStart.Text                = aDive.PressureStart;
      textAirEnd.Text                  = aDive.PressureEnd;
      textAirTankSize.Text             = aDive.TankSize;
      textTemperatureAir.Text          = aDive.TemperatureAir;
      textTemperatureSurface.Text      = aDive.TemperatureSurface;
      textTemperatureBottom.Text       = aDive.TemperatureBottom;
      textVisibility.Text              = aDive.Visibility;
      textWeights.Text                 = aDive.Weight;
      textOperator.Text                = aDive.Operator;
      // A null rating shows as an empty combo rather than throwing on ToString.
      if(aDive.OperatorRating == null) comboOperatorRating.Text = "";
      else comboOperatorRating.Text = aDive.OperatorRating.ToString();
      radioVerifierBuddy.Checked       = aDive.VerifierBuddy;
      radioVerifierDiveMaster.Checked  = aDive.VerifierDiveMaster;
      radioVerifierInstructor.Checked  = aDive.VerifierInstructor;
      comboBoxBuddy.Text               = aDive.DiveBuddy;
      textNotes.Text                   = aDive.Comment;
      if(aDive.DiveRating == null) comboDiveRating.Text = "";
      else comboDiveRating.Text = aDive.DiveRating.ToString();
      labelRNT.Text                    = aDive.RNT;
      labelABT.Text                    = aDive.ABT;
      labelTBT.Text                    = aDive.TBT;
      // With at least one photo, the first one (index 0) is shown; with none, the next and last
      // buttons are disabled.
      if(aDive.photos.Count > 0) {
        photoIndex = 0;
        showImage();
      } else {
        buttonNext.Enabled = false;
        buttonLast.Enabled = false;
      }
      // Any stored unit other than exactly "metric", including null, selects the imperial radio
      // button.
      if(aDive.Unit == "metric") radioButtonUnitMetric.Checked = true;
      else radioButtonUnitImperial.Checked = true;
    }

    /// <summary>
    /// Loads the photo at photoIndex from its file path, scales it to the picture box's current
    /// size, and shows its description.
    /// </summary>
    private void showImage() {
      try {
        currentPhoto = aDive.photos.getPhoto(photoIndex);
        if(currentPhoto != null) {
          textPhotoDescription.Text = currentPhoto.Description;
          int iWidth  = pictureBoxPhoto.Width;
          int iHeight = pictureBoxPhoto.Height;
          Bitmap img1 = new Bitmap(currentPhoto.Path);
          // The second Bitmap is a resized copy, so the image is stretched to fill the box without
          // keeping its aspect ratio.
          Bitmap img2 = new Bitmap(img1, new Size(iWidth, iHeight));
          img1.Dispose();
          pictureBoxPhoto.Image = img2;
        }
      }
      catch(Exception) {
      }
    }

    /// <summary>
    /// Sets the chart surface's fixed size, font and coordinate display, and clears all four axes
    /// so none is drawn until a plot adds them.
    /// </summary>
    private void loadPlotter() {
      plotSurface.ShowCoordinates = true;
      plotSurface.Size = new System.Drawing.Size(288, 240);
      plotSurface.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
      plotSurface.TabIndex = 0;
      plotSurface.Title = "";
      plotSurface.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      plotSurface.DoubleClick += new EventHandler(plotSurface_DoubleClick);
      plotSurface.XAxis1 = null;
      plotSurface.XAxis2 = null;
      plotSurface.YAxis1 = null;
      plotSurface.YAxis2 = null;
    }

    /// <summary>
    /// The order matters here: aDiver must be set before its Gas, Deco, SupportLock and AutoCalc
    /// flags are read, and the combos must be filled before LoadDive sets their text.
    /// </summary>
    private void frmDiveLogEntry_Load(object sender, System.EventArgs e) {
      textDiveNo.Focus();
      aDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
      FillStartPGCombo();
      FillEndPGCombo();
      FillDiveRating();
      FillDiveOperatorRating();
      LoadBuddyList();
      LoadLocations();
      LoadDive();
      _signature.LoadSignature(aDive.signature.DiveSignature);
      // Anchored once the form has scaled itself to its font: anchored in the constructor, Mono
      // stretches the chart past the right edge of its tab page.
      plotSurface.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      this.Text = "Dive Log Entry - Dive " + aDive.DiveNo;
      // tableId is looked up once per form load; CalcPG and SetInPG both use it, and -1 means no
      // table was found.
      tableId = FindTableId();
      ListTanks();
      // When the diver does not track gas, the tank scroll bar is hidden and the context menus are
      // removed from the tank fields and labels.
      if(aDiver.Gas == false) {
        vScrollBarGas.Visible = false;
        textAirTankSize.ContextMenu = null;
        textAirStart.ContextMenu    = null;
        textAirEnd.ContextMenu      = null;
        labelTankSizeLabel.ContextMenu = null;
        labelEndLabel.ContextMenu      = null;
        labelStartLabel.ContextMenu    = null;
      }
      else vScrollBarGas.Visible = true;

      // The first tank's values replace the tank size and pressure texts that LoadDive copied from
      // the dive's own fields.
      if(aDive.tanks.Count > 0) {
        Tank t = aDive.tanks.getTank(0);
        textAirTankSize.Text  = t.Size.ToString();
        textAirStart.Text     = t.PressureStart.ToString();
        textAirEnd.Text       = t.PressureEnd.ToString();
      }
      
      ListDecoStops();
      if(aDiver.Deco == false) panelDecoStop.Visible = false;
      else  panelDecoStop.Visible = true;
      // The labels show the first deco stop; the deco panel's scroll bar covers the rest.
      if (aDive.decostops.Count > 0) {
          DecoStop d = aDive.decostops.getDecoStop(0);
          labelDecoDepth.Text = d.Depth.ToString();
          labelDecoTime.Text  = d.Time.ToString();
      }
      comboBoxWeather.Text = aDive.Weather;
      SetWeatherImage();
      comboBoxDiveType.Text = aDive.DiveType;
    
      // The lock box appears only for divers with SupportLock; a dive stored as locked is then
      // locked at once through LockDive.
      if(aDiver.SupportLock == true) { 
        checkBoxLock.Visible = true;
        checkBoxLock.Checked = aDive.Locked;
        if(aDive.Locked == true) LockDive();
      }
      else checkBoxLock.Visible = false;

      ListProfile();

      LoadProfileChart();

			LoadGPS();

			// Resets the wait cursor once all loading is done.
			Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Rebuilds the profile list with one row per point, showing time and depth, and keeps the
    /// point object in each row's Tag.
    /// </summary>
    private void ListProfile() {
      listViewProfile.Items.Clear();
      int i;
      ListViewItem item;
      Profile p = aDive.profile;
      for(i = 0; i < p.Count; i++) {
        ProfilePoint profilePoint = p.getProfilePoint(i);
        item = new ListViewItem(profilePoint.Time.ToString());
        item.SubItems.Add(profilePoint.Depth.ToString());
        item.Tag = profilePoint;
        listViewProfile.Items.Add(item);
      }
    }

    /// <summary>
    /// Rebuilds the deco stop list (id, depth, time) and keeps each stop in its row's Tag.
    /// </summary>
    private void ListDecoStops() {
      listViewDecoStop.Items.Clear();
      int i;
      ListViewItem item;
      DecoStops s = aDive.decostops;
      try {
        for (i = 0; i < s.Count; i++) {
          DecoStop d = s.getDecoStop(i);
          item = new ListViewItem(d.ID.ToString());
          item.Tag   = d;
          item.SubItems.Add(d.Depth.ToString());
          item.SubItems.Add(d.Time.ToString());
          listViewDecoStop.Items.Add(item);
        }
        // The maximum is Count - 1 so scroll positions match stop indexes; for example, 3 stops
        // give positions 0 to 2. With no stops the maximum is left as it was.
        if (s.Count > 0) vScrollBarDecoStop.Maximum = s.Count - 1;
      }
      catch(Exception e) {
        // Errors are logged with the form and method name, and the list keeps any rows already
        // added.
        Log.LogEntry(e.Message, "formDiveLogEntry", "ListDecoStops");
        String errMsg = e.ToString();
      }
    }

    /// <summary>
    /// Rebuilds the tank list with size, pressures and the O2, N2 and He fractions, one row per
    /// tank in stored order.
    /// </summary>
    private void ListTanks() {
      listViewAir.Items.Clear();
      int i;
      ListViewItem item;
      Tanks t = aDive.tanks;
      for(i = 0; i < t.Count; i++) {
        Tank tank = t.getTank(i);
        item = new ListViewItem(tank.ID.ToString());
        item.SubItems.Add(tank.Size.ToString());
        item.SubItems.Add(tank.PressureStart.ToString());
        item.SubItems.Add(tank.PressureEnd.ToString());
        item.SubItems.Add(tank.O2.ToString());
        item.SubItems.Add(tank.N2.ToString());
        item.SubItems.Add(tank.He.ToString());
        listViewAir.Items.Add(item);
      }
      // Same index mapping as the deco scroll bar: 2 tanks give a maximum of 1.
      if(t.Count > 0) vScrollBarGas.Maximum = t.Count - 1;

    }

    /// <summary>
    /// Offers ratings 0 to 10 as text; SaveDive stores whatever text the combo holds, so typed
    /// values outside this range are kept.
    /// </summary>
    private void FillDiveOperatorRating() {
      comboOperatorRating.Items.Add("0");
      comboOperatorRating.Items.Add("1");
      comboOperatorRating.Items.Add("2");
      comboOperatorRating.Items.Add("3");
      comboOperatorRating.Items.Add("4");
      comboOperatorRating.Items.Add("5");
      comboOperatorRating.Items.Add("6");
      comboOperatorRating.Items.Add("7");
      comboOperatorRating.Items.Add("8");
      comboOperatorRating.Items.Add("9");
      comboOperatorRating.Items.Add("10");
    }

    private void FillDiveRating() {
      comboDiveRating.Items.Add("0");
      comboDiveRating.Items.Add("1");
      comboDiveRating.Items.Add("2");
      comboDiveRating.Items.Add("3");
      comboDiveRating.Items.Add("4");
      comboDiveRating.Items.Add("5");
      comboDiveRating.Items.Add("6");
      comboDiveRating.Items.Add("7");
      comboDiveRating.Items.Add("8");
      comboDiveRating.Items.Add("9");
      comboDiveRating.Items.Add("10");
    }

    /// <summary>
    /// A blank entry comes first so that no starting group can be chosen; CalcPG reads blank as
    /// zero residual nitrogen.
    /// </summary>
    private void FillStartPGCombo() {
      comboStartPG.Items.Add("");
      comboStartPG.Items.Add("A");
      comboStartPG.Items.Add("B");
      comboStartPG.Items.Add("C");
      comboStartPG.Items.Add("D");
      comboStartPG.Items.Add("E");
      comboStartPG.Items.Add("F");
      comboStartPG.Items.Add("G");
      comboStartPG.Items.Add("H");
      comboStartPG.Items.Add("I");
      comboStartPG.Items.Add("J");
      comboStartPG.Items.Add("K");
      comboStartPG.Items.Add("L");
      comboStartPG.Items.Add("M");
      comboStartPG.Items.Add("N");
      comboStartPG.Items.Add("O");
      comboStartPG.Items.Add("P");
      comboStartPG.Items.Add("Q");
      comboStartPG.Items.Add("R");
      comboStartPG.Items.Add("S");
      comboStartPG.Items.Add("T");
      comboStartPG.Items.Add("U");
      comboStartPG.Items.Add("V");
      comboStartPG.Items.Add("W");
      comboStartPG.Items.Add("X");
      comboStartPG.Items.Add("Y");
      comboStartPG.Items.Add("Z");
    }

    private void FillEndPGCombo() {
      comboEndPG.Items.Add("");
      comboEndPG.Items.Add("A");
      comboEndPG.Items.Add("B");
      comboEndPG.Items.Add("C");
      comboEndPG.Items.Add("D");
      comboEndPG.Items.Add("E");
      comboEndPG.Items.Add("F");
      comboEndPG.Items.Add("G");
      comboEndPG.Items.Add("H");
      comboEndPG.Items.Add("I");
      comboEndPG.Items.Add("J");
      comboEndPG.Items.Add("K");
      comboEndPG.Items.Add("L");
      comboEndPG.Items.Add("M");
      comboEndPG.Items.Add("N");
      comboEndPG.Items.Add("O");
      comboEndPG.Items.Add("P");
      comboEndPG.Items.Add("Q");
      comboEndPG.Items.Add("R");
      comboEndPG.Items.Add("S");
      comboEndPG.Items.Add("T");
      comboEndPG.Items.Add("U");
      comboEndPG.Items.Add("V");
      comboEndPG.Items.Add("W");
      comboEndPG.Items.Add("X");
      comboEndPG.Items.Add("Y");
      comboEndPG.Items.Add("Z");
    }

    private void tabMain_Click(object sender, System.EventArgs e) {

    }

    /// <summary>
    /// A value that is not a whole number is replaced with the dive's current number and focus
    /// returns to the box, so the final Parse below always gets a valid number.
    /// </summary>
    private void textDiveNo_Leave(object sender, System.EventArgs e) {
      try {
        Int32.Parse(textDiveNo.Text);
      }
      catch(Exception ex) {
        String errMsg = ex.ToString();
        textDiveNo.Focus();
        textDiveNo.Text = aDive.DiveNo.ToString();
      }
      aDive.DiveNo = Int32.Parse(textDiveNo.Text);
    }

    private void buttonCancel_Click(object sender, EventArgs e) {
      // A new dive is not stored, so the child rows stored while it was entered go too.
      if(bModeEdit == false) Dives.DeleteChildren(aDive.ID);
      buttonExit = true;
      Close();
    }

    /// <summary>
    /// Blank is accepted as-is; non-numeric text becomes "0". The text, not a number, is stored on
    /// the dive.
    /// </summary>
    private void textSIHours_Leave(object sender, System.EventArgs e) {
      if(textSIHours.Text != "") {
        try {
          Int32.Parse(textSIHours.Text);
        }
        catch(Exception ex) {
          String errMsg = ex.ToString();
          textSIHours.Focus();
          textSIHours.Text = "0";        }
      }
      aDive.SurfaceIntervalHours = textSIHours.Text;
    }

    /// <summary>
    /// A valid minute value under 10 is padded to two digits, for example "5" becomes "05"; invalid
    /// text becomes "00".
    /// </summary>
    private void textSIMinutes_Leave(object sender, System.EventArgs e) {
      if(textSIMinutes.Text != "") {
        try {
          int m = Int32.Parse(textSIMinutes.Text);
          if(m < 10) textSIMinutes.Text = "0" + m.ToString();
        }
        catch(Exception ex) {
          String errMsg = ex.ToString();
          textSIMinutes.Focus();
          textSIMinutes.Text = "00";
          }
      }
      aDive.SurfaceIntervalMinutes = textSIMinutes.Text;
    }

    /// <summary>
    /// The depth must parse as a Single; bad input clears the field and returns focus. With
    /// AutoCalc on, a valid depth triggers CalcPG at once.
    /// </summary>
    private void textDepth_Leave(object sender, System.EventArgs e) {
      if(textDepth.Text != "") {
        try {
          Single.Parse(textDepth.Text); 
          if(aDiver.AutoCalc) CalcPG();
        }
        catch(Exception ex) {
          String errMsg = ex.ToString();
          textDepth.Focus();
          textDepth.Text = "";
        }
      }
      aDive.Depth = textDepth.Text;
    }

    /// <summary>
    /// Finds the id of the current diver's default table in the diver's unit, with null name or
    /// unit sent as empty strings. It returns -1 on any failure, including no matching row, because
    /// GetInt32 then throws inside the try.
    /// </summary>
    private int FindTableId() {
      OleDbConnection oleDbConnection1 = new OleDbConnection(Selmerix.DiveAssistant.Connection.tableConnection);
      try {
        oleDbConnection1.Open();
        Diver d = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
        String sqlSelect = "SELECT tableId FROM DiveTables_tab WHERE Name=? AND unit=?";
        OleDbCommand cmdRead1 = new OleDbCommand(sqlSelect, oleDbConnection1);
        cmdRead1.Parameters.AddWithValue("Name", d.DefaultTable ?? "");
        cmdRead1.Parameters.AddWithValue("unit", d.Unit ?? "");
        OleDbDataReader reader1 = cmdRead1.ExecuteReader();
        reader1.Read();
        int t = reader1.GetInt32(0);
        reader1.Close(); reader1 = null; cmdRead1 = null;
        return(t);
      }
      catch(Exception ex) {
        String errMsg = ex.ToString();
      }
      return -1;
    }

    /// <summary>
    /// Works out actual bottom time (ABT), residual nitrogen time (RNT), total bottom time (TBT)
    /// and the ending pressure group. Example: depth 18, bottom 0 h 35 min, start group C gives ABT
    /// 35; if the table gives RNT 10, then TBT is 45 and FindPG(tableId, 45, 18) sets the end
    /// group.
    /// </summary>
    private void CalcPG() {
      try {
        labelABT.Text = "N/A";
        labelRNT.Text = "N/A";
        labelTBT.Text = "N/A";
        // The early returns leave the labels showing "N/A" but skip the copy to aDive at the end
        // of the method, so the dive keeps its earlier values.
        if(textDepth.Text == "") return;
        double d = double.Parse(textDepth.Text);
        if(textBottomMinutes.Text == "") return;
        int hrs, mins;
        // Blank hours count as zero, but blank minutes stop the calculation, so minutes are
        // required and hours are optional.
        if(textBottomHours.Text == "") hrs = 0;
        else hrs = int.Parse(textBottomHours.Text);
        mins = int.Parse(textBottomMinutes.Text);
        labelABT.Text = (hrs * 60 + mins).ToString();
        // Without a table only ABT can be worked out; RNT and TBT stay "N/A".
        if(tableId == -1) return;
        string pg_in = comboStartPG.Text;
        int rnt, tbt;
        if(pg_in == "") {
          rnt = 0;
          labelRNT.Text = "0";
        }
        else {
          rnt = Selmerix.DiveAssistant.Dive.calcResidualNitrogen(tableId, d, pg_in);
          labelRNT.Text = rnt.ToString();
        }
        // The -1 value from calcResidualNitrogen clears RNT and TBT and leaves the end group
        // unchanged.
        if (rnt == -1) {
          labelRNT.Text = "";
          labelTBT.Text = "";
        }
        else {
          tbt = hrs * 60 + mins + rnt;
          labelTBT.Text = tbt.ToString();
          // calculate the new pg designation
          string pg_out = Selmerix.DiveAssistant.Dive.FindPG(tableId, tbt, d);
          comboEndPG.Text = pg_out;
        }
      }
      catch(Exception ex) {
        // Parse or table errors are logged; the labels keep whatever was set before the failure,
        // and those values are copied to aDive below.
        Log.LogEntry(ex.Message, "formDiveLogEntry", "CalcPG");
      }
      aDive.RNT = labelRNT.Text;
      aDive.TBT = labelTBT.Text;
      aDive.ABT = labelABT.Text;
    }

    /// <summary>
    /// Blank hours are left alone here and aDive keeps its previous value; non-numeric text clears
    /// both the box and the dive field.
    /// </summary>
    private void textBottomHours_Leave(object sender, System.EventArgs e) {
      if(textBottomHours.Text != "") {
        try {
          Int32.Parse(textBottomHours.Text);
          aDive.TimeBottomHours = textBottomHours.Text;
          if(aDiver.AutoCalc) CalcPG();
        }
        catch {
          textBottomHours.Focus();
          textBottomHours.Text = "";
          aDive.TimeBottomHours = "";
        }
      }
    }

    /// <summary>
    /// The dive field gets the text as typed, before it is padded to two digits or capped at 59;
    /// for example, "75" is shown as "59".
    /// </summary>
    private void textBottomMinutes_Leave(object sender, System.EventArgs e) {
      if(textBottomMinutes.Text != "") {
        try {
          int t = Int32.Parse(textBottomMinutes.Text);
          aDive.TimeBottomMinutes = textBottomMinutes.Text;
          if(t < 10) textBottomMinutes.Text = "0" + t.ToString();
          else if(t > 59) textBottomMinutes.Text = "59";
          if(aDiver.AutoCalc) { 
            CalcPG();
            aDive.TimeBottomMinutes = "";
          }
        }
        catch {
          textBottomMinutes.Focus();
          textBottomMinutes.Text = "";
        }
      }
    }

    /// <summary>
    /// SetSI and CalcPG run here whether or not AutoCalc is on. SetSI checks AutoCalc itself, but
    /// CalcPG does not.
    /// </summary>
    private void textTimeInHours_Leave(object sender, System.EventArgs e) {
      if(textTimeInHours.Text != "") {
        try {
          Int32.Parse(textTimeInHours.Text);
          aDive.TimeInHours = textTimeInHours.Text;
          if(aDiver.AutoCalc) CalcPG();
        }
        catch {
          textTimeInHours.Focus();
          textTimeInHours.Text = "";
        }
      }
      aDive.TimeInHours = textTimeInHours.Text;
      SetSI(); 
      CalcPG();
    }

    /// <summary>
    /// Adds bottom time to entry time. Example: in 10:45 plus bottom 0:50 gives 95 minutes, so the
    /// carry is 1 and out is 11:35. Hours wrap at 24, so 23:30 plus 1:00 gives 0:30. Any blank
    /// field stops it without changing the out time.
    /// </summary>
    private void CalcTimeOut() {
      try {
        if(textTimeInHours.Text == "") return;
        int hrs_in = Int32.Parse(textTimeInHours.Text);
        if(textTimeInMinutes.Text == "") return;
        int mins_in = Int32.Parse(textTimeInMinutes.Text);
        if(textBottomHours.Text == "") return;
        int hrs_bottom = Int32.Parse(textBottomHours.Text);
        if(textBottomMinutes.Text == "") return;
        int mins_bottom = Int32.Parse(textBottomMinutes.Text);
        int hrs_out;
        int mins = mins_in + mins_bottom;
        int carry = mins / 60;
        mins = mins % 60;
        hrs_out = hrs_in + hrs_bottom + carry;
        hrs_out = hrs_out % 24;
        textTimeOutHours.Text = hrs_out.ToString();
        if(mins < 10) textTimeOutMinutes.Text = "0" + mins.ToString();
        else textTimeOutMinutes.Text = mins.ToString();
      }
      catch(Exception ex) {
        String errMsg = ex.ToString();
      }
    }

    /// <summary>
    /// Like the bottom-minutes handler, this pads values under 10 and caps values over 59 after the
    /// raw text is stored on the dive. Only with AutoCalc does it recompute the surface interval
    /// and groups.
    /// </summary>
    private void textTimeInMinutes_Leave(object sender, System.EventArgs e) {
      if(textTimeInMinutes.Text != "") {
        try {
          int t = Int32.Parse(textTimeInMinutes.Text);
          aDive.TimeInMinutes = textTimeInMinutes.Text;
          if(t < 10) textTimeInMinutes.Text = "0" + t.ToString();
          else if(t > 59) textTimeInMinutes.Text = "59";
          if(aDiver.AutoCalc) {
            SetSI();
            CalcPG();
          }
        }
        catch(Exception ex) {
          String errMsg = ex.ToString();
          textTimeInMinutes.Focus();
          textTimeInMinutes.Text = "";
        }
      }
    }

    /// <summary>
    /// Needs a previous dive. An interval of a day or more, or exactly zero, blanks the surface
    /// interval and start group fields; otherwise hours and zero-padded minutes are shown. In both
    /// cases SetInPG then sets the start group from the table.
    /// </summary>
    private void SetSI() {
      // set the surface interval
      if(aDiver.AutoCalc && prevDive != null) {
        // The interval is measured from prevDive to this dive, so date and entry time should
        // already be current before this runs.
        SurfaceInterval si = formMain.dives.CalcSI(prevDive, aDive);
        if(si.Days > 0 || (si.Days == 0 && si.Hours == 0 && si.Minutes == 0)) {
          textSIHours.Text       = "";
          textSIMinutes.Text     = "";
          comboStartPG.Text      = "";
        }
        else {
          textSIHours.Text = si.Hours.ToString();
          if(si.Minutes < 10) textSIMinutes.Text = "0" + si.Minutes.ToString();
          else textSIMinutes.Text = si.Minutes.ToString();
        }
        SetInPG(si);
      }
    }

    /// <summary>
    /// Looks up the new starting group from the previous dive's ending group and the interval in
    /// the diver's table. It is called only from SetSI, which has already checked that prevDive is
    /// not null.
    /// </summary>
    private void SetInPG(SurfaceInterval si) {
      comboStartPG.Text = Selmerix.DiveAssistant.Dive.FindSIPG(tableId, prevDive.PressureGroupOut, si);
    }
  }
}
