/*
 * Edits brackets already placed in the Rhino document. It reads their stored dimensions, material
 * and placement planes from object user strings and shows them on the tab for their type. As
 * values change it previews rebuilt geometry through a display conduit, and Update rewrites each
 * bracket's part record and geometry. Load first fills every tab with defaults from Settings, then
 * overwrites the tab that matches the first bracket's type and locks the tab control on it. The
 * original objects stay hidden while the dialog is open and are shown again when it closes. The
 * tripping and bottom-support tabs use a create flow: pick reference surfaces in the viewport,
 * preview, then build new brackets and save the inputs back to Settings.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// One instance serves one edit session. It keeps the selected bracket references, the data
    /// parsed from them, and the reference surfaces picked for the create flows. The event handlers
    /// below read and write these shared fields.
    /// </summary>
    public class FormEditBracket : Form
    {
        /// <summary>
        /// The brackets being edited, as passed to the constructor. Load reads type and dimensions
        /// from the first entry only, and placement planes and part IDs from every entry.
        /// Visibility toggling also covers every entry.
        /// </summary>
        private ObjRef[] bracketRefs;
        /// <summary>
        /// Filled by GetNormalBracketData when the first bracket is "Normal", and stays null
        /// otherwise. GetNormalFormData later overwrites its dimensions in place, so the edit
        /// planes and part IDs read at load time survive every preview.
        /// </summary>
        private csNormalBracketFormData normalBracketData;
        /// <summary>
        /// Filled by GetBS2BracketData when the first bracket is "BottomSupportT2", and stays null
        /// otherwise. GetBST2FormData updates it in place, keeping EditPlanes and EditPartIDs
        /// index-aligned for the update loop.
        /// </summary>
        private csBottomSupportFormData bsBracketData;

        /// <summary>
        /// Reference geometry picked for the bottom-support create flow. The first stiffener is
        /// kept as a computed Surface, not an ObjRef. refPartsSelectedBottomSupport requires all
        /// three values to be non-null before brackets are created.
        /// </summary>
        private Surface bottomSupportFirstStfnerSrf;
        private ObjRef bottomSupportSideSrfRef;
        private ObjRef[] bottomSupportSecondStfnerSrfRefs;

        /// <summary>
        /// Selections from btnSelSrfBottomSupportT2_Click. resetRefPartCache clears them together
        /// with the other cached references.
        /// </summary>
        private ObjRef bottomSupportT2SideSrfRef;
        private ObjRef[] bottomSupportT2SecondStfnerSrfRefs;

        /// <summary>
        /// The two surfaces picked in btnSelectSrfParametric_Click. Their intersection curve limits
        /// where placement points can be picked.
        /// </summary>
        private ObjRef normalFirstSrfRef;
        private ObjRef normalSecondSrfRef;

        /// <summary>
        /// Reference geometry for the tripping create flow. The face plate is stored as the Surface
        /// returned by FormAddBracket.GetTrippingBracketFPSurface, derived from the picked brep and
        /// the primary member surface.
        /// </summary>
        private Surface trippingFPSrf;
        private ObjRef trippingSideSrfRef;
        private ObjRef[] trippingStiffenerSrfRefs;
        private PictureBox pbInfo;
        private PictureBox pictureBox5;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Button btnCreateTrippingBracket;
        private Button btnSelSrfTrippingBracket;
        private Label label6;
        private ComboBox cbMaterialTrippingBracket;
        private TextBox tbThicknessTrippingBracket;
        private Label label5;
        private CheckBox cbDefineSolidsTrippingBracket;
        private TextBox tbCTrippingBracket;
        private Label label2;
        private TextBox tbRTrippingBracket;
        private Label label1;
        private PictureBox pictureBox1;
        private TabPage tabPage2;
        private Button btnCreateBottomSupport;
        private TextBox tbBottomSupportE;
        private Label label4;
        private TextBox tbBottomSupportR4;
        private Label label3;
        private TextBox tbBottomSupportR3;
        private Label label27;
        private TextBox tbBottomSupportR2;
        private Label label28;
        private TextBox tbBottomSupportD;
        private Label label29;
        private TextBox tbBottomSupportB;
        private Label label30;
        private TextBox tbBottomSupportR1;
        private Label label31;
        private TextBox tbBottomSupportC;
        private Label label32;
        private TextBox tbBottomSupportA;
        private Label label33;
        private Label label7;
        private ComboBox cbMaterialBottomSupport;
        private TextBox tbThicknessBottomSupport;
        private Label label8;
        private CheckBox cbDefineBottomSupport;
        private Button btnSelSrfBottomSupport;
        private PictureBox pictureBox2;
        private TabPage tabPage3;
        private Button btnUpdateBottomSupportT2;
        private TextBox tbR2BottomSupportT2;
        private Label label23;
        private TextBox tbE2BottomSupportT2;
        private Label label22;
        private TextBox tbCBottomSupportT2;
        private Label label21;
        private TextBox tbE1BottomSupportT2;
        private Label label19;
        private TextBox tbR1BottomSupportT2;
        private Label label20;
        private Label label9;
        private ComboBox cbMaterialBottomSupportT2;
        private TextBox tbThicknessBottomSupportT2;
        private Label label10;
        private TextBox tbBBottomSupportT2;
        private Label label11;
        private TextBox tbABottomSupportT2;
        private Label label12;
        private PictureBox pictureBox3;
        private TabPage tabPage4;
        private Button btnUpdateNormal;
        private TextBox tbR3;
        private Label label26;
        private TextBox tbR2;
        private Label label25;
        private TextBox tbE2;
        private Label label24;
        private TextBox tbB;
        private Label label18;
        private TextBox tbR1;
        private Label label17;
        private Label label13;
        private ComboBox cbMaterialParametric;
        private TextBox tbThicknessParametric;
        private Label label14;
        private TextBox tbE1;
        private Label label15;
        private TextBox tbA;
        private Label label16;
        private PictureBox pictureBox4;
        /// <summary>
        /// Set only while loadFormData writes defaults into the controls. Every formInputsChanged
        /// handler returns early while it is true, so the bulk text assignments do not trigger
        /// previews or Settings saves.
        /// </summary>
        bool isLoading = false;
        /// <summary>
        /// Owned by the designer pattern and disposed in Dispose when not null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The window is placed manually at the last saved position, which
        /// FormAddBracket_FormClosed clamps to non-negative coordinates. Control values are filled
        /// in Load, not here, so the constructor only stores the bracket references.
        /// </summary>
        public FormEditBracket(ObjRef[] _bracketRefs)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.lastPositionFormAddBracket;
            bracketRefs = _bracketRefs;
        }
        /// <summary>
        /// Order matters. Defaults go in first and are then overwritten by the edited bracket's
        /// data. The Selecting handler is attached only after GetAndApplyDataFromSelectedBrackets
        /// has set SelectedIndex, so that programmatic tab change is not cancelled. The originals
        /// are hidden last, leaving only the conduit preview visible.
        /// </summary>
        private void FormEditBracket_Load(object sender, EventArgs e)
        {
            loadFormData();
            GetAndApplyDataFromSelectedBrackets();
            tabControl1.Selecting += TabControl1_Selecting;
            SetObjectVisibilities(false);
        }
        /// <summary>
        /// Sets each referenced object's mode to Normal or Hidden and commits it one at a time,
        /// then redraws the active document once after the loop. Load calls it with false and
        /// FormEditBracket_FormClosing calls it with true, so the originals reappear however the
        /// dialog closes.
        /// </summary>
        private void SetObjectVisibilities(bool state)
        {
            foreach (ObjRef bracketRef in bracketRefs)
            {
                RhinoObject obj = bracketRef.Object();
                obj.Attributes.Mode = state ? ObjectMode.Normal : ObjectMode.Hidden;
                obj.CommitChanges();
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Cancels every user tab switch. The dialog stays on the page chosen for the edited
        /// bracket's type, because the other pages' handlers do not use the loaded bracket data.
        /// </summary>
        private void TabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Needs at least one reference, since brackets[0] is read. The "NSBracketType" user string
        /// of the first object alone picks the tab: "Normal" goes to index 3 and "BottomSupportT2"
        /// to index 2, matching the page order in InitializeComponent. Any other value, including a
        /// missing string, loads no bracket data and leaves the first tab showing. The preview
        /// handler is called directly because the text writes happened with listeners detached.
        /// </summary>
        private void GetAndApplyDataFromSelectedBrackets()
        {
            List<RhinoObject> brackets = bracketRefs.Select(r => r.Object()).ToList();
            string bracketType = brackets[0].Attributes.GetUserString("NSBracketType");
            switch (bracketType)
            {
                case "Normal":
                    GetNormalBracketData(brackets);
                    ApplyNormalBracketDataToForm();
                    tabControl1.SelectedIndex = 3;
                    formInputsChangedNormal(null,null);
                    break;
                case "BottomSupportT2":
                    GetBS2BracketData(brackets);
                    ApplyBS2BracketDataToForm();
                    tabControl1.SelectedIndex = 2;
                    formInputsChangedBST2(null, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Detaches the TextChanged handlers while filling the boxes, so seven writes do not each
        /// rebuild the preview; the caller triggers one preview afterwards. The material is matched
        /// by name, not ID, against the combo's nsMaterial items. If no name matches, the combo
        /// keeps the selection made by loadBottomSupportT2Data.
        /// </summary>
        private void ApplyBS2BracketDataToForm()
        {
            SetBST2BracketTabListeners(false);

            tbABottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.A);
            tbBBottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.B);
            tbCBottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.C);
            tbE1BottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.E1);
            tbE2BottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.E2);
            tbR1BottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.R1);
            tbR2BottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.R2);
            tbThicknessBottomSupportT2.Text = DoubleExtensions.ToStr(bsBracketData.Thickness);
            for (int i = 0; i < cbMaterialBottomSupportT2.Items.Count; i++)
            {
                if ((cbMaterialBottomSupportT2.Items[i] as nsMaterial).Name == bsBracketData.materialName)
                {
                    cbMaterialBottomSupportT2.SelectedIndex = i;
                    break;
                }
            }
            SetBST2BracketTabListeners(true);
        }

        /// <summary>
        /// Dimensions, material name and thickness come from the first bracket's user strings and
        /// apply to all edited brackets. Planes and part IDs come from every bracket, in
        /// bracketRefs order. Missing user strings are passed to ToNum as they are.
        /// </summary>
        void GetBS2BracketData(List<RhinoObject> bracketObjs)
        {
            var alignmentData = GetBracketAlignmentData(bracketObjs);
            List<Point3d> placementPoints = alignmentData.Item1;
            List<Plane> planes = alignmentData.Item2;
            List<string> partIDs = alignmentData.Item3;

            bsBracketData = new csBottomSupportFormData()
            {
                A = bracketObjs[0].Attributes.GetUserString("NSBracketA").ToNum(),
                B = bracketObjs[0].Attributes.GetUserString("NSBracketB").ToNum(),
                C = bracketObjs[0].Attributes.GetUserString("NSBracketC").ToNum(),
                E1 = bracketObjs[0].Attributes.GetUserString("NSBracketE1").ToNum(),
                E2 = bracketObjs[0].Attributes.GetUserString("NSBracketE2").ToNum(),
                R1 = bracketObjs[0].Attributes.GetUserString("NSBracketR1").ToNum(),
                R2 = bracketObjs[0].Attributes.GetUserString("NSBracketR2").ToNum(),
                materialName = bracketObjs[0].Attributes.GetUserString("Material"),
                Thickness = bracketObjs[0].Attributes.GetUserString("Thickness").ToNum(),
                EditPlanes = planes,
                EditPartIDs = partIDs,
            };
        }

        /// <summary>
        /// Each bracket stores its placement frame as three "x#y#z" user strings. For example
        /// "10#0#5" splits on '#' into three parts and becomes Point3d(10, 0, 5). The plane is
        /// rebuilt from origin, X axis and Y axis. The three returned lists are index-aligned per
        /// bracket, which the update loops rely on when pairing EditPlanes[i] with EditPartIDs[i].
        /// A string with fewer than three parts makes the indexing throw.
        /// </summary>
        private (List<Point3d>, List<Plane>, List<string>) GetBracketAlignmentData(List<RhinoObject> bracketObjs)
        {
            List<Point3d> placementPoints = new List<Point3d>();
            List<Plane> planes = new List<Plane>();
            List<string> partIDs = new List<string>();
            foreach (var bobj in bracketObjs)
            {
                string[] origin = bobj.Attributes.GetUserString("NSBracketPlaneOrigin").Split('#');
                Point3d placementPoint = new Point3d(origin[0].ToNum(), origin[1].ToNum(), origin[2].ToNum());
                placementPoints.Add(placementPoint);

                string[] xDir = bobj.Attributes.GetUserString("NSBracketPlaneXAxis").Split('#');
                Vector3d xAxis = new Vector3d(xDir[0].ToNum(), xDir[1].ToNum(), xDir[2].ToNum());
                string[] yDir = bobj.Attributes.GetUserString("NSBracketPlaneYAxis").Split('#');
                Vector3d yAxis = new Vector3d(yDir[0].ToNum(), yDir[1].ToNum(), yDir[2].ToNum());
                var plane = new Plane(placementPoint, xAxis, yAxis);
                var partID = bobj.Attributes.GetUserString("PartID");
                planes.Add(plane);
                partIDs.Add(partID);
            }
            return (placementPoints, planes, partIDs);
        }

        /// <summary>
        /// Same pattern as ApplyBS2BracketDataToForm for the Normal tab. Listeners are off during
        /// the writes, the material is matched by name, and the caller runs the single preview.
        /// </summary>
        private void ApplyNormalBracketDataToForm()
        {
            SetNormalBracketTabListeners(false);

            tbA.Text = DoubleExtensions.ToStr(normalBracketData.A);
            tbB.Text = DoubleExtensions.ToStr(normalBracketData.B);
            tbE1.Text = DoubleExtensions.ToStr(normalBracketData.E1);
            tbE2.Text = DoubleExtensions.ToStr(normalBracketData.E2);
            tbR1.Text = DoubleExtensions.ToStr(normalBracketData.R1);
            tbR2.Text = DoubleExtensions.ToStr(normalBracketData.R2);
            tbR3.Text = DoubleExtensions.ToStr(normalBracketData.R3);
            tbThicknessParametric.Text = DoubleExtensions.ToStr(normalBracketData.Thickness);
            for (int i = 0; i < cbMaterialParametric.Items.Count; i++)
            {
                if ((cbMaterialParametric.Items[i] as nsMaterial).Name == normalBracketData.materialName)
                {
                    cbMaterialParametric.SelectedIndex = i;
                    break;
                }
            }
            SetNormalBracketTabListeners(true);
        }

        /// <summary>
        /// Adds or removes formInputsChangedBST2 on the seven dimension boxes. The thickness box
        /// and material combo are not in this set, so changing them does not refresh the preview
        /// until a dimension changes or Update is pressed.
        /// </summary>
        void SetBST2BracketTabListeners(bool state)
        {
            if (state)
            {
                tbABottomSupportT2.TextChanged += formInputsChangedBST2;
                tbBBottomSupportT2.TextChanged += formInputsChangedBST2;
                tbCBottomSupportT2.TextChanged += formInputsChangedBST2;
                tbE1BottomSupportT2.TextChanged += formInputsChangedBST2;
                tbE2BottomSupportT2.TextChanged += formInputsChangedBST2;
                tbR1BottomSupportT2.TextChanged += formInputsChangedBST2;
                tbR2BottomSupportT2.TextChanged += formInputsChangedBST2;
            }
            else
            {
                tbABottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbBBottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbCBottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbE1BottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbE2BottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbR1BottomSupportT2.TextChanged -= formInputsChangedBST2;
                tbR2BottomSupportT2.TextChanged -= formInputsChangedBST2;
            }
        }
        /// <summary>
        /// Adds or removes formInputsChangedNormal on the seven dimension boxes of the Normal tab.
        /// The thickness box and material combo are not in this set.
        /// </summary>
        void SetNormalBracketTabListeners(bool state)
        {
            if (state)
            {
                tbA.TextChanged += formInputsChangedNormal;
                tbB.TextChanged += formInputsChangedNormal;
                tbE1.TextChanged += formInputsChangedNormal;
                tbE2.TextChanged += formInputsChangedNormal;
                tbR1.TextChanged += formInputsChangedNormal;
                tbR2.TextChanged += formInputsChangedNormal;
                tbR3.TextChanged += formInputsChangedNormal;
            }
            else
            {
                tbA.TextChanged -= formInputsChangedNormal;
                tbB.TextChanged -= formInputsChangedNormal;
                tbE1.TextChanged -= formInputsChangedNormal;
                tbE2.TextChanged -= formInputsChangedNormal;
                tbR1.TextChanged -= formInputsChangedNormal;
                tbR2.TextChanged -= formInputsChangedNormal;
                tbR3.TextChanged -= formInputsChangedNormal;
            }
        }

        /// <summary>
        /// Mirrors GetBS2BracketData for Normal brackets, adding R3 and keeping the placement
        /// points. Scalar values come from the first bracket only; planes and part IDs come from
        /// each one.
        /// </summary>
        void GetNormalBracketData(List<RhinoObject> bracketObjs)
        {
            var alignmentData = GetBracketAlignmentData(bracketObjs);
            List<Point3d> placementPoints = alignmentData.Item1;
            List<Plane> planes = alignmentData.Item2;
            List<string> partIDs = alignmentData.Item3;

            normalBracketData = new csNormalBracketFormData()
            {
                A = bracketObjs[0].Attributes.GetUserString("NSBracketA").ToNum(),
                B = bracketObjs[0].Attributes.GetUserString("NSBracketB").ToNum(),
                E1 = bracketObjs[0].Attributes.GetUserString("NSBracketE1").ToNum(),
                E2 = bracketObjs[0].Attributes.GetUserString("NSBracketE2").ToNum(),
                R1 = bracketObjs[0].Attributes.GetUserString("NSBracketR1").ToNum(),
                R2 = bracketObjs[0].Attributes.GetUserString("NSBracketR2").ToNum(),
                R3 = bracketObjs[0].Attributes.GetUserString("NSBracketR3").ToNum(),
                materialName = bracketObjs[0].Attributes.GetUserString("Material"),
                Thickness = bracketObjs[0].Attributes.GetUserString("Thickness").ToNum(),
                placementPoints = placementPoints,
                EditPlanes = planes,
                EditPartIDs = partIDs,
            };
        }

        /// <summary>
        /// The try/finally makes sure isLoading is cleared even if the repository or a loader
        /// throws, otherwise every later preview would be suppressed. When the settings filter is
        /// on, only materials whose names appear in the filter list are kept. If none remain, a
        /// message is shown but loading goes on with an empty list, so the combos have nothing to
        /// select.
        /// </summary>
        void loadFormData()
        {
            isLoading = true;
            try
            {
                resetRefPartCache();
                List<nsMaterial> materials = repoMaterial.getAll();
                if (Properties.Settings.Default.FilterMaterialLibrary)
                {
                    materials = materials.Where(r => Properties.Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).ToList();
                    if (materials.Count == 0) csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
                }
                loadTrippingBracketData(materials);
                loadBottomSupportData(materials);
                loadBottomSupportT2Data(materials);
                loadParametricData(materials);
            }
            finally
            {
                isLoading = false;
            }
        }
        /// <summary>
        /// Fills the Normal tab from saved settings; the edit data later overwrites these. The
        /// material is chosen by matching the saved ID against each bound item. With no match the
        /// combo keeps its default selection. Thickness is formatted with the invariant culture so
        /// the decimal separator does not depend on the user's locale.
        /// </summary>
        void loadParametricData(List<nsMaterial> materials)
        {
            tbA.Text = Settings.Default.bracketNormalA.ToString();
            tbB.Text = Settings.Default.bracketNormalB.ToString();
            tbE1.Text = Settings.Default.bracketNormalE1.ToString();
            tbE2.Text = Settings.Default.bracketNormalE2.ToString();
            tbR1.Text = Settings.Default.bracketNormalR1.ToString();
            tbR2.Text = Settings.Default.bracketNormalR2.ToString();
            tbR3.Text = Settings.Default.bracketNormalR3.ToString();
            tbThicknessParametric.Text = Settings.Default.bracketNormalThickness.ToString(CultureInfo.InvariantCulture);

            cbMaterialParametric.DataSource = materials;
            cbMaterialParametric.DisplayMember = "Name";
            cbMaterialParametric.ValueMember = "ID";
            for (int i = 0; i < materials.Count; i++)
            {
                if ((cbMaterialParametric.Items[i] as nsMaterial).ID == Settings.Default.bracketNormalMaterialID)
                {
                    cbMaterialParametric.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Same default-filling pattern for the BottomSupportT2 tab. Values come from the T2
        /// settings and the material from bracketBottomSupportT2MaterialID.
        /// </summary>
        void loadBottomSupportT2Data(List<nsMaterial> materials)
        {
            tbABottomSupportT2.Text = Settings.Default.bracketBottomSupportT2A.ToString();
            tbBBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2B.ToString();
            tbCBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2C.ToString();
            tbE1BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2E1.ToString();
            tbE2BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2E2.ToString();
            tbR1BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2R1.ToString();
            tbR2BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2R2.ToString();
            tbThicknessBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2Thickness.ToString(CultureInfo.InvariantCulture);

            cbMaterialBottomSupportT2.DataSource = materials;
            cbMaterialBottomSupportT2.DisplayMember = "Name";
            cbMaterialBottomSupportT2.ValueMember = "ID";
            for (int i = 0; i < materials.Count; i++)
            {
                if ((cbMaterialBottomSupportT2.Items[i] as nsMaterial).ID == Settings.Default.bracketBottomSupportT2MaterialID)
                {
                    cbMaterialBottomSupportT2.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the bottom-support create tab from settings, including the define-solids checkbox.
        /// Material selection uses the same ID match as the other loaders.
        /// </summary>
        void loadBottomSupportData(List<nsMaterial> materials)
        {
            tbBottomSupportA.Text = Settings.Default.bracketBottomSupportA.ToString();
            tbBottomSupportB.Text = Settings.Default.bracketBottomSupportB.ToString();
            tbBottomSupportC.Text = Settings.Default.bracketBottomSupportC.ToString();
            tbBottomSupportD.Text = Settings.Default.bracketBottomSupportD.ToString();
            tbBottomSupportE.Text = Settings.Default.bracketBottomSupportE.ToString();
            tbBottomSupportR1.Text = Settings.Default.bracketBottomSupportR1.ToString();
            tbBottomSupportR2.Text = Settings.Default.bracketBottomSupportR2.ToString();
            tbBottomSupportR3.Text = Settings.Default.bracketBottomSupportR3.ToString();
            tbBottomSupportR4.Text = Settings.Default.bracketBottomSupportR4.ToString();
            tbThicknessBottomSupport.Text = Settings.Default.bracketBottomSupportThickness.ToString(CultureInfo.InvariantCulture);
            cbDefineBottomSupport.Checked = Settings.Default.bracketBottomSupportDefineSolids;

            cbMaterialBottomSupport.DataSource = materials;
            cbMaterialBottomSupport.DisplayMember = "Name";
            cbMaterialBottomSupport.ValueMember = "ID";
            for (int i = 0; i < materials.Count; i++)
            {
                if ((cbMaterialBottomSupport.Items[i] as nsMaterial).ID == Settings.Default.bracketBottomSupportMaterialID)
                {
                    cbMaterialBottomSupport.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the tripping tab with R, C, thickness, the define-solids flag and the saved
        /// material ID.
        /// </summary>
        void loadTrippingBracketData(List<nsMaterial> materials)
        {
            tbRTrippingBracket.Text = Settings.Default.bracketTrippingR.ToString();
            tbCTrippingBracket.Text = Settings.Default.bracketTrippingC.ToString();
            tbThicknessTrippingBracket.Text = Settings.Default.bracketTrippingThickness.ToString(CultureInfo.InvariantCulture);
            cbDefineSolidsTrippingBracket.Checked = Settings.Default.bracketTrippingDefineSolids;

            cbMaterialTrippingBracket.DataSource = materials;
            cbMaterialTrippingBracket.DisplayMember = "Name";
            cbMaterialTrippingBracket.ValueMember = "ID";
            for (int i = 0; i < materials.Count; i++)
            {
                if ((cbMaterialTrippingBracket.Items[i] as nsMaterial).ID == Settings.Default.bracketTrippingMaterialID)
                {
                    cbMaterialTrippingBracket.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// The preview is cleared and cached references reset first, so a half-finished pick cannot
        /// mix with older selections. The form is sent back so the viewport can take the picks. Any
        /// pick that does not return Success exits early, leaving the cache partly filled and
        /// refPartsSelectedTripping false. The finally block brings the dialog back on top in every
        /// case, including early returns.
        /// </summary>
        private void btnSelSrfTrippingBracket_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
            resetRefPartCache();
            try
            {
                SendToBack();
                Result res;

                ObjRef trippingFPSrfRef;
                res = RhinoGet.GetOneObject("Select face plate surface", false, ObjectType.Brep, out trippingFPSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface, out trippingSideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select stiffener surface(s)", false, ObjectType.Surface, out trippingStiffenerSrfRefs);
                if (res != Result.Success) return;

                trippingFPSrf = FormAddBracket.GetTrippingBracketFPSurface(trippingFPSrfRef, trippingSideSrfRef);
                formInputsChangedTripping(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }


        /// <summary>
        /// Persists the tripping inputs to Settings right away. The material ID is read from the
        /// combo, not from data, and the (int) cast throws when nothing is selected.
        /// </summary>
        void saveTrippingBracketCache(csTrippingBracketFormData data)
        {
            Settings.Default.bracketTrippingR = data.R;
            Settings.Default.bracketTrippingC = data.C;
            Settings.Default.bracketTrippingThickness = data.Thickness;
            Settings.Default.bracketTrippingDefineSolids = data.defineSolids;
            Settings.Default.bracketTrippingMaterialID = (int)cbMaterialTrippingBracket.SelectedValue;
            Settings.Default.Save();
        }

        /// <summary>
        /// Each text box goes through InchToMM and then ParseThickness. On any failure the user
        /// sees which field is invalid and a plain Exception is thrown to stop the caller. The
        /// preview handler swallows it, but the create button lets it propagate. With an empty
        /// material list SelectedValue is null and the cast at the end throws.
        /// </summary>
        csTrippingBracketFormData getTrippingBracketFormData()
        {
            csTrippingBracketFormData data = new csTrippingBracketFormData();
            try
            {
                data.R = StringExtensions.ParseThickness(tbRTrippingBracket.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R' value!");
                throw new Exception();
            }

            try
            {
                data.C = StringExtensions.ParseThickness(tbCTrippingBracket.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                data.Thickness = StringExtensions.ParseThickness(tbThicknessTrippingBracket.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            data.materialID = (int)cbMaterialTrippingBracket.SelectedValue;
            data.materialName = cbMaterialTrippingBracket.Text;
            data.defineSolids = cbDefineSolidsTrippingBracket.Checked;
            return data;
        }


        /// <summary>
        /// Same pick flow as the tripping selector, but the first pick is turned into a stiffener
        /// Surface and B is computed from the picked geometry. B is written into its text box
        /// before the preview runs, so the preview and a later create use the measured value rather
        /// than the typed one.
        /// </summary>
        private void btnSelSrfBottomSupport_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
            resetRefPartCache();
            try
            {
                SendToBack();
                Result res;
                ObjRef firstStiffenerSrfRef;
                res = RhinoGet.GetOneObject("Select first stiffener surface", false, ObjectType.Brep, out firstStiffenerSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface, out bottomSupportSideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select second stiffener surface(s)", false, ObjectType.Surface, out bottomSupportSecondStfnerSrfRefs);
                if (res != Result.Success) return;

                bottomSupportFirstStfnerSrf = FormAddBracket.GetBottomSupportBracketStfnerSurface(firstStiffenerSrfRef, bottomSupportSideSrfRef);
                tbBottomSupportB.Text = FormAddBracket.GetBValue(bottomSupportSecondStfnerSrfRefs, bottomSupportFirstStfnerSrf, bottomSupportSideSrfRef).ToStr();
                formInputsChangedBottomSupport(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }
        /// <summary>
        /// Clears every cached reference for all tabs. The refPartsSelected checks then fail until
        /// surfaces are picked again, and no stale geometry from another tab reaches a create call.
        /// </summary>
        void resetRefPartCache()
        {
            bottomSupportFirstStfnerSrf = null;
            bottomSupportSecondStfnerSrfRefs = null;
            bottomSupportSideSrfRef = null;
            bottomSupportT2SideSrfRef = null;
            bottomSupportT2SecondStfnerSrfRefs = null;
            normalFirstSrfRef = null;
            normalSecondSrfRef = null;
            trippingFPSrf = null;
            trippingSideSrfRef = null;
            trippingStiffenerSrfRefs = null;
        }
        /// <summary>
        /// Writes every bottom-support input to Settings and saves. The preview handler calls it on
        /// each valid edit, so the defaults track the last valid values typed.
        /// </summary>
        void saveBottomSupportCache(csBottomSupportFormData data)
        {
            Settings.Default.bracketBottomSupportA = data.A;
            Settings.Default.bracketBottomSupportB = data.B;
            Settings.Default.bracketBottomSupportC = data.C;
            Settings.Default.bracketBottomSupportD = data.D;
            Settings.Default.bracketBottomSupportE = data.E;
            Settings.Default.bracketBottomSupportR1 = data.R1;
            Settings.Default.bracketBottomSupportR2 = data.R2;
            Settings.Default.bracketBottomSupportR3 = data.R3;
            Settings.Default.bracketBottomSupportR4 = data.R4;
            Settings.Default.bracketBottomSupportThickness = data.Thickness;
            Settings.Default.bracketBottomSupportDefineSolids = data.defineSolids;
            Settings.Default.bracketBottomSupportMaterialID = (int)cbMaterialBottomSupport.SelectedValue;
            Settings.Default.Save();
        }

        /// <summary>
        /// Parses ten fields in a fixed order, and the first invalid one stops parsing with its own
        /// message. For example, a bad C leaves D, E and the radii unread, because the thrown
        /// Exception ends the method.
        /// </summary>
        csBottomSupportFormData getBottomSupportFormData()
        {
            csBottomSupportFormData data = new csBottomSupportFormData();

            try
            {
                data.A = StringExtensions.ParseThickness(tbBottomSupportA.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                data.B = StringExtensions.ParseThickness(tbBottomSupportB.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                data.C = StringExtensions.ParseThickness(tbBottomSupportC.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                data.D = StringExtensions.ParseThickness(tbBottomSupportD.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'D' value!");
                throw new Exception();
            }

            try
            {
                data.E = StringExtensions.ParseThickness(tbBottomSupportE.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E' value!");
                throw new Exception();
            }

            try
            {
                data.R1 = StringExtensions.ParseThickness(tbBottomSupportR1.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                data.R2 = StringExtensions.ParseThickness(tbBottomSupportR2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                data.R3 = StringExtensions.ParseThickness(tbBottomSupportR3.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R3' value!");
                throw new Exception();
            }

            try
            {
                data.R4 = StringExtensions.ParseThickness(tbBottomSupportR4.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R4' value!");
                throw new Exception();
            }

            try
            {
                data.Thickness = StringExtensions.ParseThickness(tbThicknessBottomSupport.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            data.materialID = (int)cbMaterialBottomSupport.SelectedValue;
            data.materialName = cbMaterialBottomSupport.Text;
            data.defineSolids = cbDefineBottomSupport.Checked;
            return data;
        }

        /// <summary>
        /// Picks a primary member surface and one or more second stiffener surfaces into the T2
        /// cache fields, using the same send-back / bring-to-front pattern. Nothing here starts a
        /// preview or computes geometry.
        /// </summary>
        private void btnSelSrfBottomSupportT2_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
            resetRefPartCache();
            try
            {
                SendToBack();
                Result res;

                res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface, out bottomSupportT2SideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select second stiffener surface(s)", false, ObjectType.Surface, out bottomSupportT2SecondStfnerSrfRefs);
                if (res != Result.Success) return;
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Dimensions are rounded to whole numbers before saving. Convert.ToInt32 rounds halves to
        /// even, so 12.5 becomes 12 and 13.5 becomes 14. Thickness is stored without rounding.
        /// </summary>
        void saveBottomSupportT2Cache(csBottomSupportFormData data)
        {
            Settings.Default.bracketBottomSupportT2A = Convert.ToInt32(data.A);
            Settings.Default.bracketBottomSupportT2B = Convert.ToInt32(data.B);
            Settings.Default.bracketBottomSupportT2C = Convert.ToInt32(data.C);
            Settings.Default.bracketBottomSupportT2E1 = Convert.ToInt32(data.E1);
            Settings.Default.bracketBottomSupportT2E2 = Convert.ToInt32(data.E2);
            Settings.Default.bracketBottomSupportT2R1 = Convert.ToInt32(data.R1);
            Settings.Default.bracketBottomSupportT2R2 = Convert.ToInt32(data.R2);
            Settings.Default.bracketBottomSupportT2Thickness = data.Thickness;
            Settings.Default.bracketBottomSupportT2DefineSolids = data.defineSolids;
            Settings.Default.bracketBottomSupportT2MaterialID = (int)cbMaterialBottomSupport.SelectedValue;
            Settings.Default.Save();
        }

        /// <summary>
        /// Parses the T2 fields with the same InchToMM / ParseThickness rule and per-field messages
        /// as the other getters. It sets material fields but no define-solids flag.
        /// </summary>
        csBottomSupportFormData getBottomSupportT2FormData()
        {
            csBottomSupportFormData data = new csBottomSupportFormData();

            try
            {
                data.A = StringExtensions.ParseThickness(tbABottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                data.B = StringExtensions.ParseThickness(tbBBottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                data.C = StringExtensions.ParseThickness(tbCBottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                data.R1 = StringExtensions.ParseThickness(tbR1BottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                data.R2 = StringExtensions.ParseThickness(tbR2BottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                data.E1 = StringExtensions.ParseThickness(tbE1BottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E1' value!");
                throw new Exception();
            }

            try
            {
                data.E2 = StringExtensions.ParseThickness(tbE2BottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E2' value!");
                throw new Exception();
            }

            try
            {
                data.Thickness = StringExtensions.ParseThickness(tbThicknessBottomSupportT2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            data.materialID = (int)cbMaterialBottomSupportT2.SelectedValue;
            data.materialName = cbMaterialBottomSupportT2.Text;
            return data;
        }

        /// <summary>
        /// After two surfaces are picked, their intersection curve limits the placement picks. Each
        /// picked point is added as a red point object so the user can see earlier picks. Enter
        /// ends the loop because AcceptNothing is on, while Cancel deletes the markers, clears the
        /// cache and returns. If the surfaces do not intersect, the point loop is skipped entirely.
        /// </summary>
        private void btnSelectSrfParametric_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
            resetRefPartCache();
            try
            {
                SendToBack();
                Result res;

                res = RhinoGet.GetOneObject("Select first surface", false, ObjectType.Surface, out normalFirstSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select second surface", false, ObjectType.Surface, out normalSecondSrfRef);
                if (res != Result.Success) return;

                var intersectionCurve = csBracketHandler.getIntersectionCurve(normalFirstSrfRef, normalSecondSrfRef);
                List<Point3d> placementPoints = new List<Point3d>();
                List<Guid> pointGuids = new List<Guid>();
                if (intersectionCurve != null)
                {
                    while (true)
                    {
                        Rhino.Input.Custom.GetPoint getPoint = new Rhino.Input.Custom.GetPoint();
                        getPoint.SetCommandPrompt("Select placement point(s), Press Enter to place brackets..");
                        getPoint.AcceptNothing(true);
                        getPoint.Constrain(intersectionCurve, false);
                        var getPointRes = getPoint.Get();
                        if (getPointRes == Rhino.Input.GetResult.Point)
                        {
                            placementPoints.Add(getPoint.Point());
                            pointGuids.Add(RhinoDoc.ActiveDoc.Objects.AddPoint(getPoint.Point(),
                                new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Red }));
                        }
                        else if (getPointRes == Rhino.Input.GetResult.Cancel)
                        {
                            foreach (var guid in pointGuids)
                                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);
                            resetRefPartCache();
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Enter with no picks is treated as an incomplete selection: the cache is
                    // cleared so a create cannot run with half the inputs.
                    if (placementPoints.Count == 0)
                    {
                        csLogger.showMB("You should select placement point(s)!");
                        resetRefPartCache();
                        return;
                    }
                }

                // The markers were only visual aids, so they are deleted once picking ends
                // normally.
                foreach (var guid in pointGuids)
                    RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);

                formInputsChangedNormal(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// True only when both surfaces from btnSelectSrfParametric_Click are set.
        /// </summary>
        bool refPartsSelectedNormal()
        {
            if (normalFirstSrfRef == null) return false;
            else if (normalSecondSrfRef == null) return false;
            else return true;
        }

        /// <summary>
        /// Thickness is rounded with Convert.ToInt32 before saving, so 8.5 is stored as 8 and 9.5
        /// as 10. The parametric type is fixed to "Normal".
        /// </summary>
        void saveParametricCache(csNormalBracketFormData data)
        {
            Settings.Default.bracketNormalA = data.A;
            Settings.Default.bracketNormalB = data.B;
            Settings.Default.bracketNormalE1 = data.E1;
            Settings.Default.bracketNormalE2 = data.E2;
            Settings.Default.bracketNormalR1 = data.R1;
            Settings.Default.bracketNormalR2 = data.R2;
            Settings.Default.bracketNormalR3 = data.R3;
            Settings.Default.bracketNormalThickness = Convert.ToInt32(data.Thickness, CultureInfo.InvariantCulture);
            Settings.Default.bracketNormalDefine = data.defineSolids;
            Settings.Default.bracketNormalMaterialID = (int)cbMaterialParametric.SelectedValue;
            Settings.Default.bracketParametricType = "Normal";
            Settings.Default.Save();
        }

        /// <summary>
        /// Reads the Normal tab with the same per-field parse-and-throw rule as the other getters,
        /// and stamps the type as "Normal".
        /// </summary>
        csNormalBracketFormData getParametricFormData()
        {
            csNormalBracketFormData data = new csNormalBracketFormData();

            try
            {
                data.A = StringExtensions.ParseThickness(tbA.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                data.B = StringExtensions.ParseThickness(tbB.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                data.E1 = StringExtensions.ParseThickness(tbE1.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E1' value!");
                throw new Exception();
            }

            try
            {
                data.E2 = StringExtensions.ParseThickness(tbE2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E2' value!");
                throw new Exception();
            }

            try
            {
                data.R1 = StringExtensions.ParseThickness(tbR1.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                data.R2 = StringExtensions.ParseThickness(tbR2.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                data.R3 = StringExtensions.ParseThickness(tbR3.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R3' value!");
                throw new Exception();
            }

            try
            {
                data.Thickness = StringExtensions.ParseThickness(tbThicknessParametric.Text.InchToMM());
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            data.type = "Normal";
            data.materialID = (int)cbMaterialParametric.SelectedValue;
            data.materialName = cbMaterialParametric.Text;
            return data;
        }
        /// <summary>
        /// The saved position is clamped so neither coordinate is negative. For example, a window
        /// at (-8, 120) is stored as (0, 120), which keeps the constructor from reopening it partly
        /// off screen to the left or top.
        /// </summary>
        private void FormAddBracket_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.lastPositionFormAddBracket = new System.Drawing.Point((Location.X > 0 ? Location.X : 0), (Location.Y > 0 ? Location.Y : 0));
            Settings.Default.Save();
        }

        /// <summary>
        /// Starts an external process to open the user manual.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        /// <summary>
        /// Creates a new ToolTip on every hover and attaches the label to pbInfo.
        /// </summary>
        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip tp = new ToolTip();
            tp.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Clears any preview when the tab changes and stores the index in Settings.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
            Settings.Default.addBracketFormTabIndex = tabControl1.SelectedIndex;
            Settings.Default.Save();
        }
        /// <summary>
        /// Checks references first, so nothing is parsed or saved without them. The order is: parse
        /// (any invalid field throws and ends the click), save defaults, build breps, then create
        /// the document objects from those same breps. The dialog closes after the redraw.
        /// </summary>
        private void btnCreateBottomSupport_Click(object sender, EventArgs e)
        {
            if (!refPartsSelectedBottomSupport())
            {
                csLogger.showMB("Please select reference surfaces!");
                return;
            }
            csBracketConduitHandler.DisableConduit();
            var data = getBottomSupportFormData();
            data.firstStiffenerSrf = bottomSupportFirstStfnerSrf;
            data.sideSrfRef = bottomSupportSideSrfRef;
            data.secondStiffenerSrfRefs = bottomSupportSecondStfnerSrfRefs;
            saveBottomSupportCache(data);
            var bracketBreps = csBracketHandler.createBottomSupportBreps(data);
            csBracketHandler.createBottomSupportBrackets(data, bracketBreps);
            RhinoDoc.ActiveDoc.Views.Redraw();
            Close();
        }

        /// <summary>
        /// All three bottom-support references must be set; any early return during picking leaves
        /// one of them null.
        /// </summary>
        bool refPartsSelectedBottomSupport()
        {
            if (bottomSupportFirstStfnerSrf == null) return false;
            else if (bottomSupportSecondStfnerSrfRefs == null) return false;
            else if (bottomSupportSideSrfRef == null) return false;
            else return true;
        }

        /// <summary>
        /// Live preview for the bottom-support tab. Each valid edit also saves the values to
        /// Settings. Any exception, including the deliberate one after an invalid-field message, is
        /// swallowed so typing never breaks the dialog and the old preview stays.
        /// </summary>
        private void formInputsChangedBottomSupport(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;
                var data = getBottomSupportFormData();
                data.firstStiffenerSrf = bottomSupportFirstStfnerSrf;
                data.sideSrfRef = bottomSupportSideSrfRef;
                data.secondStiffenerSrfRefs = bottomSupportSecondStfnerSrfRefs;
                saveBottomSupportCache(data);
                var bracketBreps = csBracketHandler.createBottomSupportBreps(data);
                csBracketConduitHandler.UpdateConduit(bracketBreps);
            }
            catch { }
        }
        /// <summary>
        /// Reads the form into bsBracketData and rebuilds one bracket per stored plane. For each
        /// index the part record is loaded by EditPartIDs[i], given the new thickness and material,
        /// and has its geometry replaced. The rebuilt brep's user strings are then copied to the
        /// resulting object. Unlike the preview, nothing here catches exceptions, so a failure
        /// leaves the brackets before it already updated.
        /// </summary>
        private void btnUpdateBottomSupportT2_Click(object sender, EventArgs e)
        {
            GetBST2FormData();
            csBracketConduitHandler.DisableConduit();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            for (int i = 0; i < bsBracketData.EditPlanes.Count; i++)
            {
                var part = repoPart.getObject(bsBracketData.EditPartIDs[i]);
                part.thickness = bsBracketData.Thickness;
                part.thicknessStr = bsBracketData.Thickness.ToStr();
                part.materialName = bsBracketData.materialName;
                Brep bracketPart = csBracketHandler.CreateBST2BrepOnPlane(bsBracketData.EditPlanes[i], bsBracketData);
                var partGuid = csPartHandler.updatePartGeometriesInDatabase(bracketPart, ref part);
                csBracketHandler.SetBracketAttrsToCreatedPart(partGuid, bracketPart.GetUserStrings());
            }
            doc.Views.Redraw();
            Close();
        }
        /// <summary>
        /// True only when both T2 reference selections are present.
        /// </summary>
        bool refPartsSelectedBottomSupportT2()
        {
            if (bottomSupportT2SecondStfnerSrfRefs == null) return false;
            else if (bottomSupportT2SideSrfRef == null) return false;
            else return true;
        }
        /// <summary>
        /// Rebuilds one preview brep per stored edit plane from the current text. If the edited
        /// brackets are not BottomSupportT2, bsBracketData is null and the exception is swallowed,
        /// so nothing is drawn.
        /// </summary>
        private void formInputsChangedBST2(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;
                GetBST2FormData();
                List<Brep> bracketBreps = new List<Brep>();
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                foreach (Plane plane in bsBracketData.EditPlanes)
                    bracketBreps.Add(csBracketHandler.CreateBST2BrepOnPlane(plane, bsBracketData));
                csBracketConduitHandler.UpdateConduit(bracketBreps);
            }
            catch { }
        }

        /// <summary>
        /// Updates the existing data object in place so its edit planes and part IDs are kept.
        /// Values go through ToNum directly, without the InchToMM step or the per-field messages
        /// that the get*FormData methods use.
        /// </summary>
        void GetBST2FormData()
        {
            bsBracketData.A = tbABottomSupportT2.Text.ToNum();
            bsBracketData.B = tbBBottomSupportT2.Text.ToNum();
            bsBracketData.C = tbCBottomSupportT2.Text.ToNum();
            bsBracketData.E1 = tbE1BottomSupportT2.Text.ToNum();
            bsBracketData.E2 = tbE2BottomSupportT2.Text.ToNum();
            bsBracketData.R1 = tbR1BottomSupportT2.Text.ToNum();
            bsBracketData.R2 = tbR2BottomSupportT2.Text.ToNum();
            bsBracketData.Thickness = tbThicknessBottomSupportT2.Text.ToNum();
            bsBracketData.materialID = (int)cbMaterialBottomSupportT2.SelectedValue;
            bsBracketData.materialName = cbMaterialBottomSupportT2.Text;
        }

        /// <summary>
        /// Removes the preview and redraws so no conduit geometry stays in the viewport.
        /// </summary>
        private void FormAddBracket_FormClosing(object sender, FormClosingEventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Same per-plane preview as the T2 handler. totalIntCurve starts as null on each call and
        /// the same variable is passed by ref for every plane, so anything
        /// GetNormalNotIntBracketBrep stores in it carries over to the next plane in this call.
        /// </summary>
        private void formInputsChangedNormal(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;
                GetNormalFormData();
                List<Brep> bracketBreps = new List<Brep>();
                Curve totalIntCurve = null;
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                foreach (Plane plane in normalBracketData.EditPlanes)
                    bracketBreps.Add(csBracketHandler.GetNormalNotIntBracketBrep(normalBracketData, ref totalIntCurve, plane, doc));
                csBracketConduitHandler.UpdateConduit(bracketBreps);
            }
            catch { }
        }

        /// <summary>
        /// In-place update of normalBracketData from the Normal tab, parsed with ToNum and without
        /// inch conversion. The edit planes and part IDs stay as loaded.
        /// </summary>
        void GetNormalFormData()
        {
            normalBracketData.A = tbA.Text.ToNum();
            normalBracketData.B = tbB.Text.ToNum();
            normalBracketData.E1 = tbE1.Text.ToNum();
            normalBracketData.E2 = tbE2.Text.ToNum();
            normalBracketData.R1 = tbR1.Text.ToNum();
            normalBracketData.R2 = tbR2.Text.ToNum();
            normalBracketData.R3 = tbR3.Text.ToNum();
            normalBracketData.Thickness = tbThicknessParametric.Text.ToNum();
            normalBracketData.materialID = (int)cbMaterialParametric.SelectedValue;
            normalBracketData.materialName = cbMaterialParametric.Text;
        }

        /// <summary>
        /// Mirrors btnCreateBottomSupport_Click for tripping brackets: check references, parse (may
        /// throw), save defaults, build breps, then create objects from them. It closes without an
        /// explicit redraw.
        /// </summary>
        private void btnCreateTrippingBracket_Click(object sender, EventArgs e)
        {
            if (!refPartsSelectedTripping())
            {
                csLogger.showMB("Please select reference surfaces!");
                return;
            }
            csBracketConduitHandler.DisableConduit();
            var data = getTrippingBracketFormData();
            data.fpSrf = trippingFPSrf;
            data.sideSrfRef = trippingSideSrfRef;
            data.stiffenerSrfRefs = trippingStiffenerSrfRefs;
            saveTrippingBracketCache(data);
            var bracketBreps = csBracketHandler.createTrippingBreps(data);
            csBracketHandler.createTrippingBrackets(data, bracketBreps);
            Close();
        }

        /// <summary>
        /// All three tripping references must be present: the computed face plate surface, the
        /// primary member surface and the stiffeners.
        /// </summary>
        bool refPartsSelectedTripping()
        {
            if (trippingFPSrf == null) return false;
            else if (trippingSideSrfRef == null) return false;
            else if (trippingStiffenerSrfRefs == null) return false;
            else return true;
        }

        /// <summary>
        /// Tripping live preview. It shares the swallow-everything rule of the bottom-support
        /// preview, and every valid edit saves Settings.
        /// </summary>
        private void formInputsChangedTripping(object sender, EventArgs e)
        {
            try
            {
                if (isLoading) return;
                var data = getTrippingBracketFormData();
                data.fpSrf = trippingFPSrf;
                data.sideSrfRef = trippingSideSrfRef;
                data.stiffenerSrfRefs = trippingStiffenerSrfRefs;
                saveTrippingBracketCache(data);
                var bracketBreps = csBracketHandler.createTrippingBreps(data);
                csBracketConduitHandler.UpdateConduit(bracketBreps);
            }
            catch { }
        }

        /// <summary>
        /// Same loop as the T2 update, but using the Normal brep builder, with one totalIntCurve
        /// shared across all planes as in the preview. Each part's thickness and material are
        /// updated before its geometry is replaced. Exceptions are not caught here.
        /// </summary>
        private void btnUpdateNormal_Click(object sender, EventArgs e)
        {
            GetNormalFormData();
            csBracketConduitHandler.DisableConduit();
            Curve totalIntCurve = null;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            for (int i = 0; i < normalBracketData.EditPlanes.Count; i++)
            {
                var part = repoPart.getObject(normalBracketData.EditPartIDs[i]);
                part.thickness = normalBracketData.Thickness;
                part.thicknessStr = normalBracketData.Thickness.ToStr();
                part.materialName = normalBracketData.materialName;
                Brep bracketPart = csBracketHandler.GetNormalNotIntBracketBrep(normalBracketData, ref totalIntCurve, normalBracketData.EditPlanes[i], doc);
                var partGuid = csPartHandler.updatePartGeometriesInDatabase(bracketPart, ref part);
                csBracketHandler.SetBracketAttrsToCreatedPart(partGuid, bracketPart.GetUserStrings());
            }

            doc.Views.Redraw();
            Close();
        }

        /// <summary>
        /// Runs however the dialog closes. It clears the preview, then unhides the original objects
        /// in bracketRefs, which also redraws.
        /// </summary>
        private void FormEditBracket_FormClosing(object sender, FormClosingEventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            SetObjectVisibilities(true);
        }

        /// <summary>
        /// Standard designer disposal: the components container is released only on explicit
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four tab pages in index order: tripping (0), bottom support (1),
        /// BottomSupportT2 (2) and Normal (3), which are the indices
        /// GetAndApplyDataFromSelectedBrackets selects. The T2 and Normal dimension boxes and
        /// Update buttons are wired here, and so are Load and FormClosing. The Set*TabListeners
        /// methods detach and re-add these same preview handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEditBracket));
            this.pbInfo = new PictureBox();
            this.pictureBox5 = new PictureBox();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.btnCreateTrippingBracket = new Button();
            this.btnSelSrfTrippingBracket = new Button();
            this.label6 = new Label();
            this.cbMaterialTrippingBracket = new ComboBox();
            this.tbThicknessTrippingBracket = new TextBox();
            this.label5 = new Label();
            this.cbDefineSolidsTrippingBracket = new CheckBox();
            this.tbCTrippingBracket = new TextBox();
            this.label2 = new Label();
            this.tbRTrippingBracket = new TextBox();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.tabPage2 = new TabPage();
            this.btnCreateBottomSupport = new Button();
            this.tbBottomSupportE = new TextBox();
            this.label4 = new Label();
            this.tbBottomSupportR4 = new TextBox();
            this.label3 = new Label();
            this.tbBottomSupportR3 = new TextBox();
            this.label27 = new Label();
            this.tbBottomSupportR2 = new TextBox();
            this.label28 = new Label();
            this.tbBottomSupportD = new TextBox();
            this.label29 = new Label();
            this.tbBottomSupportB = new TextBox();
            this.label30 = new Label();
            this.tbBottomSupportR1 = new TextBox();
            this.label31 = new Label();
            this.tbBottomSupportC = new TextBox();
            this.label32 = new Label();
            this.tbBottomSupportA = new TextBox();
            this.label33 = new Label();
            this.label7 = new Label();
            this.cbMaterialBottomSupport = new ComboBox();
            this.tbThicknessBottomSupport = new TextBox();
            this.label8 = new Label();
            this.cbDefineBottomSupport = new CheckBox();
            this.btnSelSrfBottomSupport = new Button();
            this.pictureBox2 = new PictureBox();
            this.tabPage3 = new TabPage();
            this.btnUpdateBottomSupportT2 = new Button();
            this.tbR2BottomSupportT2 = new TextBox();
            this.label23 = new Label();
            this.tbE2BottomSupportT2 = new TextBox();
            this.label22 = new Label();
            this.tbCBottomSupportT2 = new TextBox();
            this.label21 = new Label();
            this.tbE1BottomSupportT2 = new TextBox();
            this.label19 = new Label();
            this.tbR1BottomSupportT2 = new TextBox();
            this.label20 = new Label();
            this.label9 = new Label();
            this.cbMaterialBottomSupportT2 = new ComboBox();
            this.tbThicknessBottomSupportT2 = new TextBox();
            this.label10 = new Label();
            this.tbBBottomSupportT2 = new TextBox();
            this.label11 = new Label();
            this.tbABottomSupportT2 = new TextBox();
            this.label12 = new Label();
            this.pictureBox3 = new PictureBox();
            this.tabPage4 = new TabPage();
            this.btnUpdateNormal = new Button();
            this.tbR3 = new TextBox();
            this.label26 = new Label();
            this.tbR2 = new TextBox();
            this.label25 = new Label();
            this.tbE2 = new TextBox();
            this.label24 = new Label();
            this.tbB = new TextBox();
            this.label18 = new Label();
            this.tbR1 = new TextBox();
            this.label17 = new Label();
            this.label13 = new Label();
            this.cbMaterialParametric = new ComboBox();
            this.tbThicknessParametric = new TextBox();
            this.label14 = new Label();
            this.tbE1 = new TextBox();
            this.label15 = new Label();
            this.tbA = new TextBox();
            this.label16 = new Label();
            this.pictureBox4 = new PictureBox();
            ((ISupportInitialize)(this.pbInfo)).BeginInit();
            ((ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = Cursors.Hand;
            this.pbInfo.Image = Resources.info_logo;
            this.pbInfo.Location = new System.Drawing.Point(12, 27);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new Size(32, 32);
            this.pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 31;
            this.pbInfo.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = Resources.steeler_logo_04;
            this.pictureBox5.Location = new System.Drawing.Point(334, 17);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new Size(163, 74);
            this.pictureBox5.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 30;
            this.pictureBox5.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(12, 102);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(488, 426);
            this.tabControl1.TabIndex = 29;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnCreateTrippingBracket);
            this.tabPage1.Controls.Add(this.btnSelSrfTrippingBracket);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cbMaterialTrippingBracket);
            this.tabPage1.Controls.Add(this.tbThicknessTrippingBracket);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cbDefineSolidsTrippingBracket);
            this.tabPage1.Controls.Add(this.tbCTrippingBracket);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbRTrippingBracket);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(480, 400);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "TrippingBracket";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnCreateTrippingBracket
            // 
            this.btnCreateTrippingBracket.Location = new System.Drawing.Point(351, 374);
            this.btnCreateTrippingBracket.Name = "btnCreateTrippingBracket";
            this.btnCreateTrippingBracket.Size = new Size(126, 23);
            this.btnCreateTrippingBracket.TabIndex = 69;
            this.btnCreateTrippingBracket.Text = "Create Brackets";
            this.btnCreateTrippingBracket.UseVisualStyleBackColor = true;
            // 
            // btnSelSrfTrippingBracket
            // 
            this.btnSelSrfTrippingBracket.Location = new System.Drawing.Point(209, 374);
            this.btnSelSrfTrippingBracket.Name = "btnSelSrfTrippingBracket";
            this.btnSelSrfTrippingBracket.Size = new Size(136, 23);
            this.btnSelSrfTrippingBracket.TabIndex = 68;
            this.btnSelSrfTrippingBracket.Text = "Select Surfaces";
            this.btnSelSrfTrippingBracket.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(31, 342);
            this.label6.Name = "label6";
            this.label6.Size = new Size(53, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Material : ";
            // 
            // cbMaterialTrippingBracket
            // 
            this.cbMaterialTrippingBracket.FormattingEnabled = true;
            this.cbMaterialTrippingBracket.Location = new System.Drawing.Point(90, 338);
            this.cbMaterialTrippingBracket.Name = "cbMaterialTrippingBracket";
            this.cbMaterialTrippingBracket.Size = new Size(145, 21);
            this.cbMaterialTrippingBracket.TabIndex = 9;
            // 
            // tbThicknessTrippingBracket
            // 
            this.tbThicknessTrippingBracket.Location = new System.Drawing.Point(90, 312);
            this.tbThicknessTrippingBracket.Name = "tbThicknessTrippingBracket";
            this.tbThicknessTrippingBracket.Size = new Size(145, 20);
            this.tbThicknessTrippingBracket.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 315);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Thickness : ";
            // 
            // cbDefineSolidsTrippingBracket
            // 
            this.cbDefineSolidsTrippingBracket.AutoSize = true;
            this.cbDefineSolidsTrippingBracket.Location = new System.Drawing.Point(90, 365);
            this.cbDefineSolidsTrippingBracket.Name = "cbDefineSolidsTrippingBracket";
            this.cbDefineSolidsTrippingBracket.Size = new Size(118, 17);
            this.cbDefineSolidsTrippingBracket.TabIndex = 6;
            this.cbDefineSolidsTrippingBracket.Text = "Define to Database";
            this.cbDefineSolidsTrippingBracket.UseVisualStyleBackColor = true;
            // 
            // tbCTrippingBracket
            // 
            this.tbCTrippingBracket.Location = new System.Drawing.Point(90, 286);
            this.tbCTrippingBracket.Name = "tbCTrippingBracket";
            this.tbCTrippingBracket.Size = new Size(145, 20);
            this.tbCTrippingBracket.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 289);
            this.label2.Name = "label2";
            this.label2.Size = new Size(23, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "C : ";
            // 
            // tbRTrippingBracket
            // 
            this.tbRTrippingBracket.Location = new System.Drawing.Point(91, 260);
            this.tbRTrippingBracket.Name = "tbRTrippingBracket";
            this.tbRTrippingBracket.Size = new Size(144, 20);
            this.tbRTrippingBracket.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(61, 263);
            this.label1.Name = "label1";
            this.label1.Size = new Size(24, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "R : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(19, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(455, 235);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnCreateBottomSupport);
            this.tabPage2.Controls.Add(this.tbBottomSupportE);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.tbBottomSupportR4);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.tbBottomSupportR3);
            this.tabPage2.Controls.Add(this.label27);
            this.tabPage2.Controls.Add(this.tbBottomSupportR2);
            this.tabPage2.Controls.Add(this.label28);
            this.tabPage2.Controls.Add(this.tbBottomSupportD);
            this.tabPage2.Controls.Add(this.label29);
            this.tabPage2.Controls.Add(this.tbBottomSupportB);
            this.tabPage2.Controls.Add(this.label30);
            this.tabPage2.Controls.Add(this.tbBottomSupportR1);
            this.tabPage2.Controls.Add(this.label31);
            this.tabPage2.Controls.Add(this.tbBottomSupportC);
            this.tabPage2.Controls.Add(this.label32);
            this.tabPage2.Controls.Add(this.tbBottomSupportA);
            this.tabPage2.Controls.Add(this.label33);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.cbMaterialBottomSupport);
            this.tabPage2.Controls.Add(this.tbThicknessBottomSupport);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.cbDefineBottomSupport);
            this.tabPage2.Controls.Add(this.btnSelSrfBottomSupport);
            this.tabPage2.Controls.Add(this.pictureBox2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(480, 400);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "BottomSupport";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnCreateBottomSupport
            // 
            this.btnCreateBottomSupport.Location = new System.Drawing.Point(351, 374);
            this.btnCreateBottomSupport.Name = "btnCreateBottomSupport";
            this.btnCreateBottomSupport.Size = new Size(126, 23);
            this.btnCreateBottomSupport.TabIndex = 67;
            this.btnCreateBottomSupport.Text = "Create Brackets";
            this.btnCreateBottomSupport.UseVisualStyleBackColor = true;
            // 
            // tbBottomSupportE
            // 
            this.tbBottomSupportE.Location = new System.Drawing.Point(53, 350);
            this.tbBottomSupportE.Name = "tbBottomSupportE";
            this.tbBottomSupportE.Size = new Size(100, 20);
            this.tbBottomSupportE.TabIndex = 66;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 353);
            this.label4.Name = "label4";
            this.label4.Size = new Size(23, 13);
            this.label4.TabIndex = 65;
            this.label4.Text = "E : ";
            // 
            // tbBottomSupportR4
            // 
            this.tbBottomSupportR4.Location = new System.Drawing.Point(198, 324);
            this.tbBottomSupportR4.Name = "tbBottomSupportR4";
            this.tbBottomSupportR4.Size = new Size(49, 20);
            this.tbBottomSupportR4.TabIndex = 64;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(162, 327);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 13);
            this.label3.TabIndex = 63;
            this.label3.Text = "R4 : ";
            // 
            // tbBottomSupportR3
            // 
            this.tbBottomSupportR3.Location = new System.Drawing.Point(198, 298);
            this.tbBottomSupportR3.Name = "tbBottomSupportR3";
            this.tbBottomSupportR3.Size = new Size(49, 20);
            this.tbBottomSupportR3.TabIndex = 62;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(162, 301);
            this.label27.Name = "label27";
            this.label27.Size = new Size(30, 13);
            this.label27.TabIndex = 61;
            this.label27.Text = "R3 : ";
            // 
            // tbBottomSupportR2
            // 
            this.tbBottomSupportR2.Location = new System.Drawing.Point(198, 272);
            this.tbBottomSupportR2.Name = "tbBottomSupportR2";
            this.tbBottomSupportR2.Size = new Size(49, 20);
            this.tbBottomSupportR2.TabIndex = 60;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(162, 275);
            this.label28.Name = "label28";
            this.label28.Size = new Size(30, 13);
            this.label28.TabIndex = 59;
            this.label28.Text = "R2 : ";
            // 
            // tbBottomSupportD
            // 
            this.tbBottomSupportD.Location = new System.Drawing.Point(53, 324);
            this.tbBottomSupportD.Name = "tbBottomSupportD";
            this.tbBottomSupportD.Size = new Size(100, 20);
            this.tbBottomSupportD.TabIndex = 58;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(24, 327);
            this.label29.Name = "label29";
            this.label29.Size = new Size(24, 13);
            this.label29.TabIndex = 57;
            this.label29.Text = "D : ";
            // 
            // tbBottomSupportB
            // 
            this.tbBottomSupportB.Location = new System.Drawing.Point(53, 272);
            this.tbBottomSupportB.Name = "tbBottomSupportB";
            this.tbBottomSupportB.Size = new Size(100, 20);
            this.tbBottomSupportB.TabIndex = 56;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(24, 275);
            this.label30.Name = "label30";
            this.label30.Size = new Size(23, 13);
            this.label30.TabIndex = 55;
            this.label30.Text = "B : ";
            // 
            // tbBottomSupportR1
            // 
            this.tbBottomSupportR1.Location = new System.Drawing.Point(198, 246);
            this.tbBottomSupportR1.Name = "tbBottomSupportR1";
            this.tbBottomSupportR1.Size = new Size(49, 20);
            this.tbBottomSupportR1.TabIndex = 54;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(162, 249);
            this.label31.Name = "label31";
            this.label31.Size = new Size(30, 13);
            this.label31.TabIndex = 53;
            this.label31.Text = "R1 : ";
            // 
            // tbBottomSupportC
            // 
            this.tbBottomSupportC.Location = new System.Drawing.Point(53, 298);
            this.tbBottomSupportC.Name = "tbBottomSupportC";
            this.tbBottomSupportC.Size = new Size(100, 20);
            this.tbBottomSupportC.TabIndex = 52;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(24, 301);
            this.label32.Name = "label32";
            this.label32.Size = new Size(23, 13);
            this.label32.TabIndex = 51;
            this.label32.Text = "C : ";
            // 
            // tbBottomSupportA
            // 
            this.tbBottomSupportA.Location = new System.Drawing.Point(53, 246);
            this.tbBottomSupportA.Name = "tbBottomSupportA";
            this.tbBottomSupportA.Size = new Size(100, 20);
            this.tbBottomSupportA.TabIndex = 50;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(24, 249);
            this.label33.Name = "label33";
            this.label33.Size = new Size(23, 13);
            this.label33.TabIndex = 49;
            this.label33.Text = "A : ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(265, 325);
            this.label7.Name = "label7";
            this.label7.Size = new Size(53, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Material : ";
            // 
            // cbMaterialBottomSupport
            // 
            this.cbMaterialBottomSupport.FormattingEnabled = true;
            this.cbMaterialBottomSupport.Location = new System.Drawing.Point(324, 321);
            this.cbMaterialBottomSupport.Name = "cbMaterialBottomSupport";
            this.cbMaterialBottomSupport.Size = new Size(145, 21);
            this.cbMaterialBottomSupport.TabIndex = 15;
            // 
            // tbThicknessBottomSupport
            // 
            this.tbThicknessBottomSupport.Location = new System.Drawing.Point(324, 295);
            this.tbThicknessBottomSupport.Name = "tbThicknessBottomSupport";
            this.tbThicknessBottomSupport.Size = new Size(145, 20);
            this.tbThicknessBottomSupport.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(253, 298);
            this.label8.Name = "label8";
            this.label8.Size = new Size(65, 13);
            this.label8.TabIndex = 13;
            this.label8.Text = "Thickness : ";
            // 
            // cbDefineBottomSupport
            // 
            this.cbDefineBottomSupport.AutoSize = true;
            this.cbDefineBottomSupport.Location = new System.Drawing.Point(324, 348);
            this.cbDefineBottomSupport.Name = "cbDefineBottomSupport";
            this.cbDefineBottomSupport.Size = new Size(118, 17);
            this.cbDefineBottomSupport.TabIndex = 12;
            this.cbDefineBottomSupport.Text = "Define to Database";
            this.cbDefineBottomSupport.UseVisualStyleBackColor = true;
            // 
            // btnSelSrfBottomSupport
            // 
            this.btnSelSrfBottomSupport.Location = new System.Drawing.Point(209, 374);
            this.btnSelSrfBottomSupport.Name = "btnSelSrfBottomSupport";
            this.btnSelSrfBottomSupport.Size = new Size(136, 23);
            this.btnSelSrfBottomSupport.TabIndex = 7;
            this.btnSelSrfBottomSupport.Text = "Select Surfaces";
            this.btnSelSrfBottomSupport.UseVisualStyleBackColor = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Resources.Bottom_Support;
            this.pictureBox2.Location = new System.Drawing.Point(14, 6);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(455, 235);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnUpdateBottomSupportT2);
            this.tabPage3.Controls.Add(this.tbR2BottomSupportT2);
            this.tabPage3.Controls.Add(this.label23);
            this.tabPage3.Controls.Add(this.tbE2BottomSupportT2);
            this.tabPage3.Controls.Add(this.label22);
            this.tabPage3.Controls.Add(this.tbCBottomSupportT2);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.tbE1BottomSupportT2);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.tbR1BottomSupportT2);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.cbMaterialBottomSupportT2);
            this.tabPage3.Controls.Add(this.tbThicknessBottomSupportT2);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.tbBBottomSupportT2);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.tbABottomSupportT2);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.pictureBox3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new Size(480, 400);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "BottomSupportT2";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnUpdateBottomSupportT2
            // 
            this.btnUpdateBottomSupportT2.Location = new System.Drawing.Point(351, 374);
            this.btnUpdateBottomSupportT2.Name = "btnUpdateBottomSupportT2";
            this.btnUpdateBottomSupportT2.Size = new Size(126, 23);
            this.btnUpdateBottomSupportT2.TabIndex = 69;
            this.btnUpdateBottomSupportT2.Text = "Update Brackets";
            this.btnUpdateBottomSupportT2.UseVisualStyleBackColor = true;
            this.btnUpdateBottomSupportT2.Click += new EventHandler(this.btnUpdateBottomSupportT2_Click);
            // 
            // tbR2BottomSupportT2
            // 
            this.tbR2BottomSupportT2.Location = new System.Drawing.Point(291, 307);
            this.tbR2BottomSupportT2.Name = "tbR2BottomSupportT2";
            this.tbR2BottomSupportT2.Size = new Size(145, 20);
            this.tbR2BottomSupportT2.TabIndex = 37;
            this.tbR2BottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(255, 310);
            this.label23.Name = "label23";
            this.label23.Size = new Size(30, 13);
            this.label23.TabIndex = 36;
            this.label23.Text = "R2 : ";
            // 
            // tbE2BottomSupportT2
            // 
            this.tbE2BottomSupportT2.Location = new System.Drawing.Point(386, 333);
            this.tbE2BottomSupportT2.Name = "tbE2BottomSupportT2";
            this.tbE2BottomSupportT2.Size = new Size(50, 20);
            this.tbE2BottomSupportT2.TabIndex = 35;
            this.tbE2BottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(351, 337);
            this.label22.Name = "label22";
            this.label22.Size = new Size(29, 13);
            this.label22.TabIndex = 34;
            this.label22.Text = "E2 : ";
            // 
            // tbCBottomSupportT2
            // 
            this.tbCBottomSupportT2.Location = new System.Drawing.Point(291, 255);
            this.tbCBottomSupportT2.Name = "tbCBottomSupportT2";
            this.tbCBottomSupportT2.Size = new Size(145, 20);
            this.tbCBottomSupportT2.TabIndex = 33;
            this.tbCBottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(255, 258);
            this.label21.Name = "label21";
            this.label21.Size = new Size(23, 13);
            this.label21.TabIndex = 32;
            this.label21.Text = "C : ";
            // 
            // tbE1BottomSupportT2
            // 
            this.tbE1BottomSupportT2.Location = new System.Drawing.Point(291, 334);
            this.tbE1BottomSupportT2.Name = "tbE1BottomSupportT2";
            this.tbE1BottomSupportT2.Size = new Size(50, 20);
            this.tbE1BottomSupportT2.TabIndex = 31;
            this.tbE1BottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(255, 337);
            this.label19.Name = "label19";
            this.label19.Size = new Size(29, 13);
            this.label19.TabIndex = 30;
            this.label19.Text = "E1 : ";
            // 
            // tbR1BottomSupportT2
            // 
            this.tbR1BottomSupportT2.Location = new System.Drawing.Point(291, 281);
            this.tbR1BottomSupportT2.Name = "tbR1BottomSupportT2";
            this.tbR1BottomSupportT2.Size = new Size(145, 20);
            this.tbR1BottomSupportT2.TabIndex = 29;
            this.tbR1BottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(255, 284);
            this.label20.Name = "label20";
            this.label20.Size = new Size(30, 13);
            this.label20.TabIndex = 28;
            this.label20.Text = "R1 : ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 337);
            this.label9.Name = "label9";
            this.label9.Size = new Size(53, 13);
            this.label9.TabIndex = 27;
            this.label9.Text = "Material : ";
            // 
            // cbMaterialBottomSupportT2
            // 
            this.cbMaterialBottomSupportT2.FormattingEnabled = true;
            this.cbMaterialBottomSupportT2.Location = new System.Drawing.Point(95, 333);
            this.cbMaterialBottomSupportT2.Name = "cbMaterialBottomSupportT2";
            this.cbMaterialBottomSupportT2.Size = new Size(145, 21);
            this.cbMaterialBottomSupportT2.TabIndex = 26;
            // 
            // tbThicknessBottomSupportT2
            // 
            this.tbThicknessBottomSupportT2.Location = new System.Drawing.Point(95, 307);
            this.tbThicknessBottomSupportT2.Name = "tbThicknessBottomSupportT2";
            this.tbThicknessBottomSupportT2.Size = new Size(145, 20);
            this.tbThicknessBottomSupportT2.TabIndex = 25;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(24, 310);
            this.label10.Name = "label10";
            this.label10.Size = new Size(65, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Thickness : ";
            // 
            // tbBBottomSupportT2
            // 
            this.tbBBottomSupportT2.Location = new System.Drawing.Point(95, 281);
            this.tbBBottomSupportT2.Name = "tbBBottomSupportT2";
            this.tbBBottomSupportT2.Size = new Size(145, 20);
            this.tbBBottomSupportT2.TabIndex = 22;
            this.tbBBottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(59, 284);
            this.label11.Name = "label11";
            this.label11.Size = new Size(23, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "B : ";
            // 
            // tbABottomSupportT2
            // 
            this.tbABottomSupportT2.Location = new System.Drawing.Point(95, 255);
            this.tbABottomSupportT2.Name = "tbABottomSupportT2";
            this.tbABottomSupportT2.Size = new Size(145, 20);
            this.tbABottomSupportT2.TabIndex = 20;
            this.tbABottomSupportT2.TextChanged += new EventHandler(this.formInputsChangedBST2);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(59, 258);
            this.label12.Name = "label12";
            this.label12.Size = new Size(23, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "A : ";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Resources.Bracket_BottomSupportT2;
            this.pictureBox3.Location = new System.Drawing.Point(13, 12);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(455, 235);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnUpdateNormal);
            this.tabPage4.Controls.Add(this.tbR3);
            this.tabPage4.Controls.Add(this.label26);
            this.tabPage4.Controls.Add(this.tbR2);
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Controls.Add(this.tbE2);
            this.tabPage4.Controls.Add(this.label24);
            this.tabPage4.Controls.Add(this.tbB);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Controls.Add(this.tbR1);
            this.tabPage4.Controls.Add(this.label17);
            this.tabPage4.Controls.Add(this.label13);
            this.tabPage4.Controls.Add(this.cbMaterialParametric);
            this.tabPage4.Controls.Add(this.tbThicknessParametric);
            this.tabPage4.Controls.Add(this.label14);
            this.tabPage4.Controls.Add(this.tbE1);
            this.tabPage4.Controls.Add(this.label15);
            this.tabPage4.Controls.Add(this.tbA);
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.pictureBox4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new Padding(3);
            this.tabPage4.Size = new Size(480, 400);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Normal";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnUpdateNormal
            // 
            this.btnUpdateNormal.Location = new System.Drawing.Point(351, 374);
            this.btnUpdateNormal.Name = "btnUpdateNormal";
            this.btnUpdateNormal.Size = new Size(126, 23);
            this.btnUpdateNormal.TabIndex = 71;
            this.btnUpdateNormal.Text = "Update Brackets";
            this.btnUpdateNormal.UseVisualStyleBackColor = true;
            this.btnUpdateNormal.Click += new EventHandler(this.btnUpdateNormal_Click);
            // 
            // tbR3
            // 
            this.tbR3.Location = new System.Drawing.Point(199, 310);
            this.tbR3.Name = "tbR3";
            this.tbR3.Size = new Size(49, 20);
            this.tbR3.TabIndex = 48;
            this.tbR3.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(163, 313);
            this.label26.Name = "label26";
            this.label26.Size = new Size(30, 13);
            this.label26.TabIndex = 47;
            this.label26.Text = "R3 : ";
            // 
            // tbR2
            // 
            this.tbR2.Location = new System.Drawing.Point(199, 284);
            this.tbR2.Name = "tbR2";
            this.tbR2.Size = new Size(49, 20);
            this.tbR2.TabIndex = 46;
            this.tbR2.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(163, 287);
            this.label25.Name = "label25";
            this.label25.Size = new Size(30, 13);
            this.label25.TabIndex = 45;
            this.label25.Text = "R2 : ";
            // 
            // tbE2
            // 
            this.tbE2.Location = new System.Drawing.Point(54, 336);
            this.tbE2.Name = "tbE2";
            this.tbE2.Size = new Size(100, 20);
            this.tbE2.TabIndex = 44;
            this.tbE2.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(19, 339);
            this.label24.Name = "label24";
            this.label24.Size = new Size(29, 13);
            this.label24.TabIndex = 43;
            this.label24.Text = "E2 : ";
            // 
            // tbB
            // 
            this.tbB.Location = new System.Drawing.Point(54, 284);
            this.tbB.Name = "tbB";
            this.tbB.Size = new Size(100, 20);
            this.tbB.TabIndex = 42;
            this.tbB.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(25, 287);
            this.label18.Name = "label18";
            this.label18.Size = new Size(23, 13);
            this.label18.TabIndex = 41;
            this.label18.Text = "B : ";
            // 
            // tbR1
            // 
            this.tbR1.Location = new System.Drawing.Point(199, 258);
            this.tbR1.Name = "tbR1";
            this.tbR1.Size = new Size(49, 20);
            this.tbR1.TabIndex = 40;
            this.tbR1.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(163, 261);
            this.label17.Name = "label17";
            this.label17.Size = new Size(30, 13);
            this.label17.TabIndex = 39;
            this.label17.Text = "R1 : ";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(268, 312);
            this.label13.Name = "label13";
            this.label13.Size = new Size(53, 13);
            this.label13.TabIndex = 38;
            this.label13.Text = "Material : ";
            // 
            // cbMaterialParametric
            // 
            this.cbMaterialParametric.FormattingEnabled = true;
            this.cbMaterialParametric.Location = new System.Drawing.Point(327, 309);
            this.cbMaterialParametric.Name = "cbMaterialParametric";
            this.cbMaterialParametric.Size = new Size(145, 21);
            this.cbMaterialParametric.TabIndex = 37;
            // 
            // tbThicknessParametric
            // 
            this.tbThicknessParametric.Location = new System.Drawing.Point(327, 283);
            this.tbThicknessParametric.Name = "tbThicknessParametric";
            this.tbThicknessParametric.Size = new Size(145, 20);
            this.tbThicknessParametric.TabIndex = 36;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(256, 286);
            this.label14.Name = "label14";
            this.label14.Size = new Size(65, 13);
            this.label14.TabIndex = 35;
            this.label14.Text = "Thickness : ";
            // 
            // tbE1
            // 
            this.tbE1.Location = new System.Drawing.Point(54, 310);
            this.tbE1.Name = "tbE1";
            this.tbE1.Size = new Size(100, 20);
            this.tbE1.TabIndex = 33;
            this.tbE1.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(19, 313);
            this.label15.Name = "label15";
            this.label15.Size = new Size(29, 13);
            this.label15.TabIndex = 32;
            this.label15.Text = "E1 : ";
            // 
            // tbA
            // 
            this.tbA.Location = new System.Drawing.Point(54, 258);
            this.tbA.Name = "tbA";
            this.tbA.Size = new Size(100, 20);
            this.tbA.TabIndex = 31;
            this.tbA.TextChanged += new EventHandler(this.formInputsChangedNormal);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(25, 261);
            this.label16.Name = "label16";
            this.label16.Size = new Size(23, 13);
            this.label16.TabIndex = 30;
            this.label16.Text = "A : ";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = Resources.bracketNormal;
            this.pictureBox4.Location = new System.Drawing.Point(8, 8);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(455, 235);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 28;
            this.pictureBox4.TabStop = false;
            // 
            // FormEditBracket
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(507, 540);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.tabControl1);
            this.Name = "FormEditBracket";
            this.Text = "Edit Bracket";
            this.FormClosing += new FormClosingEventHandler(this.FormEditBracket_FormClosing);
            this.Load += new EventHandler(this.FormEditBracket_Load);
            ((ISupportInitialize)(this.pbInfo)).EndInit();
            ((ISupportInitialize)(this.pictureBox5)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
