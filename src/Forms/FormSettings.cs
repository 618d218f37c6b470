/*
 * Shows the plugin's stored settings in a window and saves each edit to
 * Properties.Settings.Default as soon as the user changes a control. LoadForm copies the stored
 * values into the controls with their change handlers detached, so the copy is not written back,
 * and then reattaches them. After that, each handler reads one control, converts its value and
 * calls Save. Both color combos are filled by reflection over the named colors of Color and drawn
 * by one owner-draw handler. The layer combo chooses which per-layer color setting the color combo
 * shows and edits. Export writes a key/value text to a .dat file; import parses such a file,
 * converts each value by the type of the existing setting, saves it and reruns LoadForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using TalnoLor.Logic.Handlers;
using System.IO;
using TalnoLor.Logic.Extensions;
namespace TalnoLor
{
    public partial class FormSettings : Form
    {
        /// <summary>
        /// Builds the designer controls first and then sets the window icon from the project
        /// resources; the controls are filled later by the Load event, not here.
        /// </summary>
        public FormSettings()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Load handler wired in InitializeComponent; the real work sits in LoadForm so that
        /// btnImport_Click can rerun the same step after an import.
        /// </summary>
        private void ParametersForm_Load(object sender, EventArgs e)
        {
            LoadForm();
        }

        /// <summary>
        /// LoadForm runs at first load and again after every import, so each handler is removed
        /// with -= before its control is written and added back with += afterwards. This leaves
        /// exactly one subscription per control. Without the detach, for example, each assignment
        /// would run tbDigitNumber_TextChanged, which parses the text, saves it and can replace it
        /// with its fallback value.
        /// </summary>
        private void LoadForm()
        {
            // The license line is set only when the remaining days text is present; otherwise
            // lblLicenseInfo keeps its empty designer text.
            if (!string.IsNullOrWhiteSpace(TalnoLorPlugIn.remainingDays))
            {
                // Any license type other than exactly "PCLicense" gets the floating-license
                // wording.
                if (TalnoLorPlugIn.licenseType == "PCLicense")
                {
                    lblLicenseInfo.Text = "PC-based license remaining days: " + TalnoLorPlugIn.remainingDays;
                }
                else
                {
                    lblLicenseInfo.Text = "Floating license remaining days(Gets Renewed In 2-3 Weeks): " + TalnoLorPlugIn.remainingDays;
                }
            }
            // gbSheetLayer is hidden by the designer; it is shown only when
            // csDbConfig.companyCodeID is 0, and nothing here hides it again.
            if (csDbConfig.companyCodeID == 0) gbSheetLayer.Visible = true;
            // These three read-only labels have no handlers, so they need no detach.
            lblPluginVer.Text = Properties.Settings.Default.fixedVersion;
            lblMastori.Text = Properties.Settings.Default.mastori.ToString();
            lblProject.Text = Properties.Settings.Default.activeproject;
            // Text boxes and the name-format combo are detached in one block; tbThkDirMarkerW and
            // tbThkDirMarkerH are detached later, together with the checkboxes, because their text
            // is written in that later block.
            tbAutoUnrollTol.TextChanged -= tbAutoUnrollTol_TextChanged;
            tbPltWidth.TextChanged -= tbPltWidth_TextChanged;
            tbPltHeight.TextChanged -= tbPltHeight_TextChanged;
            tbPltOffset.TextChanged -= tbPltOffset_TextChanged;
            tbScaleList.TextChanged -= tbScaleList_TextChanged;
            tbAddDirMarkerMinLength.TextChanged -= tbAddDirMarkerMinLength_TextChanged;
            tbAddTextMarkerMinLength.TextChanged -= tbAddTextMarkerMinLength_TextChanged;
            tbAreaThresholdForDirMarkers.TextChanged -= tbAreaThresholdForDirMarkers_TextChanged;
            tbSpaceBetweenUnrolledParts.TextChanged -= tbSpaceBetweenUnrolledParts_TextChanged;
            tbDigitNumber.TextChanged -= tbDigitNumber_TextChanged;
            cbUnrollPartNameFormat.SelectedIndexChanged -= cbUnrollPartNameFormat_SelectedIndexChanged;
            tbDirMarkerLength.TextChanged -= tbDirMarkerLength_TextChanged;
            tbLiveTextHeight.TextChanged -= tbLiveTextHeight_TextChanged;
            rtbSheetDefaultNotes.TextChanged -= rtbSheetDefaultNotes_TextChanged;

            tbDigitNumber.Text = Properties.Settings.Default.partNumberDigitCount.ToString();
            // Written with the invariant culture so the text uses "." as the decimal separator,
            // which is what double.Parse with the invariant culture in tbAutoUnrollTol_TextChanged
            // reads back; 0.25 shows as "0.25" even under a culture that writes "0,25".
            tbAutoUnrollTol.Text = Properties.Settings.Default.autoUnrollTolerance.ToString(CultureInfo.InvariantCulture);
            tbPltWidth.Text = Properties.Settings.Default.plateWidth.ToString();
            tbPltHeight.Text = Properties.Settings.Default.plateHeight.ToString();
            tbPltOffset.Text = Properties.Settings.Default.plateOffset.ToString();
            tbScaleList.Text = Properties.Settings.Default.LayoutScaleList;
            tbAddDirMarkerMinLength.Text = Properties.Settings.Default.minLenForAddingDirToMarkerCrv.ToString(CultureInfo.InvariantCulture);
            tbAddTextMarkerMinLength.Text = Properties.Settings.Default.minLenForAddingTextToMarkerCrv.ToString(CultureInfo.InvariantCulture);
            tbAreaThresholdForDirMarkers.Text = Properties.Settings.Default.dirMarkerAreaThreshold.ToString(CultureInfo.InvariantCulture);
            tbSpaceBetweenUnrolledParts.Text = Properties.Settings.Default.spaceBetweenUnrolledParts.ToString();
            // Setting Text selects the matching list item when the stored value is one of the
            // three formats; the save handler is detached so this selection is not stored again.
            cbUnrollPartNameFormat.Text = Properties.Settings.Default.unrolledPlateTextFormat;
            tbDirMarkerLength.Text = Properties.Settings.Default.dirMarkerLength.ToStr();
            tbLiveTextHeight.Text = Properties.Settings.Default.LiveTextHeight.ToStr();
            rtbSheetDefaultNotes.Text = Properties.Settings.Default.sheetDefaultNotes;

            // Each handler was removed exactly once above, so this += restores a single
            // subscription whatever the order.
            tbDigitNumber.TextChanged += tbDigitNumber_TextChanged;
            tbAutoUnrollTol.TextChanged += tbAutoUnrollTol_TextChanged;
            tbPltWidth.TextChanged += tbPltWidth_TextChanged;
            tbPltHeight.TextChanged += tbPltHeight_TextChanged;
            tbPltOffset.TextChanged += tbPltOffset_TextChanged;
            tbScaleList.TextChanged += tbScaleList_TextChanged;
            tbAddDirMarkerMinLength.TextChanged += tbAddDirMarkerMinLength_TextChanged;
            tbAddTextMarkerMinLength.TextChanged += tbAddTextMarkerMinLength_TextChanged;
            tbAreaThresholdForDirMarkers.TextChanged += tbAreaThresholdForDirMarkers_TextChanged;
            tbSpaceBetweenUnrolledParts.TextChanged += tbSpaceBetweenUnrolledParts_TextChanged;
            cbUnrollPartNameFormat.SelectedIndexChanged += cbUnrollPartNameFormat_SelectedIndexChanged;
            tbDirMarkerLength.TextChanged += tbDirMarkerLength_TextChanged;
            tbLiveTextHeight.TextChanged += tbLiveTextHeight_TextChanged;
            rtbSheetDefaultNotes.TextChanged += rtbSheetDefaultNotes_TextChanged;

            // Only rbMetric has a CheckedChanged handler. rbImperial is in the same group box, so
            // checking either button changes rbMetric.Checked, and that one handler covers both.
            // It is detached here because the handler also calls csFormHandler.ResetCaches.
            rbMetric.CheckedChanged -= rbMetric_CheckedChanged;
            // rbGPLayer_CheckedChanged stays attached during this step, so changing the checked
            // button here can run it and save the layer option again. Any stored value other than
            // "Valvivel" checks the second button.
            if (Properties.Settings.Default.createSheetLayerOption == "Valvivel") rbGPLayerValvivel.Checked = true;
            else rbGPLayerVelvevio.Checked = true;

            // Any stored value other than "Metric" selects Imperial.
            if (Properties.Settings.Default.measurementSystem == "Metric") rbMetric.Checked = true;
            else rbImperial.Checked = true;
            rbMetric.CheckedChanged += rbMetric_CheckedChanged;

            // The checkbox handlers are detached for the same reason as the text boxes. The
            // Enabled side effects that those handlers would apply are set directly below from the
            // stored values.
            cbConvertSt42s.CheckedChanged -= cbConvertSt42s_CheckedChanged;
            cbGetPartsMinX.CheckedChanged -= cbGetPartsMinX_CheckedChanged;
            cbPartID4Digit.CheckedChanged -= cbPartID4Digit_CheckedChanged;
            cbWarnAtDeleteLighteningHole.CheckedChanged -= cbWarnAtDeleteLighteningHole_CheckedChanged;
            cbAddAssemblyToPartListReport.CheckedChanged -= cbAddAssemblyToPartListReport_CheckedChanged;
            cbAddDestinationToPartListReport.CheckedChanged -= cbAddDestinationToPartListReport_CheckedChanged;
            cbWorkmanLeft.CheckedChanged -= cbWorkmanLeft_CheckedChanged;
            cbControlPartPlateSize.CheckedChanged -= cbControlPartPlateSize_CheckedChanged;
            cbPartListReportDocument.CheckedChanged -= cbPartListReportDocument_CheckedChanged;
            cbPartListReportAsmDesc.CheckedChanged -= cbPartListReportAsmDesc_CheckedChanged;
            cbShowProjectInfoLiveText.CheckedChanged -= cbShowProjectInfoLiveText_CheckedChanged;
            cbAddDirToFrameMarkersOfStiffeners.CheckedChanged -= cbAddDirToFrameMarkersOfStiffeners_CheckedChanged;
            cbUseNameAtDefinePart.CheckedChanged -= cbUseNameAtDefinePart_CheckedChanged;
            cbDirMarkerLengthAuto.CheckedChanged -= cbDirMarkerLengthAuto_CheckedChanged;
            cbAddBlockToCustomName2Ds.CheckedChanged -= cbAddBlockToCustomName2Ds_CheckedChanged;
            cbConstantThkDirMarkerLength.CheckedChanged -= cbConstantThkDirMarkerLength_CheckedChanged;
            tbThkDirMarkerW.TextChanged -= tbThkDirMarkerW_TextChanged;
            tbThkDirMarkerH.TextChanged -= tbThkDirMarkerH_TextChanged;

            cbConvertSt42s.Checked = Properties.Settings.Default.convertSt42toAGradeAtSheet;
            cbGetPartsMinX.Checked = Properties.Settings.Default.placeWithMinX;
            cbPartID4Digit.Checked = Properties.Settings.Default.partId4Digit;
            // The Enabled states mirror the checkbox handlers, which do not run during loading:
            // the digit count box follows partId4Digit, the live text height box follows
            // ShowLiveInfoText, and the manual marker length box is enabled only when auto is off.
            tbDigitNumber.Enabled = Properties.Settings.Default.partId4Digit;
            cbWarnAtDeleteLighteningHole.Checked = Properties.Settings.Default.warnAtDeleteLighteningHole;
            cbAddAssemblyToPartListReport.Checked = Properties.Settings.Default.AddAssemblyToPartListReport;
            cbAddDestinationToPartListReport.Checked = Properties.Settings.Default.AddDestinationToPartListReport;
            cbWorkmanLeft.Checked = Properties.Settings.Default.AddWorkmanLeftToPartListReport;
            cbControlPartPlateSize.Checked = Properties.Settings.Default.ControlPlateSizeOnDefineEdit;
            cbPartListReportDocument.Checked = Properties.Settings.Default.AddDocumentToPartListReport;
            cbPartListReportAsmDesc.Checked = Properties.Settings.Default.AddAsmDescToPartListReport;
            cbShowProjectInfoLiveText.Checked = Properties.Settings.Default.ShowLiveInfoText;
            cbAddDirToFrameMarkersOfStiffeners.Checked = Properties.Settings.Default.AddDirToFrameMarkersOfStiffeners;
            cbUseNameAtDefinePart.Checked = Properties.Settings.Default.UseNameAtDefinePart;
            tbLiveTextHeight.Enabled = Properties.Settings.Default.ShowLiveInfoText;
            cbDirMarkerLengthAuto.Checked = Properties.Settings.Default.dirMarkerLengthAuto;
            cbAddBlockToCustomName2Ds.Checked = Properties.Settings.Default.AddBlockToCustomName2Ds;
            tbDirMarkerLength.Enabled = !Properties.Settings.Default.dirMarkerLengthAuto;

            // The width, height and offset boxes are enabled together, only while part size
            // control is on.
            tbPltWidth.Enabled = Properties.Settings.Default.ControlPlateSizeOnDefineEdit;
            tbPltHeight.Enabled = Properties.Settings.Default.ControlPlateSizeOnDefineEdit;
            tbPltOffset.Enabled = Properties.Settings.Default.ControlPlateSizeOnDefineEdit;

            cbConstantThkDirMarkerLength.Checked = Properties.Settings.Default.constantThkDirMarkerLength;
            tbThkDirMarkerW.Enabled = Properties.Settings.Default.constantThkDirMarkerLength;
            tbThkDirMarkerH.Enabled = Properties.Settings.Default.constantThkDirMarkerLength;
            // W and H are written while their handlers are detached, so the stored numbers are not
            // converted and saved back.
            tbThkDirMarkerW.Text = Properties.Settings.Default.thkDirMarkerW.ToStr();
            tbThkDirMarkerH.Text = Properties.Settings.Default.thkDirMarkerH.ToStr();

            cbConvertSt42s.CheckedChanged += new EventHandler(cbConvertSt42s_CheckedChanged);
            cbGetPartsMinX.CheckedChanged += new EventHandler(cbGetPartsMinX_CheckedChanged);
            cbPartID4Digit.CheckedChanged += new EventHandler(cbPartID4Digit_CheckedChanged);
            cbWarnAtDeleteLighteningHole.CheckedChanged += new EventHandler(cbWarnAtDeleteLighteningHole_CheckedChanged);
            cbAddAssemblyToPartListReport.CheckedChanged += new EventHandler(cbAddAssemblyToPartListReport_CheckedChanged);
            cbAddDestinationToPartListReport.CheckedChanged += new EventHandler(cbAddDestinationToPartListReport_CheckedChanged);
            cbWorkmanLeft.CheckedChanged += new EventHandler(cbWorkmanLeft_CheckedChanged);
            cbControlPartPlateSize.CheckedChanged += new EventHandler(cbControlPartPlateSize_CheckedChanged);
            cbPartListReportDocument.CheckedChanged += new EventHandler(cbPartListReportDocument_CheckedChanged);
            cbPartListReportAsmDesc.CheckedChanged += new EventHandler(cbPartListReportAsmDesc_CheckedChanged);
            cbShowProjectInfoLiveText.CheckedChanged += new EventHandler(cbShowProjectInfoLiveText_CheckedChanged);
            cbAddDirToFrameMarkersOfStiffeners.CheckedChanged += new EventHandler(cbAddDirToFrameMarkersOfStiffeners_CheckedChanged);
            cbUseNameAtDefinePart.CheckedChanged += new EventHandler(cbUseNameAtDefinePart_CheckedChanged);
            cbDirMarkerLengthAuto.CheckedChanged += new EventHandler(cbDirMarkerLengthAuto_CheckedChanged);
            cbAddBlockToCustomName2Ds.CheckedChanged += new EventHandler(cbAddBlockToCustomName2Ds_CheckedChanged);
            cbConstantThkDirMarkerLength.CheckedChanged += new EventHandler(cbConstantThkDirMarkerLength_CheckedChanged);
            tbThkDirMarkerW.TextChanged += new EventHandler(tbThkDirMarkerW_TextChanged);
            tbThkDirMarkerH.TextChanged += new EventHandler(tbThkDirMarkerH_TextChanged);

            // The color combos are filled last; LoadColorCbs selects the first layer, which moves
            // the color combo to that layer's stored color.
            LoadColorCbs();

            // Refreshes the live info text once the controls match the stored settings.
            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
        }
        /// <summary>
        /// Fills both color combos with the same list of names and sets their first selections
        /// while their save handlers are detached.
        /// </summary>
        private void LoadColorCbs()
        {
            cbLayerColor.SelectedIndexChanged -= cbLayerColor_SelectedIndexChanged;
            cbNavTextColor.SelectedIndexChanged -= cbNavTextColor_SelectedIndexChanged;
            Type type = typeof(Color);
            // DeclaredOnly, Static and Public return the static properties declared on Color
            // itself, which are its named colors such as Red, in the order reflection returns
            // them. The same names go into both combos, so an index means the same color in each.
            PropertyInfo[] colorProperties = type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public);
            foreach (PropertyInfo p in colorProperties)
            {
                cbLayerColor.Items.Add(p.Name);
                cbNavTextColor.Items.Add(p.Name);
            }
            // cbLayerName's handler is still attached, so this selection runs
            // cbLayerName_SelectedIndexChanged, which moves cbLayerColor to the first layer's
            // stored color without saving it.
            cbLayerName.SelectedIndex = 0;
            // Setting Text to the stored color's Name selects the matching item; the save handler
            // is detached, so navTextColor is not written back.
            cbNavTextColor.Text = Properties.Settings.Default.navTextColor.Name;
            cbLayerColor.SelectedIndexChanged += new EventHandler(cbLayerColor_SelectedIndexChanged);
            cbNavTextColor.SelectedIndexChanged += new EventHandler(cbNavTextColor_SelectedIndexChanged);
        }
        /// <summary>
        /// Owner-draw handler for both color combos. It writes the item's color name in black at
        /// the left of the item bounds and fills a swatch of that color starting 110 pixels from
        /// the left edge. For bounds X=0, Y=20, Width=142, Height=21, the swatch is X=110, Y=25,
        /// Width=132, Height=11.
        /// </summary>
        private void cbLeaderColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            //assumes item height is large enough to show text
            Graphics g = e.Graphics;
            Rectangle rect = e.Bounds;

            // Index is -1 when the combo paints with no item, and nothing is drawn then.
            if (e.Index >= 0)
            {
                string n = ((ComboBox)sender).Items[e.Index].ToString();
                Font f = new Font("Arial", 9, FontStyle.Regular);
                // Each item string is a property name taken from Color, so Color.FromName turns it
                // back into that named color.
                Color c = Color.FromName(n);
                Brush b = new SolidBrush(c);
                g.DrawString(n, f, Brushes.Black, rect.X, rect.Top);
                g.FillRectangle(b, rect.X + 110, rect.Y + 5, rect.Width - 10, rect.Height - 10);
            }
        }
        /// <summary>
        /// Every checkbox handler in this form follows the same pattern: copy Checked into one
        /// setting and call Save at once. There is no separate apply step, and closing the window
        /// discards nothing.
        /// </summary>
        private void cbConvertSt42s_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.convertSt42toAGradeAtSheet = cbConvertSt42s.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Parses with the invariant culture, so the decimal separator is ".". Text that does not
        /// parse, such as an empty box, throws; the exception is swallowed and the stored tolerance
        /// stays unchanged.
        /// </summary>
        private void tbAutoUnrollTol_TextChanged(object sender, EventArgs e)
        {
            try
            {
                double val = double.Parse(tbAutoUnrollTol.Text, CultureInfo.InvariantCulture);
                // Values above 0.5 are clamped: typing "0.8" turns the text into "0.5" and saves
                // 0.5. Values of 0.5 or lower, including negatives, are saved as typed.
                if (val > 0.5)
                {
                    // The handler is removed while "0.5" is written, so the assignment does not
                    // re-enter this method; it is added back right after.
                    tbAutoUnrollTol.TextChanged -= tbAutoUnrollTol_TextChanged;
                    tbAutoUnrollTol.Text = "0.5";
                    val = 0.5;
                    tbAutoUnrollTol.TextChanged += tbAutoUnrollTol_TextChanged;
                }
                Properties.Settings.Default.autoUnrollTolerance = val;
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        private void label9_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by both layer radio buttons. CheckedChanged fires for the button being unchecked
        /// as well as the one being checked, so one switch runs this twice; each run reads the
        /// current state and saves the same value.
        /// </summary>
        private void rbGPLayer_CheckedChanged(object sender, EventArgs e)
        {
            string selected = "Valvivel";
            if (rbGPLayerVelvevio.Checked) selected = "Velvevio";

            Properties.Settings.Default.createSheetLayerOption = selected;
            Properties.Settings.Default.Save();
        }

        private void label11_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Convert.ToInt32 uses the current culture. Empty, fractional ("12.5") or out-of-range
        /// text throws and is ignored, so the last whole-number width stays stored while the box
        /// shows the typed text.
        /// </summary>
        private void tbPltWidth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.plateWidth = Convert.ToInt32(tbPltWidth.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same whole-number rule as the width: text that does not parse leaves plateHeight
        /// unchanged.
        /// </summary>
        private void tbPltHeight_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.plateHeight = Convert.ToInt32(tbPltHeight.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Stores the minimum-X placement flag immediately.
        /// </summary>
        private void cbGetPartsMinX_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.placeWithMinX = cbGetPartsMinX.Checked;
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// Saves the chosen color into the per-layer setting for the layer currently shown in
        /// cbLayerName. A layer name outside the eighteen cases stores nothing, but Save still
        /// runs. The case strings must match the items of the designer's layer list exactly.
        /// </summary>
        private void cbLayerColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cbName = cbLayerName.Text;
            switch (cbName)
            {
                case "Bracket": Properties.Settings.Default.layerBracketColor = Color.FromName(cbLayerColor.Text); break;
                case "Flatbar": Properties.Settings.Default.layerFlatbarColor = Color.FromName(cbLayerColor.Text); break;
                case "FlatbarFB": Properties.Settings.Default.layerFlatbarFBColor = Color.FromName(cbLayerColor.Text); break;
                case "Frame": Properties.Settings.Default.layerFrameColor = Color.FromName(cbLayerColor.Text); break;
                case "Girder": Properties.Settings.Default.layerGirderColor = Color.FromName(cbLayerColor.Text); break;
                case "Outfitting": Properties.Settings.Default.layerOutfittingColor = Color.FromName(cbLayerColor.Text); break;
                case "Deck": Properties.Settings.Default.layerDeckColor = Color.FromName(cbLayerColor.Text); break;
                case "Shellplate": Properties.Settings.Default.layerShellplateColor = Color.FromName(cbLayerColor.Text); break;
                case "Tanktop": Properties.Settings.Default.layerTanktopColor = Color.FromName(cbLayerColor.Text); break;
                case "Superstructure": Properties.Settings.Default.layerSuperstructureColor = Color.FromName(cbLayerColor.Text); break;
                case "StiffenerFB": Properties.Settings.Default.layerStiffenerFBColor = Color.FromName(cbLayerColor.Text); break;
                case "StiffenerHPAndEtc": Properties.Settings.Default.layerStiffenerHPAndEtcColor = Color.FromName(cbLayerColor.Text); break;
                case "Stringer": Properties.Settings.Default.layerStringerColor = Color.FromName(cbLayerColor.Text); break;
                case "Collarplate": Properties.Settings.Default.layerCollarplateColor = Color.FromName(cbLayerColor.Text); break;
                case "Flange": Properties.Settings.Default.layerFlangeColor = Color.FromName(cbLayerColor.Text); break;
                case "Stair": Properties.Settings.Default.layerStairColor = Color.FromName(cbLayerColor.Text); break;
                case "Miscellaneous": Properties.Settings.Default.layerMiscellaneousColor = Color.FromName(cbLayerColor.Text); break;
                case "Bulkhead": Properties.Settings.Default.layerBulkheadColor = Color.FromName(cbLayerColor.Text); break;
                default: break;
            }
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Shows the stored color of the newly chosen layer. The color save handler is detached, so
        /// moving the color selection here does not write the color back into the layer it was just
        /// read from.
        /// </summary>
        private void cbLayerName_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbLayerColor.SelectedIndexChanged -= cbLayerColor_SelectedIndexChanged;
            // Clears the selected part of the color combo's edit text before the new index is set.
            cbLayerColor.SelectedText = "";
            var cbName = cbLayerName.Text;
            switch (cbName)
            {
                case "Bracket": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerBracketColor); break;
                case "Flatbar": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerFlatbarColor); break;
                case "FlatbarFB": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerFlatbarFBColor); break;
                case "Frame": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerFrameColor); break;
                case "Girder": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerGirderColor); break;
                case "Outfitting": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerOutfittingColor); break;
                case "Deck": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerDeckColor); break;
                case "Shellplate": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerShellplateColor); break;
                case "Tanktop": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerTanktopColor); break;
                case "Superstructure": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerSuperstructureColor); break;
                case "StiffenerFB": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerStiffenerFBColor); break;
                case "StiffenerHPAndEtc": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerStiffenerHPAndEtcColor); break;
                case "Stringer": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerStringerColor); break;
                case "Collarplate": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerCollarplateColor); break;
                case "Flange": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerFlangeColor); break;
                case "Stair": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerStairColor); break;
                case "Miscellaneous": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerMiscellaneousColor); break;
                case "Bulkhead": cbLayerColor.SelectedIndex = getColorIndex(Properties.Settings.Default.layerBulkheadColor); break;
                default: break;
            }
            // The same method was removed above, so adding this new delegate leaves one
            // subscription.
            cbLayerColor.SelectedIndexChanged += new EventHandler(cbLayerColor_SelectedIndexChanged);
        }

        /// <summary>
        /// Linear search for the first item whose text equals the color's Name. A color with no
        /// match, such as one built from ARGB values, whose Name is a hex string, falls back to
        /// index 0, the first name in the list.
        /// </summary>
        private int getColorIndex(Color layerColor)
        {
            for (int i = 0; i < cbLayerColor.Items.Count; i++)
            {
                if (cbLayerColor.Items[i] as string == layerColor.Name)
                    return i;
            }
            return 0;
        }
        /// <summary>
        /// Stores the navigation text color looked up by the selected name.
        /// </summary>
        private void cbNavTextColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.navTextColor = Color.FromName(cbNavTextColor.Text);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Same whole-number rule as the plate width; bad text leaves the stored spacing unchanged.
        /// </summary>
        private void tbSpaceBetweenUnrolledParts_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.spaceBetweenUnrolledParts = Convert.ToInt32(tbSpaceBetweenUnrolledParts.Text);
                Properties.Settings.Default.Save();
            }
            catch { }
        }

        /// <summary>
        /// Opens the user manual by starting an external process with the manual's address as its
        /// argument.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            Process.Start("chrome.exe", "https://docs.example/books/user-manual");
        }

        /// <summary>
        /// Attaches the "User Manual" tooltip to the info picture when the pointer rests on it.
        /// </summary>
        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            var tp = new ToolTip();
            tp.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Enables the digit count box only while the fixed-digit option is on, then saves the
        /// flag; LoadForm applies the same Enabled rule at load.
        /// </summary>
        private void cbPartID4Digit_CheckedChanged(object sender, EventArgs e)
        {
            tbDigitNumber.Enabled = cbPartID4Digit.Checked;
            Properties.Settings.Default.partId4Digit = cbPartID4Digit.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores whether a warning comes before the delete-lightening-hole command.
        /// </summary>
        private void cbWarnAtDeleteLighteningHole_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.warnAtDeleteLighteningHole = cbWarnAtDeleteLighteningHole.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores the digit count as a whole number, parsed with the invariant culture. On text
        /// that does not parse, such as an empty box or "a", the box is reset to "4" and 4 is
        /// saved.
        /// </summary>
        private void tbDigitNumber_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbDigitNumber.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.partNumberDigitCount = val;
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                // This assignment raises TextChanged again while the handler is attached. That
                // nested run parses "4" and saves it, then this branch saves the same value, so
                // the box cannot be left empty.
                tbDigitNumber.Text = "4";
                int val = Convert.ToInt32(tbDigitNumber.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.partNumberDigitCount = val;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Same whole-number rule as the plate width; plateOffset keeps its last parsed value when
        /// the text is bad.
        /// </summary>
        private void tbPltOffset_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.plateOffset = Convert.ToInt32(tbPltOffset.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the flag for the optional Assembly column of the part list report.
        /// </summary>
        private void cbAddAssemblyToPartListReport_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddAssemblyToPartListReport = cbAddAssemblyToPartListReport.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores the flag for the optional Destination column.
        /// </summary>
        private void cbAddDestinationToPartListReport_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddDestinationToPartListReport = cbAddDestinationToPartListReport.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores the flag for the optional Workman Left Side column.
        /// </summary>
        private void cbWorkmanLeft_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddWorkmanLeftToPartListReport = cbWorkmanLeft.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The scale list is stored exactly as typed, with no parsing here; the label asks for
        /// values separated by "-".
        /// </summary>
        private void tbScaleList_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.LayoutScaleList = tbScaleList.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Whole-number parse with the invariant culture; bad text is ignored and the stored
        /// minimum keeps its last value. The text-marker and area-threshold handlers below follow
        /// the same rule.
        /// </summary>
        private void tbAddDirMarkerMinLength_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.minLenForAddingDirToMarkerCrv = Convert.ToInt32(tbAddDirMarkerMinLength.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        private void tbAddTextMarkerMinLength_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.minLenForAddingTextToMarkerCrv = Convert.ToInt32(tbAddTextMarkerMinLength.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        private void tbAreaThresholdForDirMarkers_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.dirMarkerAreaThreshold = Convert.ToInt32(tbAreaThresholdForDirMarkers.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.Save();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Saves the flag, then enables or disables the width, height and offset boxes together to
        /// match it.
        /// </summary>
        private void cbControlPartPlateSize_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ControlPlateSizeOnDefineEdit = cbControlPartPlateSize.Checked;
            Properties.Settings.Default.Save();
            tbPltWidth.Enabled = cbControlPartPlateSize.Checked;
            tbPltHeight.Enabled = cbControlPartPlateSize.Checked;
            tbPltOffset.Enabled = cbControlPartPlateSize.Checked;
        }

        /// <summary>
        /// Also covers switching to Imperial, because unchecking rbMetric raises this event. It
        /// stores "Metric" or "Imperial" and saves before it calls csFormHandler.ResetCaches.
        /// </summary>
        private void rbMetric_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.measurementSystem = rbMetric.Checked ? "Metric" : "Imperial";
            Properties.Settings.Default.Save();
            csFormHandler.ResetCaches();
        }

        /// <summary>
        /// Fires when a list item is selected and stores its text, for example "BlockAndNumber".
        /// </summary>
        private void cbUnrollPartNameFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.unrolledPlateTextFormat = cbUnrollPartNameFormat.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Converts with the ToNum extension; any exception is swallowed and the stored length
        /// stays as it was.
        /// </summary>
        private void tbDirMarkerLength_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings.Default.dirMarkerLength = tbDirMarkerLength.Text.ToNum();
                Properties.Settings.Default.Save();
            }
            catch { }
        }

        /// <summary>
        /// Stores the flag for the optional Document column.
        /// </summary>
        private void cbPartListReportDocument_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddDocumentToPartListReport = cbPartListReportDocument.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Collects the values and builds the file text before asking for a folder; cancelling the
        /// dialog writes nothing. The file name carries the current day in dd.MM.yyyy form, so a
        /// second export on the same day into the same folder replaces the first, because
        /// File.WriteAllText overwrites an existing file.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Save dictionary to a .dat file
            var keyValuePairs = GetSettingValuePairs();
            var contentToFile = BuildSettingsContent(keyValuePairs);
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Select folder to save .dat file";
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    string folderPath = folderDialog.SelectedPath;
                    string filePath = Path.Combine(folderPath, "TalnoLor_Settings_" + DateTime.Now.ToString("dd.MM.yyyy") + ".dat");
                    File.WriteAllText(filePath, contentToFile);
                    MessageBox.Show("File saved to: " + filePath);
                }
            }
        }
        /// <summary>
        /// Joins each pair as key, "#EQTO#", value, "#SETSEP#", with no line breaks. A true
        /// placeWithMinX gives "placeWithMinX#EQTO#True#SETSEP#", and an empty dictionary gives an
        /// empty string. GetKeyValuePairsFromContent splits this format back apart.
        /// </summary>
        private string BuildSettingsContent(Dictionary<string,string> keyValuePairs)
        {
            string content = "";
            foreach (var keyValue in keyValuePairs)
            {
                content += keyValue.Key + "#EQTO#" + keyValue.Value + "#SETSEP#";
            }
            return content;
        }
        // - Retrieve all setting values
        private Dictionary<string, string> GetSettingValuePairs()
        {
            // Each key equals the name of a setting property, because UpdateSettingsFromPairs
            // indexes Properties.Settings.Default by key on import; a key that names no setting is
            // logged there as a failed import.
            var keyValuePairs = new Dictionary<string, string>();
            // Booleans are written with bool.ToString as "True" or "False", which bool.Parse reads
            // back on import.
            keyValuePairs.Add("convertSt42toAGradeAtSheet",cbConvertSt42s.Checked.ToString());
            keyValuePairs.Add("placeWithMinX", cbGetPartsMinX.Checked.ToString());
            keyValuePairs.Add("warnAtDeleteLighteningHole", cbWarnAtDeleteLighteningHole.Checked.ToString());
            keyValuePairs.Add("partId4Digit", cbPartID4Digit.Checked.ToString());
            keyValuePairs.Add("partNumberDigitCount", tbDigitNumber.Text.ToInt().ToStr());
            keyValuePairs.Add("ControlPlateSizeOnDefineEdit", cbControlPartPlateSize.Checked.ToString());
            keyValuePairs.Add("ShowLiveInfoText", cbShowProjectInfoLiveText.Checked.ToString());
            keyValuePairs.Add("AddDirToFrameMarkersOfStiffeners", cbAddDirToFrameMarkersOfStiffeners.Checked.ToString());
            keyValuePairs.Add("UseNameAtDefinePart", cbUseNameAtDefinePart.Checked.ToString());
            keyValuePairs.Add("AddAssemblyToPartListReport", cbAddAssemblyToPartListReport.Checked.ToString());
            keyValuePairs.Add("AddWorkmanLeftToPartListReport", cbWorkmanLeft.Checked.ToString());
            keyValuePairs.Add("AddDestinationToPartListReport", cbAddDestinationToPartListReport.Checked.ToString());
            keyValuePairs.Add("AddBlockToCustomName2Ds", cbAddBlockToCustomName2Ds.Checked.ToString());
            keyValuePairs.Add("AddDocumentToPartListReport", cbPartListReportDocument.Checked.ToString());
            keyValuePairs.Add("AddAsmDescToPartListReport", cbPartListReportAsmDesc.Checked.ToString());
            // Written as "Metric" or "Imperial", the same strings that rbMetric_CheckedChanged
            // stores.
            keyValuePairs.Add("measurementSystem", rbMetric.Checked ? "Metric" : "Imperial");
            keyValuePairs.Add("LayoutScaleList", tbScaleList.Text);
            keyValuePairs.Add("minLenForAddingDirToMarkerCrv", tbAddDirMarkerMinLength.Text.ToInt().ToStr());
            keyValuePairs.Add("minLenForAddingTextToMarkerCrv", tbAddTextMarkerMinLength.Text.ToInt().ToStr());
            keyValuePairs.Add("dirMarkerAreaThreshold", tbAreaThresholdForDirMarkers.Text.ToInt().ToStr());
            keyValuePairs.Add("LiveTextHeight", tbLiveTextHeight.Text.ToInt().ToStr());
            // The navigation color is taken from the combo text, a color name that Color.FromName
            // reads back on import.
            keyValuePairs.Add("navTextColor", cbNavTextColor.Text);
            keyValuePairs.Add("sheetDefaultNotes", rtbSheetDefaultNotes.Text);

            // Per-layer colors come from the stored settings, not from the controls, because the
            // color combo shows only one layer at a time. They are written by Name, so a named
            // color comes back through Color.FromName.
            keyValuePairs.Add("layerBracketColor", Properties.Settings.Default.layerBracketColor.Name);
            keyValuePairs.Add("layerFlatbarColor", Properties.Settings.Default.layerFlatbarColor.Name);
            keyValuePairs.Add("layerFlatbarFBColor", Properties.Settings.Default.layerFlatbarFBColor.Name);
            keyValuePairs.Add("layerFrameColor", Properties.Settings.Default.layerFrameColor.Name);
            keyValuePairs.Add("layerGirderColor", Properties.Settings.Default.layerGirderColor.Name);
            keyValuePairs.Add("layerOutfittingColor", Properties.Settings.Default.layerOutfittingColor.Name);
            keyValuePairs.Add("layerDeckColor", Properties.Settings.Default.layerDeckColor.Name);
            keyValuePairs.Add("layerShellplateColor", Properties.Settings.Default.layerShellplateColor.Name);
            keyValuePairs.Add("layerTanktopColor", Properties.Settings.Default.layerTanktopColor.Name);
            keyValuePairs.Add("layerSuperstructureColor", Properties.Settings.Default.layerSuperstructureColor.Name);
            keyValuePairs.Add("layerStiffenerFBColor", Properties.Settings.Default.layerStiffenerFBColor.Name);
            keyValuePairs.Add("layerStiffenerHPAndEtcColor", Properties.Settings.Default.layerStiffenerHPAndEtcColor.Name);
            keyValuePairs.Add("layerStringerColor", Properties.Settings.Default.layerStringerColor.Name);
            keyValuePairs.Add("layerCollarplateColor", Properties.Settings.Default.layerCollarplateColor.Name);
            keyValuePairs.Add("layerFlangeColor", Properties.Settings.Default.layerFlangeColor.Name);
            keyValuePairs.Add("layerStairColor", Properties.Settings.Default.layerStairColor.Name);
            keyValuePairs.Add("layerMiscellaneousColor", Properties.Settings.Default.layerMiscellaneousColor.Name);
            keyValuePairs.Add("layerBulkheadColor", Properties.Settings.Default.layerBulkheadColor.Name);

            keyValuePairs.Add("spaceBetweenUnrolledParts", tbSpaceBetweenUnrolledParts.Text.ToInt().ToStr());
            // These values come from the stored settings rather than from their boxes, so a box
            // holding text that failed to parse exports the last value that was saved.
            keyValuePairs.Add("autoUnrollTolerance", Properties.Settings.Default.autoUnrollTolerance.ToStr());
            keyValuePairs.Add("plateWidth", Properties.Settings.Default.plateWidth.ToStr());
            keyValuePairs.Add("plateHeight", Properties.Settings.Default.plateHeight.ToStr());
            keyValuePairs.Add("plateOffset", Properties.Settings.Default.plateOffset.ToStr());
            keyValuePairs.Add("unrolledPlateTextFormat", Properties.Settings.Default.unrolledPlateTextFormat);
            keyValuePairs.Add("dirMarkerLength", Properties.Settings.Default.dirMarkerLength.ToStr());
            keyValuePairs.Add("dirMarkerLengthAuto", Properties.Settings.Default.dirMarkerLengthAuto.ToString());

            return keyValuePairs;
        }
        // Function to select a .dat file from the system
        public static string SelectDatFile()
        {

            // Returns the chosen path, or null when the dialog is cancelled; the using block
            // disposes the dialog in both cases.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Select a .dat file";
                openFileDialog.Filter = "DAT files (*.dat)|*.dat|All files (*.*)|*.*";
                openFileDialog.Multiselect = false; // Only one file will be picked

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    return openFileDialog.FileName;
                }
            }
            return null;
        }

        // Function to read the content of a .dat file
        public static string ReadDatFile(string filePath)
        {
            // Returns null for a null or empty path or for a file that does not exist; otherwise
            // it returns the whole file text.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                return File.ReadAllText(filePath);
            }
            return null;
        }

        /// <summary>
        /// The import order matters: pick a file, parse it, write and save each setting, then rerun
        /// LoadForm so every control shows the imported values. A cancelled dialog only logs "No
        /// file selected.".
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            var filePath = SelectDatFile();
            if(!string.IsNullOrEmpty(filePath))
            {
                var content = ReadDatFile(filePath);
                var keyValuePairs = GetKeyValuePairsFromContent(content);
                UpdateSettingsFromPairs(keyValuePairs);
                LoadForm();
            } else
            {
                csLogger.log("No file selected.");
            }
        }
        /// <summary>
        /// For each pair, the runtime type of the setting's current value picks the conversion:
        /// strings are kept as they are, bools go through bool.Parse, colors through
        /// Color.FromName, ints through ToInt and doubles through ToNum. Other types are left
        /// unchanged. Save runs after every key, so settings imported before a failing key stay
        /// saved.
        /// </summary>
        private void UpdateSettingsFromPairs(Dictionary<string,string> keyValuePairs)
        {
            foreach (var keyValue in keyValuePairs)
            {
                try
                {
                    var type = Properties.Settings.Default[keyValue.Key].GetType();
                    if (typeof(string) == type) Properties.Settings.Default[keyValue.Key] = keyValue.Value; // String
                    if (typeof(bool) == type) Properties.Settings.Default[keyValue.Key] = bool.Parse(keyValue.Value); // Bool
                    if (typeof(System.Drawing.Color) == type) Properties.Settings.Default[keyValue.Key] = System.Drawing.Color.FromName(keyValue.Value); // Color
                    if (typeof(int) == type) Properties.Settings.Default[keyValue.Key] = keyValue.Value.ToInt(); // Int
                    if (typeof(double) == type) Properties.Settings.Default[keyValue.Key] = keyValue.Value.ToNum(); // Double
                    Properties.Settings.Default.Save();
                }
                catch
                {
                    // An unknown key, a null current value or a value that fails to convert, such
                    // as "yes" for a bool, ends up here; the key is logged and the loop moves on
                    // to the next pair.
                    csLogger.log("Failed to import '" + keyValue.Key + "' setting!");
                }
            }
        }
        /// <summary>
        /// Splits on "#SETSEP#" and drops empty pieces, such as the one after the last separator,
        /// then splits each piece on "#EQTO#". A piece without "#EQTO#" is skipped; with more than
        /// one marker, only the first two parts are used. An empty value is kept as "", and
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private Dictionary<string,string> GetKeyValuePairsFromContent(string content)
        {
            var settings = content.Split(new string[] { "#SETSEP#" },StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            foreach (var setting in settings)
            {
                var keyPairString = setting.Split(new string[] { "#EQTO#" }, StringSplitOptions.None);
                if (keyPairString.Length < 2) continue;
                keyValuePairs.Add(keyPairString[0], keyPairString[1]);
            }
            return keyValuePairs;
        }

        /// <summary>
        /// Saves the flag before the live info text is refreshed, then enables the height box only
        /// while the text is shown.
        /// </summary>
        private void cbShowProjectInfoLiveText_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.ShowLiveInfoText = cbShowProjectInfoLiveText.Checked;
            Properties.Settings.Default.Save();
            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            tbLiveTextHeight.Enabled = cbShowProjectInfoLiveText.Checked;
        }

        private void cbPartListReportAsmDesc_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddAsmDescToPartListReport = cbPartListReportAsmDesc.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Parses a whole-number height with the invariant culture, saves it and refreshes the live
        /// text. On bad text the box is reset to "12", which re-enters this handler: the nested run
        /// saves 12 and refreshes, then this branch saves 12 again.
        /// </summary>
        private void tbLiveTextHeight_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(tbLiveTextHeight.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.LiveTextHeight = val;
                Properties.Settings.Default.Save();
                csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            }
            catch (Exception)
            {
                tbLiveTextHeight.Text = "12";
                int val = Convert.ToInt32(tbLiveTextHeight.Text, CultureInfo.InvariantCulture);
                Properties.Settings.Default.LiveTextHeight = val;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// When auto is on, the manual length box is disabled; the stored length itself is kept,
        /// not cleared.
        /// </summary>
        private void cbDirMarkerLengthAuto_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.dirMarkerLengthAuto = cbDirMarkerLengthAuto.Checked;
            Properties.Settings.Default.Save();
            tbDirMarkerLength.Enabled = !cbDirMarkerLengthAuto.Checked;
        }

        /// <summary>
        /// Stores whether frame markers of CNC cut stiffeners and faceplates get a direction.
        /// </summary>
        private void cbAddDirToFrameMarkersOfStiffeners_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddDirToFrameMarkersOfStiffeners = cbAddDirToFrameMarkersOfStiffeners.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores whether Define Part uses the existing object name.
        /// </summary>
        private void cbUseNameAtDefinePart_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.UseNameAtDefinePart = cbUseNameAtDefinePart.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores whether the block name is added to custom named 2D texts.
        /// </summary>
        private void cbAddBlockToCustomName2Ds_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.AddBlockToCustomName2Ds = cbAddBlockToCustomName2Ds.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Only closes the window; every change has already been saved by its own handler.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #region Thickness Direction Marker Length (mm)
        /// <summary>
        /// Enables the W and H boxes together with the flag and saves it; LoadForm applies the same
        /// rule at load.
        /// </summary>
        private void cbConstantThkDirMarkerLength_CheckedChanged(object sender, EventArgs e)
        {
            tbThkDirMarkerW.Enabled = cbConstantThkDirMarkerLength.Checked;
            tbThkDirMarkerH.Enabled = cbConstantThkDirMarkerLength.Checked;
            Properties.Settings.Default.constantThkDirMarkerLength = cbConstantThkDirMarkerLength.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores the marker width, converted with ToNum, on every text change.
        /// </summary>
        private void tbThkDirMarkerW_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.thkDirMarkerW = tbThkDirMarkerW.Text.ToNum();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Stores the marker height, converted with ToNum, on every text change.
        /// </summary>
        private void tbThkDirMarkerH_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.thkDirMarkerH = tbThkDirMarkerH.Text.ToNum();
            Properties.Settings.Default.Save();
        }
        #endregion
        /// <summary>
        /// Stores the notes text as typed, so each edit of the box triggers a Save.
        /// </summary>
        private void rtbSheetDefaultNotes_TextChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.sheetDefaultNotes = rtbSheetDefaultNotes.Text;
            Properties.Settings.Default.Save();
        }
    }
}
