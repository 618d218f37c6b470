/*
 * Edits one or more face-plate stiffeners in a Rhino model through a form. It shows a live preview
 * and writes the changes to the database and the document. Load reads the stiffener records for
 * the selected objects, hides their document objects and fills the controls from the first record.
 * After that, every watched control change goes through formInputsChanged: updateFaceplates copies
 * the form values onto each stiffener object, then CmdAddFacePlate.updateConduit redraws the
 * preview and returns the breps kept in idBrepPairs. Update saves each record, rebuilds the
 * stiffener through csStiffenerEditer and closes the form. Closing shows the hidden objects again
 * and turns the preview off.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic;
using TalnoLor.Logic.Enums;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using static TalnoLor.Logic.Enums.csEnum;

namespace TalnoLor.View.Forms
{
    public class FormEditFacePlate : Form
    {
        /// <summary>
        /// These static fields are shared by every instance of the form: the constructor overwrites
        /// stiffenerRefs and stiffenerID, and setThrow overwrites throw1 and throw2.
        /// </summary>
        private static string stiffenerID;
        private static Throw throw1, throw2;
        /// <summary>
        /// Maps a stiffener's recID to the preview face-plate brep returned by the most recent
        /// updateConduit call. The Lean On Line End buttons index it by recID, so a preview must
        /// exist for every stiffener before those buttons are used.
        /// </summary>
        internal static Dictionary<int, Brep> idBrepPairs = new Dictionary<int, Brep>();
        private static ObjRef[] stiffenerRefs;
        private Button btnFlipRefCrv;
        private ComboBox cbStartCut;
        private PictureBox pictureBox1;
        private Button btnSelEnd;
        private Button btnSelStart;
        private TextBox tbEnd;
        private Label lblEnd;
        private TextBox tbStart;
        private Label lblStart;
        private static csStiffenerEditer editer = new csStiffenerEditer();
        /// <summary>
        /// Filled in Load from the selected objects. Index 0 supplies the values shown in the
        /// controls, and edits are applied to every entry.
        /// </summary>
        private List<csStiffener> stiffeners = new List<csStiffener>();
        private ComboBox cbProfile;
        private GroupBox groupBox2;
        private RadioButton rbCenter;
        private RadioButton rbThrow2;
        private RadioButton rbThrow1;
        private GroupBox groupBox1;
        private RadioButton rbOut;
        private RadioButton rbIn;
        private Button updateButton;
        private Label label5;
        private Label PartIdLabel;
        private Label label1;

        private TextBox tbWeldingSideLength;
        private Label label4;
        private GroupBox groupBox3;
        private RadioButton rbTypeL;
        private RadioButton rbTypeT;

        private PictureBox pbInfo;
        private Label label6;
        private TextBox tbEndExtension;
        private TextBox tbStartExtension;
        private Label label7;
        private CheckBox cbGet2D;
        private GroupBox groupBox4;
        private PictureBox pbStartCut;
        private Label lblStartCutFormat;
        private GroupBox groupBox5;
        private Label lblEndCutFormat;
        private PictureBox pbEndCut;
        private ComboBox cbEndCut;
        private Button btnMoveCutStart;
        private Button btnMoveCutEnd;
        private ComboBox cbMaterial;
        private Label label2;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reads the "StiffenerID" user string from the first reference, so the array must hold at
        /// least one element. Places the form at the last saved location instead of letting Windows
        /// position it.
        /// </summary>
        public FormEditFacePlate(ObjRef[] _stiffenerRefs)
        {
            stiffenerRefs = _stiffenerRefs;
            stiffenerID = stiffenerRefs[0].Object().Attributes.GetUserString("StiffenerID");
            InitializeComponent();
            Icon = Resources.valvivellcon;
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.lastPositionFormEditFacePlate;
        }

        /// <summary>
        /// Setting the text and combo values below raises TextChanged on controls that the designer
        /// already wired to formInputsChanged. Each of those calls tries a preview early; a failure
        /// is swallowed inside formInputsChanged.
        /// </summary>
        private void FormEditFacePlate_Load(object sender, EventArgs e)
        {
            var cutTypes = repoStiffenerEndType.GetObjects(false);
            cutTypes = csFormHandler.GetFilteredEndTypes(cutTypes);
            // The handler is detached while the data source is assigned because binding raises
            // SelectedIndexChanged. updateFaceplates would then index stiffeners before they are
            // loaded.
            cbMaterial.SelectedIndexChanged -= cbMaterial_SelectedIndexChanged;
            cbMaterial.DataSource = repoMaterial.getAll();
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";
            cbMaterial.SelectedIndexChanged += cbMaterial_SelectedIndexChanged;

            // Each cut combo gets its own list instance, so the two combos do not share a binding
            // position and choosing a start cut does not move the end cut.
            var cuts = new List<csStiffenerEndType>(cutTypes);
            cbStartCut.DataSource = cuts.Select(r => r.Name).ToList();
            cbEndCut.DataSource = cutTypes.Select(r => r.Name).ToList();

            List<string> Ids = csStiffenerHandler.getStiffenerIds(stiffenerRefs);

            stiffeners = repoStiffener.getFromIds(Ids);

            // The real document objects stay hidden while the form previews the edit;
            // FormEditFacePlate_FormClosing makes them visible again.
            csStiffenerHandler.setStiffenersVisibility(stiffeners, false);

            var stiff = stiffeners.First();
            if (stiff == null)
            {
                csLogger.showMB("This stiffener is deleted from database!");
                Close();
                return;
            }
            lblStart.Text = stiff.refCrvAxis + " Start : ";
            lblEnd.Text = stiff.refCrvAxis + " End : ";
            FormPlaceStiffeners.refCrvAxis = stiff.refCrvAxis;
            tbStart.Text = stiff.startPosStr;
            tbEnd.Text = stiff.endPosStr;
            cbStartCut.Text = stiff.startCut;
            cbEndCut.Text = stiff.endCut;
            tbEndExtension.Text = stiff.endExt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            tbStartExtension.Text = stiff.startExt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            tbWeldingSideLength.Text = stiff.weldingSideLength.ToString();
            // The 2D option counts as on when the object's "NSGetStiffener2D" user string contains
            // "true" anywhere in it.
            cbGet2D.Checked = stiff.docObj.Attributes.GetUserString("NSGetStiffener2D").Contains("true");

            // setFormData fills the remaining controls with listeners detached. formInputsChanged
            // then builds the first complete preview from the finished form.
            setFormData();
            formInputsChanged(null, null);
        }

        #region CREATE_STIFFENER

        /// <summary>
        /// Lets the user pick a point in the viewport and keeps only its coordinate along the
        /// reference axis as the start position.
        /// </summary>
        private void btnSelStart_Click(object sender, EventArgs e)
        {
            var gp = new GetPoint();
            gp.SetCommandPrompt("Select start point");
            gp.AcceptNothing(false);

            GetResult get_rc = gp.Get();
            Point3d refPt;
            if (get_rc == GetResult.Point)
                refPt = gp.Point();
            else
                return;

            double start = 0;
            // An empty axis is replaced by "X" on stiffeners[0] itself, so the default persists
            // for later picks. Any axis other than X, Y or Z leaves start at 0.
            if (stiffeners[0].refCrvAxis == "")
            {
                csLogger.log("Axis information is not defined! X axis will be used as default.");
                stiffeners[0].refCrvAxis = "X";
            }
            switch (stiffeners[0].refCrvAxis)
            {
                case "X":
                    start = refPt.X;
                    break;

                case "Y":
                    start = refPt.Y;
                    break;

                case "Z":
                    start = refPt.Z;
                    break;
            }

            // Written with two decimals in invariant culture; for example, X = 1234.567 becomes
            // "1234.57". The TextChanged handler then refreshes the preview.
            tbStart.Text = start.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rebuilds the preview from the current form. Exceptions from partial input are swallowed,
        /// for example "-" in a position box, which makes getPosition throw. In that case the
        /// previous preview stays on screen.
        /// </summary>
        private void formInputsChanged(object sender, EventArgs e)
        {
            // Detached so that changes made while building the preview do not re-enter this
            // method.
            controlListeners(false);
            try
            {
                updateFaceplates();

                List<(ObjRef stiffenerRef, List<Curve> sweepCurves, double sweepRadius, Curve topCutter, bool create3DBase, List<csStiffenerCustomCutout> customCutouts)> stiffenerData = new List<(ObjRef stiffenerRef, List<Curve> sweepCurves, double sweepRadius, Curve topCutter, bool create3DBase, List<csStiffenerCustomCutout> customCutouts)>();

                var type = getType();
                foreach (var stf in stiffeners)
                {
                    // Tags the sweep curve with the stiffener's record id before it is passed to
                    // the preview.
                    stf.rawSweepCurve.SetUserString("NSRefCrvStiffenerID", stf.recID.ToStr());
                    stiffenerData.Add((new ObjRef(stf.onPartObj.Id), new List<Curve> { stf.rawSweepCurve }, stf.onPartThickness, null, false, stf.customCutouts));
                    // The call runs once per stiffener with the growing list, so the last call
                    // covers all stiffeners and its brep map is the one kept. Dimensions, throw
                    // and welding length come from stiffeners[0], while cut and position values
                    // come from the form.
                    idBrepPairs = CmdAddFacePlate.updateConduit(stiffenerData, RhinoDoc.ActiveDoc, Convert.ToInt32(stiffeners[0].width1), Convert.ToInt32(stiffeners[0].height1), cbProfile.Text, getInOut(), cbStartCut.Text, cbEndCut.Text, stiffeners[0].thrw, "Perpendicular", "None", getPosition("Start"), getPosition("End"), type.ToString().Replace("FacePlate", ""), getWeldingSideLength(type));
                }
            }
            catch { }
            // Runs even when the preview fails, because the catch above swallows the exception.
            controlListeners(true);
        }

        /// <summary>
        /// Copies the form's values onto every loaded stiffener object. It writes no database or
        /// document data; updateStiffenerWithoutClose does that.
        /// </summary>
        private void updateFaceplates()
        {
            var throw1 = getThrow();

            var inOut = getInOut();
            var (itemPropName, itemPropWidth, itemPropHeight, itemPropCornerCut, itemPropWebScallopRadius) = csStiffenerHandler.getProfileInfo(cbProfile.Text);

            var type = getType();
            var weldingLength = getWeldingSideLength(type);

            // The type name loses its "FacePlate" prefix, so FacePlateT is passed as "T" and
            // FacePlateL as "L". The width comes from the selected profile, and the thickness from
            // the first stiffener.
            double moveAmountFacePlate = csFacePlateHandler.getMoveAmount(type.ToString().Replace("FacePlate", ""), Convert.ToInt32(itemPropWidth), stiffeners[0].onPartThickness, weldingLength);

            var (startExt, endExt) = getExtension();
            foreach (var stiffener in stiffeners)
            {
                stiffener.startPos = getPosition("Start");
                stiffener.endPos = getPosition("End");

                stiffener.type = type;
                stiffener.thrw = throw1;
                stiffener.inOut = getInOut();
                stiffener.profile = cbProfile.Text;
                stiffener.startCut = cbStartCut.Text;
                stiffener.endCut = cbEndCut.Text;
                stiffener.facePlateMoveAmount = moveAmountFacePlate;
                stiffener.weldingSideLength = weldingLength;
                stiffener.type = type;
                stiffener.startExt = startExt;
                stiffener.endExt = endExt;
                stiffener.get2D = cbGet2D.Checked;
                stiffener.Material = cbMaterial.Text;
                // Throws if the material combo has no selection; formInputsChanged catches that,
                // but the direct call from cbMaterial_SelectedIndexChanged does not.
                stiffener.MaterialID = (int)cbMaterial.SelectedValue;
            }
        }

        /// <summary>
        /// Parses both extension boxes in invariant culture. A box that does not parse is logged
        /// and counts as 0, and the other box is unaffected.
        /// </summary>
        private (double startExt, double endExt) getExtension()
        {
            double startExt = 0, endExt = 0;
            try
            {
                startExt = double.Parse(tbStartExtension.Text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { csLogger.log("Failed to parse start extension value, setting start extension as 0."); startExt = 0; }
            try
            {
                endExt = double.Parse(tbEndExtension.Text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { csLogger.log("Failed to parse end extension value, setting end extension as 0."); endExt = 0; }

            return (startExt, endExt);
        }

        /// <summary>
        /// Turns the start or end box into a coordinate along the reference axis. Any side name
        /// other than "Start" or "End" gives 0.
        /// </summary>
        private double getPosition(string position)
        {
            switch (position)
            {
                case "Start":
                    // A blank box stands for an open bound: -999999 for start and 999999 for end.
                    // Non-blank text that does not parse throws.
                    if (string.IsNullOrWhiteSpace(tbStart.Text))
                        return -999999;
                    return double.Parse(tbStart.Text, System.Globalization.CultureInfo.InvariantCulture);

                case "End":
                    if (string.IsNullOrWhiteSpace(tbEnd.Text))
                        return 999999;
                    return double.Parse(tbEnd.Text, System.Globalization.CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Mirrors btnSelStart_Click for the end position, including the persistent default to "X".
        /// </summary>
        private void btnSelEnd_Click(object sender, EventArgs e)
        {
            var gp = new GetPoint();
            gp.SetCommandPrompt("Select end point");
            gp.AcceptNothing(false);

            GetResult get_rc = gp.Get();
            Point3d refPt;
            if (get_rc == GetResult.Point)
                refPt = gp.Point();
            else
                return;

            double end = 0;
            if (stiffeners[0].refCrvAxis == "")
            {
                csLogger.log("Axis information is not defined! X axis will be used as default.");
                stiffeners[0].refCrvAxis = "X";
            }
            switch (stiffeners[0].refCrvAxis)
            {
                case "X":
                    end = refPt.X;
                    break;

                case "Y":
                    end = refPt.Y;
                    break;

                case "Z":
                    end = refPt.Z;
                    break;
            }
            tbEnd.Text = end.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion CREATE_STIFFENER

        #region EDIT_FORM

        /// <summary>
        /// Fills the type, in-out, throw, profile and material controls from stiffeners[0], with
        /// listeners detached so that each assignment does not trigger a preview.
        /// </summary>
        private void setFormData()
        {
            controlListeners(false);

            PartIdLabel.Text = stiffeners[0].onPartId;

            setType();

            if (stiffeners[0].inOut == InOut.In)
                rbIn.Checked = true;
            else
                rbOut.Checked = true;

            setThrow();

            var profiles = repoProfileType.getFacePlateProfiles();
            // When the filter setting is on, only profiles named in the settings list remain. An
            // empty result shows a warning but still binds the empty list.
            if (Settings.Default.FilterProfileLibrary)
            {
                profiles = profiles.Where(r => Settings.Default.FilterProfileLibraryList.Contains(r.Name)).ToList();
                if (profiles.Count == 0)
                    csLogger.showMB("Please add a profile type to filtered list or uncheck profile filter!");
            }
            cbProfile.DataSource = profiles;
            cbProfile.DisplayMember = "Name";
            cbProfile.ValueMember = "ID";
            // The stored profile is selected by its name.
            cbProfile.Text = stiffeners[0].profile;

            SelectStiffenerMaterial(stiffeners[0]);

            controlListeners(true);
        }

        /// <summary>
        /// Selects the first material whose Name equals the stiffener's Material. If nothing
        /// matches, the current selection is kept.
        /// </summary>
        private void SelectStiffenerMaterial(csStiffener stiffener)
        {
            for (int i = 0; i < cbMaterial.Items.Count; i++)
            {
                if ((cbMaterial.Items[i] as nsMaterial).Name == stiffener.Material)
                {
                    cbMaterial.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Reverses the raw and position-filtered sweep curves of every stiffener in place and
        /// refreshes the preview. The reversal changes which curve end GetExtendCurveEnd and the
        /// throw options see first.
        /// </summary>
        private void btnFlipRefCrv_Click(object sender, EventArgs e)
        {
            stiffeners.ForEach(r => r.rawSweepCurve.Reverse());
            stiffeners.ForEach(r => r.posFilteredSweepCurve.Reverse());
            formInputsChanged(null, null);
        }

        /// <summary>
        /// Attaches or detaches formInputsChanged on the watched controls, and calls must stay
        /// paired. Attaching twice without detaching makes each change run the preview twice.
        /// </summary>
        private void controlListeners(bool Activate)
        {
            if (Activate)
            {
                tbStart.TextChanged += formInputsChanged;
                tbEnd.TextChanged += formInputsChanged;
                tbWeldingSideLength.TextChanged += formInputsChanged;
                cbProfile.TextChanged += formInputsChanged;
                cbStartCut.TextChanged += formInputsChanged;
                cbEndCut.TextChanged += formInputsChanged;
                // One handler per two-button group is enough, because unchecking rbIn or rbTypeT
                // also raises its CheckedChanged. The throw group wires all three buttons, so one
                // switch raises two events.
                rbIn.CheckedChanged += formInputsChanged;
                rbThrow1.CheckedChanged += formInputsChanged;
                rbThrow2.CheckedChanged += formInputsChanged;
                rbCenter.CheckedChanged += formInputsChanged;
                rbTypeT.CheckedChanged += formInputsChanged;
            }
            else
            {
                tbStart.TextChanged -= formInputsChanged;
                tbEnd.TextChanged -= formInputsChanged;
                tbWeldingSideLength.TextChanged -= formInputsChanged;
                cbProfile.TextChanged -= formInputsChanged;
                cbStartCut.TextChanged -= formInputsChanged;
                cbEndCut.TextChanged -= formInputsChanged;
                rbIn.CheckedChanged -= formInputsChanged;
                rbThrow1.CheckedChanged -= formInputsChanged;
                rbThrow2.CheckedChanged -= formInputsChanged;
                rbCenter.CheckedChanged -= formInputsChanged;
                rbTypeT.CheckedChanged -= formInputsChanged;
            }
        }

        /// <summary>
        /// Both positions must parse in invariant culture, and end must be strictly greater than
        /// start. For example, start 100 with end 100 is rejected. The ±999999 values left by the
        /// Lean On buttons pass this check.
        /// </summary>
        private bool positionsAreValid()
        {
            if (!double.TryParse(tbStart.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double start))
                return false;
            if (!double.TryParse(tbEnd.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double end))
                return false;

            if (end <= start)
                return false;
            return true;
        }

        private InOut getInOut()
        {
            if (rbIn.Checked)
                return InOut.In;
            return InOut.Out;
        }

        /// <summary>
        /// The throw radio buttons carry the option names set by setThrow. The checked button's
        /// label is parsed back into a Throw value.
        /// </summary>
        private Throw getThrow()
        {
            if (rbThrow1.Checked)
            {
                Throw t1;
                // If the label does not parse, TryParse leaves t1 at the default Throw value.
                Enum.TryParse(rbThrow1.Text, out t1);
                return t1;
            }
            else if (rbThrow2.Checked)
            {
                Throw t2;
                Enum.TryParse(rbThrow2.Text, out t2);
                return t2;
            }
            else
                return Throw.Center;
        }

        /// <summary>
        /// Saves each stiffener's form values to its database row and then rebuilds the stiffener
        /// in the document. Returns early, changing nothing, when the positions are invalid.
        /// </summary>
        private void updateStiffenerWithoutClose()
        {
            // check positions
            if (!positionsAreValid())
            {
                csLogger.showMB("Please check start & end positions!");
                return;
            }
            // Reset before the loop, so that UpdateCutParts at the end works only on the parts
            // gathered during this update.
            csStiffenerEditer.cutPartIds = new List<string>();

            var doc = RhinoDoc.ActiveDoc;

            InOut inOut = getInOut();

            // update stiffener
            foreach (csStiffener stiffener in stiffeners)
            {
                // The delete listener is switched off for each stiffener and is not switched back
                // on here; updateButton_Click turns it on again after this method.
                csEventHandler.setDeleteListener(false);
                Throw thrw = getThrow();

                string stId = stiffener.recID.ToString();
                double startPos = double.Parse(tbStart.Text, System.Globalization.CultureInfo.InvariantCulture);
                double endPos = double.Parse(tbEnd.Text, System.Globalization.CultureInfo.InvariantCulture);
                var (startExt, endExt) = getExtension();
                string axis = "";

                string startCut = cbStartCut.Text;
                string endCut = cbEndCut.Text;

                var type = getType();
                var weldingLength = getWeldingSideLength(type);

                using (var context = new steelerEntities())
                {
                    context.Database.Connection.Open();

                    var _stifTable = context.SeparateStiffenerTable.Where(r => r.ID == stiffener.recID);

                    foreach (var table in _stifTable)
                    {
                        // A change between In and Out toggles onSweepLine. The comparison must use
                        // the old InOut value, which is why it comes before the assignment.
                        if (table.InOut != inOut.ToString()) table.onSweepLine = !table.onSweepLine;
                        table.InOut = inOut.ToString();
                        table.Throw = thrw.ToString();
                        table.ProfileType = cbProfile.Text;
                        table.StartPosV2 = startPos;
                        table.EndPosV2 = endPos;
                        table.StartCutType = startCut;
                        table.EndCutType = endCut;
                        // The end extension is stored in Extension and the start extension in
                        // ExtensionStart.
                        table.Extension = endExt;
                        table.ExtensionStart = startExt;
                        axis = table.RefCrvAxis;

                        table.facePlateMoveAmount = csStiffenerHandler.getFacePlateMoveAmount(stiffener.width1, stiffener.onPartThickness, type, weldingLength);

                        table.refCurve = csMethods.serializeCurve(stiffener.rawSweepCurve);
                        table.MaterialID = stiffener.MaterialID.Value;
                    }

                    // After the save, any cached cutout record for this stiffener is removed from
                    // CmdAddStiffenerCutout, so it is read again later.
                    context.SaveChanges();
                    // if stiffener is updated in db, remove its cutout rec.
                    if (CmdAddStiffenerCutout.stiffenerRecs.ContainsKey(stId))
                        CmdAddStiffenerCutout.stiffenerRecs.Remove(stId);
                }

                // Reloads the saved record into the axis labels and position boxes. Because
                // listeners are attached, setting those boxes also reruns the preview.
                readStiffenerData(stId);

                // The document object is rebuilt from a fresh stiffener built from the saved
                // values. The reference axis is recomputed from the current sweep curve, and the
                // orientation is fixed to "Perpendicular".
                csStiffenerEditer.editStiffener(stiffener.docObj.Id,
                    new csStiffener()
                    {
                        recID = Convert.ToInt32(stId),
                        inOut = inOut,
                        thrw = thrw,
                        profile = cbProfile.Text,
                        rawSweepCurve = stiffener.rawSweepCurve,

                        onPartId = stiffener.onPartId,
                        refCrvAxis = CmdAddFacePlate.getRefCrvAx(stiffener.rawSweepCurve),
                        startPos = startPos,
                        endPos = endPos,
                        startCut = startCut,
                        endCut = endCut,
                        Orientation = "Perpendicular",
                        facePlateMoveAmount = stiffener.facePlateMoveAmount,
                        onPartThickness = stiffener.onPartThickness,
                        weldingSideLength = weldingLength,
                        Number = stiffener.Number,
                        get2D = stiffener.get2D,
                        startExt = startExt,
                        endExt = endExt,
                        assemblyName = stiffener.assemblyName,
                        Material = stiffener.Material,
                        MaterialID = stiffener.MaterialID,
                        block = stiffener.block
                    });
            }

            // Turns off the preview and then updates the parts collected in cutPartIds during the
            // edits.
            CmdAddFacePlate.disableConduit();
            csStiffenerEditer.UpdateCutParts();
        }

        /// <summary>
        /// A T face plate always has a welding side length of 0. For L, the text is parsed in the
        /// current culture, unlike the other fields, and falls back to 0 on failure.
        /// </summary>
        private double getWeldingSideLength(stiffenerType type)
        {
            if (type == stiffenerType.FacePlateT)
                return 0;
            else
            {
                try { return Convert.ToDouble(tbWeldingSideLength.Text); }
                catch { return 0; }
            }
        }

        private stiffenerType getType()
        {
            if (rbTypeT.Checked)
                return stiffenerType.FacePlateT;
            else
                return stiffenerType.FacePlateL;
        }

        /// <summary>
        /// Reloads one stiffener record by id and refreshes the axis labels, the position boxes and
        /// the shared width, height and axis values on FormPlaceStiffeners. If the record is gone,
        /// it warns and closes the form.
        /// </summary>
        internal void readStiffenerData(string stifId)
        {
            var stiffener = repoStiffener.getFromIds(new List<string> { stifId }).FirstOrDefault();

            if (stiffener == null)
            {
                csLogger.showMB("This stiffener is deleted from database!");
                Close();
                return;
            }

            lblStart.Text = stiffener.refCrvAxis + " Start : ";
            lblEnd.Text = stiffener.refCrvAxis + " End : ";
            FormPlaceStiffeners.refCrvAxis = stiffener.refCrvAxis;
            FormPlaceStiffeners.w1 = stiffener.width1;
            FormPlaceStiffeners.h1 = stiffener.height1;
            tbStart.Text = stiffener.startPosStr;
            tbEnd.Text = stiffener.endPosStr;
        }

        /// <summary>
        /// Saves, turns the delete listener back on and closes the form. Invalid positions stop the
        /// action before anything is saved.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            if (!positionsAreValid())
            {
                csLogger.showMB("Please check start & end positions!");
                return;
            }
            updateStiffenerWithoutClose();
            csEventHandler.setDeleteListener(true);
            Close();
        }

        /// <summary>
        /// Negative coordinates are clamped to 0 before saving, so a form dragged past the left or
        /// top screen edge reopens at the edge.
        /// </summary>
        private void FormEditFacePlate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // save last location
            Settings.Default.lastPositionFormEditFacePlate = new Point((Location.X > 0) ? Location.X : 0, (Location.Y > 0) ? Location.Y : 0);
            Settings.Default.Save();
        }

        /// <summary>
        /// Starts an external browser process on the user manual page.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(this.pbInfo, "User Manual");
        }

        #endregion EDIT_FORM

        /// <summary>
        /// The two cleanup steps are wrapped separately, so a failure while restoring visibility
        /// does not stop the preview from being disabled and the views from being redrawn.
        /// </summary>
        private void FormEditFacePlate_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                csStiffenerHandler.setStiffenersVisibility(stiffeners, true);
            }
            catch { }
            try
            {
                CmdAddFacePlate.disableConduit();
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            catch { }
        }

        /// <summary>
        /// The designer wires this handler, and controlListeners also attaches formInputsChanged to
        /// the same event, so a change can build the preview twice.
        /// </summary>
        private void cbStartCut_TextChanged(object sender, EventArgs e)
        {
            // The end-type key is the text before the first underscore; a name such as "X_Y" gives
            // "X", and a name with no underscore is used whole.
            string endType = cbStartCut.Text.Split('_')[0];
            lblStartCutFormat.Text = csStiffenerHandler.GetEndTypeFormat(endType);
            // The picture comes from the resource named "endType_" plus the key. If no such
            // resource exists, the lookup gives null and the picture box is left empty.
            pbStartCut.Image = (Image)Resources.ResourceManager.GetObject("endType_" + endType);
            formInputsChanged(sender, e);
        }

        private void cbEndCut_TextChanged(object sender, EventArgs e)
        {
            string endType = cbEndCut.Text.Split('_')[0];
            lblEndCutFormat.Text = csStiffenerHandler.GetEndTypeFormat(endType);
            pbEndCut.Image = (Image)Resources.ResourceManager.GetObject("endType_" + endType);
            formInputsChanged(sender, e);
        }

        #region FACEPLATE_TYPE

        private void setType()
        {
            if (stiffeners[0].type == stiffenerType.FacePlateT)
                rbTypeT.Checked = true;
            else
                rbTypeL.Checked = true;
        }

        /// <summary>
        /// Extends each stiffener's sweep curve at the end with the lower coordinate on the
        /// reference axis, by the length of the piece that overlaps its preview brep. It then opens
        /// the start bound so the extended curve is not trimmed back.
        /// </summary>
        private void btnMoveCutStart_Click(object sender, EventArgs e)
        {
            // Start cut text "A" or blank text is rejected before any geometry changes.
            if (cbStartCut.Text == "A" || string.IsNullOrWhiteSpace(cbStartCut.Text))
            {
                csLogger.showMB("Please select a 'Start Cut' first!");
                return;
            }

            foreach (var stiffener in stiffeners)
            {
                var extendCrvEnd = GetExtendCurveEnd(stiffener, "Start");

                // Throws if the last preview produced no brep for this stiffener.
                var faceBrep = idBrepPairs[stiffener.recID];

                // Overlap curves between the sweep curve and the preview brep, at a tolerance of
                // 0.1, give the point where the extension is measured from.
                Intersection.CurveBrep(stiffener.rawSweepCurve, faceBrep, 0.1, out Curve[] intCrvs, out Point3d[] intPts);

                var refPt = extendCrvEnd == CurveEnd.Start ? stiffener.rawSweepCurve.PointAtStart : stiffener.rawSweepCurve.PointAtEnd;

                var intEndPt = GetClosestPointFromCurves(intCrvs, refPt);

                // For example, take a curve along X from 0 to 1000 with its overlap point nearest
                // the start at 950, extended at the 1000 end. Splitting at 950 gives pieces whose
                // midpoints are 475 and 975. The 975 piece is nearer to 1000, so the length is 50.
                var lenght = GetExtendLength(stiffener.rawSweepCurve, refPt, intEndPt);

                // If the extension fails, only a log entry is written and this stiffener keeps its
                // curve.
                var newCrv = stiffener.rawSweepCurve.Extend(extendCrvEnd, lenght, CurveExtensionStyle.Smooth);
                if (newCrv == null)
                    csLogger.log("Failed to extend stiffener '{}'!");
                else
                {
                    stiffener.rawSweepCurve = newCrv;

                    // update form input silently
                    tbStart.TextChanged -= formInputsChanged;
                    // Sets the same sentinel that getPosition returns for a blank start. Listeners
                    // are detached for the assignment so the preview runs once after the loop, not
                    // once per stiffener.
                    tbStart.Text = "-999999";
                    tbStart.TextChanged += formInputsChanged;
                }
            }

            formInputsChanged(null, null);
        }

        /// <summary>
        /// Same procedure as btnMoveCutStart_Click, applied at the end with the higher coordinate
        /// and opening the end bound with 999999.
        /// </summary>
        private void btnMoveCutEnd_Click(object sender, EventArgs e)
        {
            if (cbEndCut.Text == "A" || string.IsNullOrWhiteSpace(cbEndCut.Text))
            {
                csLogger.showMB("Please select an 'End Cut' first!");
                return;
            }

            foreach (var stiffener in stiffeners)
            {
                var extendCrvEnd = GetExtendCurveEnd(stiffener, "End");

                var faceBrep = idBrepPairs[stiffener.recID];

                Intersection.CurveBrep(stiffener.rawSweepCurve, faceBrep, 0.1, out Curve[] intCrvs, out Point3d[] intPts);

                var refPt = extendCrvEnd == CurveEnd.Start ? stiffener.rawSweepCurve.PointAtStart : stiffener.rawSweepCurve.PointAtEnd;

                var intEndPt = GetClosestPointFromCurves(intCrvs, refPt);

                var lenght = GetExtendLength(stiffener.rawSweepCurve, refPt, intEndPt);

                var newCrv = stiffener.rawSweepCurve.Extend(extendCrvEnd, lenght, CurveExtensionStyle.Smooth);

                if (newCrv == null)
                    csLogger.log("Failed to extend stiffener '{}'!");
                else
                {
                    stiffener.rawSweepCurve = newCrv;

                    // update form input silently
                    tbEnd.TextChanged -= formInputsChanged;
                    tbEnd.Text = "999999";
                    tbEnd.TextChanged += formInputsChanged;
                }
            }

            formInputsChanged(null, null);
        }

        /// <summary>
        /// Splits the curve at its closest point to intEndPt and returns the length of the piece
        /// whose midpoint lies nearest refPt.
        /// </summary>
        private double GetExtendLength(Curve posFilteredSweepCurve, Point3d refPt, Point3d intEndPt)
        {
            posFilteredSweepCurve.ClosestPoint(intEndPt, out double t);
            var srfExtCrv = posFilteredSweepCurve.Split(t).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(refPt)).First();
            return srfExtCrv.GetLength();
        }

        /// <summary>
        /// Returns the point on any overlap curve that is nearest refPt. With no overlap curves, it
        /// returns Point3d.Unset.
        /// </summary>
        private Point3d GetClosestPointFromCurves(Curve[] intCrvs, Point3d refPt)
        {
            Point3d closestPt = Point3d.Unset;
            foreach (var intCrv in intCrvs)
            {
                intCrv.ClosestPoint(refPt, out double t);
                var pt = intCrv.PointAt(t);
                if (closestPt == Point3d.Unset)
                    closestPt = pt;
                else if (pt.DistanceTo(refPt) < closestPt.DistanceTo(refPt))
                    closestPt = pt;
            }

            return closestPt;
        }

        /// <summary>
        /// Maps "Start" to the curve end with the smaller coordinate on the reference axis, and any
        /// other side to the larger one. Any axis other than X or Y is treated as Z. For example, a
        /// curve running from X = 500 to X = 100 gives CurveEnd.End for "Start".
        /// </summary>
        private CurveEnd GetExtendCurveEnd(csStiffener stiffener, string side)
        {
            if (stiffener.refCrvAxis == "X")
            {
                if (side == "Start")
                    return stiffener.rawSweepCurve.PointAtStart.X < stiffener.rawSweepCurve.PointAtEnd.X ? CurveEnd.Start : CurveEnd.End;
                else
                    return stiffener.rawSweepCurve.PointAtStart.X < stiffener.rawSweepCurve.PointAtEnd.X ? CurveEnd.End : CurveEnd.Start;
            }
            else if (stiffener.refCrvAxis == "Y")
            {
                if (side == "Start")
                    return stiffener.rawSweepCurve.PointAtStart.Y < stiffener.rawSweepCurve.PointAtEnd.Y ? CurveEnd.Start : CurveEnd.End;
                else
                    return stiffener.rawSweepCurve.PointAtStart.Y < stiffener.rawSweepCurve.PointAtEnd.Y ? CurveEnd.End : CurveEnd.Start;
            }
            else
            {
                if (side == "Start")
                    return stiffener.rawSweepCurve.PointAtStart.Z < stiffener.rawSweepCurve.PointAtEnd.Z ? CurveEnd.Start : CurveEnd.End;
                else
                    return stiffener.rawSweepCurve.PointAtStart.Z < stiffener.rawSweepCurve.PointAtEnd.Z ? CurveEnd.End : CurveEnd.Start;
            }
        }

        #endregion FACEPLATE_TYPE

        /// <summary>
        /// Both cut pictures open the end-cut list.
        /// </summary>
        private void pbCut_Click(object sender, EventArgs e)
        {
            csFormHandler.ShowEndCutList();
        }

        /// <summary>
        /// Copies the whole form onto the stiffeners, not just the material, and does not redraw
        /// the preview.
        /// </summary>
        private void cbMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateFaceplates();
        }

        /// <summary>
        /// Gets the two throw options for the part and sweep curve and uses their names as the
        /// radio button labels. The stored throw selects the matching button, and if neither label
        /// matches, Center is selected.
        /// </summary>
        private void setThrow()
        {
            (throw1, throw2) = csStiffenerHandler.getThrowOptions(stiffeners[0].onPartId, stiffeners[0].rawSweepCurve, "Perpendicular");

            rbThrow1.Text = throw1.ToString();
            rbThrow2.Text = throw2.ToString();
            if (rbThrow1.Text == stiffeners[0].thrw.ToString())
            {
                rbThrow1.Checked = true;
            }
            else if (rbThrow2.Text == stiffeners[0].thrw.ToString())
            {
                rbThrow2.Checked = true;
            }
            else
            {
                rbCenter.Checked = true;
            }
        }

        /// <summary>
        /// Releases the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events. The fixed items in the cut
        /// combos are replaced by the data sources assigned in Load. The form is fixed-size and
        /// stays on top of other windows while the user picks points in the viewport.
        /// </summary>
        private void InitializeComponent()
        {
            btnFlipRefCrv = new Button();
            cbStartCut = new ComboBox();
            pictureBox1 = new PictureBox();
            btnSelEnd = new Button();
            btnSelStart = new Button();
            tbEnd = new TextBox();
            lblEnd = new Label();
            tbStart = new TextBox();
            lblStart = new Label();
            cbProfile = new ComboBox();
            groupBox2 = new GroupBox();
            rbCenter = new RadioButton();
            rbThrow2 = new RadioButton();
            rbThrow1 = new RadioButton();
            groupBox1 = new GroupBox();
            rbOut = new RadioButton();
            rbIn = new RadioButton();
            updateButton = new Button();
            label5 = new Label();
            PartIdLabel = new Label();
            label1 = new Label();
            tbWeldingSideLength = new TextBox();
            label4 = new Label();
            groupBox3 = new GroupBox();
            rbTypeL = new RadioButton();
            rbTypeT = new RadioButton();
            pbInfo = new PictureBox();
            label6 = new Label();
            tbEndExtension = new TextBox();
            tbStartExtension = new TextBox();
            label7 = new Label();
            cbGet2D = new CheckBox();
            groupBox4 = new GroupBox();
            lblStartCutFormat = new Label();
            btnMoveCutStart = new Button();
            pbStartCut = new PictureBox();
            groupBox5 = new GroupBox();
            btnMoveCutEnd = new Button();
            lblEndCutFormat = new Label();
            pbEndCut = new PictureBox();
            cbEndCut = new ComboBox();
            cbMaterial = new ComboBox();
            label2 = new Label();
            ((ISupportInitialize)pictureBox1).BeginInit();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            ((ISupportInitialize)pbInfo).BeginInit();
            groupBox4.SuspendLayout();
            ((ISupportInitialize)pbStartCut).BeginInit();
            groupBox5.SuspendLayout();
            ((ISupportInitialize)pbEndCut).BeginInit();
            SuspendLayout();
            // 
            // btnFlipRefCrv
            // 
            btnFlipRefCrv.Location = new Point(22, 741);
            btnFlipRefCrv.Margin = new Padding(2);
            btnFlipRefCrv.Name = "btnFlipRefCrv";
            btnFlipRefCrv.Size = new Size(95, 24);
            btnFlipRefCrv.TabIndex = 50;
            btnFlipRefCrv.Text = "Flip";
            btnFlipRefCrv.UseVisualStyleBackColor = true;
            btnFlipRefCrv.Click += btnFlipRefCrv_Click;
            // 
            // cbStartCut
            // 
            cbStartCut.FormattingEnabled = true;
            cbStartCut.Items.AddRange(new object[] { "Snipe End", "None", "Snipe End 20mm" });
            cbStartCut.Location = new Point(48, 18);
            cbStartCut.Margin = new Padding(2);
            cbStartCut.Name = "cbStartCut";
            cbStartCut.Size = new Size(246, 21);
            cbStartCut.TabIndex = 49;
            cbStartCut.TextChanged += cbStartCut_TextChanged;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.steeler_logo_04;
            pictureBox1.Location = new Point(158, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(163, 74);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 47;
            pictureBox1.TabStop = false;
            // 
            // btnSelEnd
            // 
            btnSelEnd.Location = new Point(200, 156);
            btnSelEnd.Margin = new Padding(2);
            btnSelEnd.Name = "btnSelEnd";
            btnSelEnd.Size = new Size(68, 19);
            btnSelEnd.TabIndex = 46;
            btnSelEnd.Text = "select";
            btnSelEnd.UseVisualStyleBackColor = true;
            btnSelEnd.Click += btnSelEnd_Click;
            // 
            // btnSelStart
            // 
            btnSelStart.Location = new Point(200, 130);
            btnSelStart.Margin = new Padding(2);
            btnSelStart.Name = "btnSelStart";
            btnSelStart.Size = new Size(68, 19);
            btnSelStart.TabIndex = 45;
            btnSelStart.Text = "select";
            btnSelStart.UseVisualStyleBackColor = true;
            btnSelStart.Click += btnSelStart_Click;
            // 
            // tbEnd
            // 
            tbEnd.Location = new Point(91, 156);
            tbEnd.Name = "tbEnd";
            tbEnd.Size = new Size(100, 20);
            tbEnd.TabIndex = 44;
            tbEnd.TextChanged += formInputsChanged;
            // 
            // lblEnd
            // 
            lblEnd.AutoSize = true;
            lblEnd.Location = new Point(41, 159);
            lblEnd.Name = "lblEnd";
            lblEnd.Size = new Size(41, 13);
            lblEnd.TabIndex = 43;
            lblEnd.Text = "- End : ";
            // 
            // tbStart
            // 
            tbStart.Location = new Point(91, 130);
            tbStart.Name = "tbStart";
            tbStart.Size = new Size(100, 20);
            tbStart.TabIndex = 42;
            tbStart.TextChanged += formInputsChanged;
            // 
            // lblStart
            // 
            lblStart.AutoSize = true;
            lblStart.Location = new Point(41, 133);
            lblStart.Name = "lblStart";
            lblStart.Size = new Size(44, 13);
            lblStart.TabIndex = 41;
            lblStart.Text = "- Start : ";
            // 
            // cbProfile
            // 
            cbProfile.FormattingEnabled = true;
            cbProfile.Location = new Point(102, 343);
            cbProfile.Margin = new Padding(2);
            cbProfile.Name = "cbProfile";
            cbProfile.Size = new Size(219, 21);
            cbProfile.TabIndex = 40;
            cbProfile.TextChanged += formInputsChanged;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rbCenter);
            groupBox2.Controls.Add(rbThrow2);
            groupBox2.Controls.Add(rbThrow1);
            groupBox2.Location = new Point(31, 252);
            groupBox2.Margin = new Padding(2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(2);
            groupBox2.Size = new Size(290, 41);
            groupBox2.TabIndex = 39;
            groupBox2.TabStop = false;
            groupBox2.Text = "Throw";
            // 
            // rbCenter
            // 
            rbCenter.AutoSize = true;
            rbCenter.Location = new Point(181, 17);
            rbCenter.Margin = new Padding(2);
            rbCenter.Name = "rbCenter";
            rbCenter.Size = new Size(56, 17);
            rbCenter.TabIndex = 13;
            rbCenter.TabStop = true;
            rbCenter.Text = "Center";
            rbCenter.UseVisualStyleBackColor = true;
            rbCenter.CheckedChanged += formInputsChanged;
            // 
            // rbThrow2
            // 
            rbThrow2.AutoSize = true;
            rbThrow2.Location = new Point(118, 17);
            rbThrow2.Margin = new Padding(2);
            rbThrow2.Name = "rbThrow2";
            rbThrow2.Size = new Size(53, 17);
            rbThrow2.TabIndex = 12;
            rbThrow2.TabStop = true;
            rbThrow2.Text = "Down";
            rbThrow2.UseVisualStyleBackColor = true;
            rbThrow2.CheckedChanged += formInputsChanged;
            // 
            // rbThrow1
            // 
            rbThrow1.AutoSize = true;
            rbThrow1.Location = new Point(73, 17);
            rbThrow1.Margin = new Padding(2);
            rbThrow1.Name = "rbThrow1";
            rbThrow1.Size = new Size(39, 17);
            rbThrow1.TabIndex = 11;
            rbThrow1.TabStop = true;
            rbThrow1.Text = "Up";
            rbThrow1.UseVisualStyleBackColor = true;
            rbThrow1.CheckedChanged += formInputsChanged;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rbOut);
            groupBox1.Controls.Add(rbIn);
            groupBox1.Location = new Point(31, 298);
            groupBox1.Margin = new Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2);
            groupBox1.Size = new Size(290, 41);
            groupBox1.TabIndex = 38;
            groupBox1.TabStop = false;
            groupBox1.Text = "In-Out";
            // 
            // rbOut
            // 
            rbOut.AutoSize = true;
            rbOut.Location = new Point(141, 17);
            rbOut.Margin = new Padding(2);
            rbOut.Name = "rbOut";
            rbOut.Size = new Size(42, 17);
            rbOut.TabIndex = 12;
            rbOut.TabStop = true;
            rbOut.Text = "Out";
            rbOut.UseVisualStyleBackColor = true;
            // 
            // rbIn
            // 
            rbIn.AutoSize = true;
            rbIn.Location = new Point(106, 17);
            rbIn.Margin = new Padding(2);
            rbIn.Name = "rbIn";
            rbIn.Size = new Size(34, 17);
            rbIn.TabIndex = 11;
            rbIn.TabStop = true;
            rbIn.Text = "In";
            rbIn.UseVisualStyleBackColor = true;
            rbIn.CheckedChanged += formInputsChanged;
            // 
            // updateButton
            // 
            updateButton.Location = new Point(255, 737);
            updateButton.Margin = new Padding(2);
            updateButton.Name = "updateButton";
            updateButton.Size = new Size(66, 32);
            updateButton.TabIndex = 37;
            updateButton.Text = "Update";
            updateButton.UseVisualStyleBackColor = true;
            updateButton.Click += updateButton_Click;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(19, 346);
            label5.Margin = new Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new Size(72, 13);
            label5.TabIndex = 36;
            label5.Text = "Profile Type : ";
            // 
            // PartIdLabel
            // 
            PartIdLabel.AutoSize = true;
            PartIdLabel.Location = new Point(146, 105);
            PartIdLabel.Margin = new Padding(2, 0, 2, 0);
            PartIdLabel.Name = "PartIdLabel";
            PartIdLabel.Size = new Size(16, 13);
            PartIdLabel.TabIndex = 35;
            PartIdLabel.Text = " - ";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(41, 105);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(101, 13);
            label1.TabIndex = 34;
            label1.Text = "Connected PartID : ";
            // 
            // tbWeldingSideLength
            // 
            tbWeldingSideLength.Location = new Point(161, 227);
            tbWeldingSideLength.Name = "tbWeldingSideLength";
            tbWeldingSideLength.Size = new Size(107, 20);
            tbWeldingSideLength.TabIndex = 54;
            tbWeldingSideLength.TextChanged += formInputsChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(40, 230);
            label4.Name = "label4";
            label4.Size = new Size(115, 13);
            label4.TabIndex = 53;
            label4.Text = "Welding Side Length : ";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(rbTypeL);
            groupBox3.Controls.Add(rbTypeT);
            groupBox3.Location = new Point(31, 181);
            groupBox3.Margin = new Padding(2);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(2);
            groupBox3.Size = new Size(290, 41);
            groupBox3.TabIndex = 39;
            groupBox3.TabStop = false;
            groupBox3.Text = "Type";
            // 
            // rbTypeL
            // 
            rbTypeL.AutoSize = true;
            rbTypeL.Location = new Point(142, 17);
            rbTypeL.Margin = new Padding(2);
            rbTypeL.Name = "rbTypeL";
            rbTypeL.Size = new Size(31, 17);
            rbTypeL.TabIndex = 12;
            rbTypeL.TabStop = true;
            rbTypeL.Text = "L";
            rbTypeL.UseVisualStyleBackColor = true;
            // 
            // rbTypeT
            // 
            rbTypeT.AutoSize = true;
            rbTypeT.Location = new Point(106, 17);
            rbTypeT.Margin = new Padding(2);
            rbTypeT.Name = "rbTypeT";
            rbTypeT.Size = new Size(32, 17);
            rbTypeT.TabIndex = 11;
            rbTypeT.TabStop = true;
            rbTypeT.Text = "T";
            rbTypeT.UseVisualStyleBackColor = true;
            rbTypeT.CheckedChanged += formInputsChanged;
            // 
            // pbInfo
            // 
            pbInfo.Cursor = Cursors.Hand;
            pbInfo.Image = Resources.info_logo;
            pbInfo.Location = new Point(22, 21);
            pbInfo.Name = "pbInfo";
            pbInfo.Size = new Size(32, 32);
            pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            pbInfo.TabIndex = 55;
            pbInfo.TabStop = false;
            pbInfo.Click += pbInfo_Click;
            pbInfo.MouseHover += pbInfo_MouseHover;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(29, 684);
            label6.Name = "label6";
            label6.Size = new Size(84, 13);
            label6.TabIndex = 56;
            label6.Text = "End Extension : ";
            // 
            // tbEndExtension
            // 
            tbEndExtension.Location = new Point(122, 681);
            tbEndExtension.Name = "tbEndExtension";
            tbEndExtension.Size = new Size(199, 20);
            tbEndExtension.TabIndex = 57;
            // 
            // tbStartExtension
            // 
            tbStartExtension.Location = new Point(122, 655);
            tbStartExtension.Name = "tbStartExtension";
            tbStartExtension.Size = new Size(199, 20);
            tbStartExtension.TabIndex = 59;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(29, 658);
            label7.Name = "label7";
            label7.Size = new Size(87, 13);
            label7.TabIndex = 58;
            label7.Text = "Start Extension : ";
            // 
            // cbGet2D
            // 
            cbGet2D.AutoSize = true;
            cbGet2D.Location = new Point(217, 707);
            cbGet2D.Name = "cbGet2D";
            cbGet2D.Size = new Size(104, 17);
            cbGet2D.TabIndex = 63;
            cbGet2D.Text = "Get 2D CNC Cut";
            cbGet2D.UseVisualStyleBackColor = true;
            cbGet2D.CheckedChanged += formInputsChanged;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(lblStartCutFormat);
            groupBox4.Controls.Add(btnMoveCutStart);
            groupBox4.Controls.Add(pbStartCut);
            groupBox4.Controls.Add(cbStartCut);
            groupBox4.Location = new Point(12, 397);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(309, 123);
            groupBox4.TabIndex = 64;
            groupBox4.TabStop = false;
            groupBox4.Text = "Start Cut";
            // 
            // lblStartCutFormat
            // 
            lblStartCutFormat.AutoSize = true;
            lblStartCutFormat.Location = new Point(45, 56);
            lblStartCutFormat.Name = "lblStartCutFormat";
            lblStartCutFormat.Size = new Size(10, 13);
            lblStartCutFormat.TabIndex = 51;
            lblStartCutFormat.Text = "-";
            // 
            // btnMoveCutStart
            // 
            btnMoveCutStart.Location = new Point(49, 96);
            btnMoveCutStart.Margin = new Padding(2);
            btnMoveCutStart.Name = "btnMoveCutStart";
            btnMoveCutStart.Size = new Size(107, 21);
            btnMoveCutStart.TabIndex = 66;
            btnMoveCutStart.Text = "Lean On Line End";
            btnMoveCutStart.UseVisualStyleBackColor = true;
            btnMoveCutStart.Click += btnMoveCutStart_Click;
            // 
            // pbStartCut
            // 
            pbStartCut.Cursor = Cursors.Hand;
            pbStartCut.Location = new Point(161, 44);
            pbStartCut.Name = "pbStartCut";
            pbStartCut.Size = new Size(132, 73);
            pbStartCut.SizeMode = PictureBoxSizeMode.Zoom;
            pbStartCut.TabIndex = 50;
            pbStartCut.TabStop = false;
            pbStartCut.Click += pbCut_Click;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(btnMoveCutEnd);
            groupBox5.Controls.Add(lblEndCutFormat);
            groupBox5.Controls.Add(pbEndCut);
            groupBox5.Controls.Add(cbEndCut);
            groupBox5.Location = new Point(12, 526);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(311, 123);
            groupBox5.TabIndex = 65;
            groupBox5.TabStop = false;
            groupBox5.Text = "End Cut";
            // 
            // btnMoveCutEnd
            // 
            btnMoveCutEnd.Location = new Point(49, 96);
            btnMoveCutEnd.Margin = new Padding(2);
            btnMoveCutEnd.Name = "btnMoveCutEnd";
            btnMoveCutEnd.Size = new Size(107, 21);
            btnMoveCutEnd.TabIndex = 67;
            btnMoveCutEnd.Text = "Lean On Line End";
            btnMoveCutEnd.UseVisualStyleBackColor = true;
            btnMoveCutEnd.Click += btnMoveCutEnd_Click;
            // 
            // lblEndCutFormat
            // 
            lblEndCutFormat.AutoSize = true;
            lblEndCutFormat.Location = new Point(45, 56);
            lblEndCutFormat.Name = "lblEndCutFormat";
            lblEndCutFormat.Size = new Size(10, 13);
            lblEndCutFormat.TabIndex = 51;
            lblEndCutFormat.Text = "-";
            // 
            // pbEndCut
            // 
            pbEndCut.Cursor = Cursors.Hand;
            pbEndCut.Location = new Point(161, 44);
            pbEndCut.Name = "pbEndCut";
            pbEndCut.Size = new Size(132, 73);
            pbEndCut.SizeMode = PictureBoxSizeMode.Zoom;
            pbEndCut.TabIndex = 50;
            pbEndCut.TabStop = false;
            pbEndCut.Click += pbCut_Click;
            // 
            // cbEndCut
            // 
            cbEndCut.FormattingEnabled = true;
            cbEndCut.Items.AddRange(new object[] { "Snipe End", "None", "Snipe End 20mm" });
            cbEndCut.Location = new Point(48, 18);
            cbEndCut.Margin = new Padding(2);
            cbEndCut.Name = "cbEndCut";
            cbEndCut.Size = new Size(246, 21);
            cbEndCut.TabIndex = 49;
            cbEndCut.TextChanged += cbEndCut_TextChanged;
            // 
            // cbMaterial
            // 
            cbMaterial.FormattingEnabled = true;
            cbMaterial.Location = new Point(102, 368);
            cbMaterial.Margin = new Padding(2);
            cbMaterial.Name = "cbMaterial";
            cbMaterial.Size = new Size(219, 21);
            cbMaterial.TabIndex = 67;
            cbMaterial.SelectedIndexChanged += cbMaterial_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(19, 371);
            label2.Margin = new Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new Size(53, 13);
            label2.TabIndex = 66;
            label2.Text = "Material : ";
            // 
            // FormEditFacePlate
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(335, 780);
            Controls.Add(cbMaterial);
            Controls.Add(label2);
            Controls.Add(groupBox5);
            Controls.Add(groupBox4);
            Controls.Add(cbGet2D);
            Controls.Add(tbStartExtension);
            Controls.Add(label7);
            Controls.Add(tbEndExtension);
            Controls.Add(label6);
            Controls.Add(pbInfo);
            Controls.Add(groupBox3);
            Controls.Add(tbWeldingSideLength);
            Controls.Add(label4);
            Controls.Add(btnFlipRefCrv);
            Controls.Add(pictureBox1);
            Controls.Add(btnSelEnd);
            Controls.Add(btnSelStart);
            Controls.Add(tbEnd);
            Controls.Add(lblEnd);
            Controls.Add(tbStart);
            Controls.Add(lblStart);
            Controls.Add(cbProfile);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(updateButton);
            Controls.Add(label5);
            Controls.Add(PartIdLabel);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(351, 793);
            Name = "FormEditFacePlate";
            Text = "Edit Face Plate";
            TopMost = true;
            FormClosing += FormEditFacePlate_FormClosing;
            FormClosed += FormEditFacePlate_FormClosed;
            Load += FormEditFacePlate_Load;
            ((ISupportInitialize)pictureBox1).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((ISupportInitialize)pbInfo).EndInit();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ((ISupportInitialize)pbStartCut).EndInit();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ((ISupportInitialize)pbEndCut).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
