/*
 * A Rhino-hosted dialog that previews profile solids along picked curves and, on Place, stores
 * profile records and adds the solids to the active document. The combos are filled from the
 * repositories and restored from saved settings, then curve picking fills the curve, plane and
 * start/end point lists, which stay index-aligned. Every change to those lists or to a combo ends
 * in updateConduit, which rebuilds the preview solids from the current state, so the lists must be
 * filled before any preview appears. Place saves the settings, validates the fields, builds the
 * solids once more, writes records and closes, and closing switches both previews off.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Conduits;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    public partial class FormAddProfile : Form
    {
        #region Variables

        List<RhinoObject> selCrvObjs;
        List<ObjRef> selCrvRefs = new List<ObjRef>();
        /// <summary>
        /// Both conduits are static, so one preview is shared by every instance of this form; each
        /// update replaces the object, and the old one is switched off first so that it stops
        /// drawing.
        /// </summary>
        static csProfileConduit Conduit = new csProfileConduit(null);
        static csTextDotConduit TextDotConduit = new csTextDotConduit(null);
        /// <summary>
        /// One entry per selected curve, in the same order as selCrvRefs; the ObjRef travels with
        /// each point so the handler can match a point to its curve.
        /// </summary>
        List<(ObjRef objRef, Point3d point)> startPtList = new List<(ObjRef objRef, Point3d point)>();
        List<(ObjRef objRef, Point3d point)> endPtList = new List<(ObjRef objRef, Point3d point)>();

        /// <summary>
        /// Base planes, one per curve, set at curve selection; crvPlanesWithMovement is rebuilt
        /// from these by the movement handler and is the list handed to GetBreps and
        /// repoProfile.Create.
        /// </summary>
        List<Plane> crvPlanesNoMovement = new List<Plane>();
        List<Plane> crvPlanesWithMovement = new List<Plane>();
        Curve[] crossSectionCrvs = null;
        /// <summary>
        /// Filtered profile records with display-formatted names, filled in loadCbs and filtered by
        /// type in refreshProfileList to feed cbProfile.
        /// </summary>
        List<ProfileTypes> records = new List<ProfileTypes>();
        #endregion


        #region window operations

        public FormAddProfile(List<RhinoObject> _selCrvObjs)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
            selCrvObjs = _selCrvObjs;
        }

        private void FormAddProfile_Load(object sender, EventArgs e)
        {
            // The combos must be populated first, because applyCache looks up the saved values
            // among their items.
            loadCbs();
            applyCache();

            // Only the count of the passed objects is used here: a non-empty list starts the
            // interactive curve pick at once.
            if (selCrvObjs.Count != 0)
                btnSelectCrvs.PerformClick();
        }

        private void applyCache()
        {
            //cache--
            for (int i = 0; i < cbProfileTypes.Items.Count; i++)
            {
                // Setting SelectedIndex fires cbProfileTypes_SelectedIndexChanged, which refills
                // cbProfile for that type, so the type must be restored before the profile lookup
                // below can find its saved name.
                if (cbProfileTypes.Items[i].ToString() == Settings.Default.addProfileFormProfileType)
                {
                    cbProfileTypes.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cbProfile.Items.Count; i++)
            {
                if ((cbProfile.Items[i] as ProfileTypes).Name == Settings.Default.addProfileFormProfile)
                {
                    cbProfile.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cbMaterial.Items.Count; i++)
            {
                if ((cbMaterial.Items[i] as nsMaterial).Name == Settings.Default.addProfileFormMaterial)
                {
                    cbMaterial.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < cbStartEndType.Items.Count; i++)
            {
                if (cbStartEndType.Items[i].ToString() == Settings.Default.addProfileFormStartEndType)
                {
                    cbStartEndType.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cbEndEndType.Items.Count; i++)
            {
                if (cbEndEndType.Items[i].ToString() == Settings.Default.addProfileFormEndEndType)
                {
                    cbEndEndType.SelectedIndex = i;
                    break;
                }
            }

            // Assigning the movement texts raises tbMovement_TextChanged, which recomputes
            // crvPlanesWithMovement from the restored values.
            tbAngle.Text = Settings.Default.addProfileFormAngle;
            tbXmovement.Text = Settings.Default.addProfileFormXMovement;
            tbYmovement.Text = Settings.Default.addProfileFormYMovement;

            //cache--
        }

        private void loadCbs()
        {
            //profile type
            records = repoProfileType.GetRecords();

            // The filter compares raw record names against the saved list, so it has to run before
            // the names are reformatted.
            if (Settings.Default.FilterProfileLibrary)
            {
                records = records.
                    Where(r => Settings.Default.FilterProfileLibraryList.Contains(r.Name)).
                    ToList();

                if (records.Count == 0)
                    csLogger.showMB("Please add a profile type to filtered list or uncheck profile filter in the Library Manager!");
            }

            // Names are rewritten in place on the records, and the saved profile setting is
            // compared against these formatted names.
            records.ForEach(r => r.Name = r.Name.GetProfileFormat());

            // The handler is detached while the data source is bound so that binding does not run
            // refreshProfileList early; it is called explicitly at the end of loadCbs instead.
            cbProfileTypes.SelectedIndexChanged -= cbProfileTypes_SelectedIndexChanged;
            cbProfileTypes.DataSource = records
                    .Select(r => r.Type)
                    .Distinct()
                    .ToList();
            cbProfileTypes.SelectedIndexChanged += cbProfileTypes_SelectedIndexChanged;

            //material type
            var materials = repoMaterial.getAll();
            if (Settings.Default.FilterMaterialLibrary)
            {
                materials = materials.
                    Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).
                    ToList();

                if (materials.Count == 0)
                    csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
            }

            // ValueMember "ID" is what btnPlace_Click later casts to int through SelectedValue.
            cbMaterial.DataSource = materials;
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";

            // profile end types
            var endTypes = repoStiffenerEndType.GetObjects(false);
            endTypes = csFormHandler.GetFilteredEndTypes(endTypes);

            // Each end-type combo gets its own list, so the two are not bound to one shared list
            // and can select different items.
            List<csStiffenerEndType> endTypes2 = new List<csStiffenerEndType>(endTypes);

            cbStartEndType.DataSource = endTypes2.Select(r => r.Name).ToList();

            cbEndEndType.DataSource = endTypes.Select(r => r.Name).ToList();

            refreshProfileList();
        }

        private void btnSelectCrvs_Click(object sender, EventArgs e)
        {

            var doc = RhinoDoc.ActiveDoc;
            // The form is disabled while Rhino runs the interactive pick, and the finally block
            // re-enables it on every path.
            Enabled = false;

            try
            {
                // All selection state is reset before picking, so a cancelled pick leaves empty
                // lists and the finally block clears both previews.
                selCrvRefs = new List<ObjRef>();
                startPtList = new List<(ObjRef objRef, Point3d point)>();
                endPtList = new List<(ObjRef objRef, Point3d point)>();

                crvPlanesNoMovement = new List<Plane>();
                crvPlanesWithMovement = new List<Plane>();

                cbCrvSelected.Checked = false;

                var go = new GetObject();
                go.SetCommandPrompt("Select Curve(s)");
                go.GeometryFilter = ObjectType.Curve;
                // Minimum 1 and maximum 0, so the user may pick any number of curves but at least
                // one.
                GetResult res = go.GetMultiple(1, 0);

                // On cancel or failure the early return still runs the finally block.
                if (go.CommandResult() != Result.Success)
                {
                    cbCrvSelected.Checked = false;
                    Enabled = true;
                    return;
                }

                cbCrvSelected.Checked = true;

                doc.Objects.UnselectAll();
                doc.Views.Redraw();

                selCrvRefs = go.Objects().ToList();

                foreach (var item in selCrvRefs)
                {
                    // The plane is centred at the curve start with its normal along the start
                    // tangent, so the cross section stands perpendicular to the curve; both plane
                    // lists start out identical.
                    crvPlanesNoMovement.Add(new Plane(item.Curve().PointAtStart, item.Curve().TangentAtStart));
                    crvPlanesWithMovement.Add(new Plane(item.Curve().PointAtStart, item.Curve().TangentAtStart));

                    startPtList.Add((item, item.Curve().PointAtStart));
                    endPtList.Add((item, item.Curve().PointAtEnd));
                }
            }
            catch { }
            finally
            {
                Enabled = true;
                BringToFront();

                updateConduit();
                updateTextDotConduit();
            }
        }

        void updateTextDotConduit()
        {
            try
            {
                if (TextDotConduit.Enabled)
                    TextDotConduit.Enabled = false;

                // Each start point gets the label "Start" and each end point "End", so a curve
                // with two picks shows two dots.
                var textList = startPtList.Select(r => (r.point, "Start")).ToList();
                textList.AddRange(endPtList.Select(r => (r.point, "End")).ToList());

                TextDotConduit = new csTextDotConduit(textList);

                TextDotConduit.Enabled = true;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            catch { }
        }

        private void cbProfileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshProfileList();
        }

        void refreshProfileList()
        {
            // The 2D cut checkbox is shown only for the "Flat Bar" type; its value is passed on at
            // placement.
            if (cbProfileTypes.Text == "Flat Bar")
                cbGet2D.Visible = true;
            else
                cbGet2D.Visible = false;

            var type = cbProfileTypes.Text;

            // The handler is detached during rebinding, and updateCrossSection is called directly
            // afterwards so the new profile's section is loaded once.
            cbProfile.SelectedIndexChanged -= cbProfile_SelectedIndexChanged;
            cbProfile.DataSource = records.Where(r => r.Type == type).ToList();
            cbProfile.DisplayMember = "Name";
            cbProfile.ValueMember = "ID";

            cbProfile.SelectedIndexChanged += cbProfile_SelectedIndexChanged;

            updateCrossSection();
        }

        void updateCrossSection()
        {
            var type = cbProfileTypes.Text;
            var profile = cbProfile.Text;
            var material = cbMaterial.Text;

            // The section curves are looked up from the combo texts, so the display names, not
            // IDs, drive the lookup.
            crossSectionCrvs = csProfileHandler.GetCrossSectionCurves(type, profile, material);

            updateConduit();
        }



        private void cbProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateCrossSection();
        }

        void updateConduit()
        {
            try
            {
                // The conduit is switched off before rebuilding; if anything below throws, the
                // catch leaves the preview switched off rather than showing stale solids.
                if (Conduit.Enabled)
                    Conduit.Enabled = false;

                // create Breps

                var _startEnd = cbStartEndType.Text;
                var _endEnd = cbEndEndType.Text;

                (string type, double prGroup1_M, double prGroup1_S, double prGroup2_M, double prGroup2_S) = csStiffenerHandler.getProfileInfo(cbProfile.Text);

                var flapThickness_1 = prGroup1_M;
                var flapThickness_2 = prGroup1_S;
                var webThickness_1 = prGroup2_M;
                var webThickness_2 = prGroup2_S;

                // The largest of the four thicknesses is passed as tk, e.g. 8, 10, 6 and 6 give
                // 10.
                var tk = new List<double>() { flapThickness_1, flapThickness_2, webThickness_1, webThickness_2 }.Max();

                var breps = csProfileHandler.GetBreps(crossSectionCrvs, selCrvRefs, startPtList, endPtList,
                    crvPlanesWithMovement, _startEnd, _endEnd,
                    flapThickness_1, tk, flapThickness_2, webThickness_1, type);

                Conduit = new csProfileConduit(breps);
                Conduit.Enabled = true;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            catch { }
        }

        private void btnRotate_Click(object sender, EventArgs e)
        {
            double angle;
            try
            {
                angle = Double.Parse(tbAngle.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.showMB("Rotate angle is not valid!");
                tbAngle.Text = "90";
                return;
            }

            List<Plane> temp = new List<Plane>();
            foreach (var pl in crvPlanesNoMovement)
            {
                // The angle text is taken in degrees and converted to radians, e.g. 90 becomes
                // π/2.
                var b = pl.Rotate(angle * Math.PI / 180, pl.Normal);
                temp.Add(pl);
            }
            // The list is replaced by a new one built from the loop variables.
            crvPlanesNoMovement = temp;

            temp = new List<Plane>();
            foreach (var pl in crvPlanesWithMovement)
            {
                var b = pl.Rotate(angle * Math.PI / 180, pl.Normal);
                temp.Add(pl);
            }
            crvPlanesWithMovement = temp;

            updateConduit();
        }

        private void btnFlip_Click(object sender, EventArgs e)
        {
            var temp = new List<Plane>();
            foreach (var pl in crvPlanesNoMovement)
            {
                // Negating the X axis while keeping Y reverses the plane's normal (-X × Y = -Z),
                // mirroring the section about the plane's Y axis at the same origin.
                temp.Add(new Plane(pl.Origin, -pl.XAxis, pl.YAxis));
            }
            crvPlanesNoMovement = temp;


            temp = new List<Plane>();
            foreach (var pl in crvPlanesWithMovement)
            {
                temp.Add(new Plane(pl.Origin, -pl.XAxis, pl.YAxis));
            }
            crvPlanesWithMovement = temp;

            updateConduit();
        }


        private void btnPlace_Click(object sender, EventArgs e)
        {
            // Settings are saved before validation, so even a rejected attempt remembers the
            // current choices.
            saveCache();

            if (!FieldsAreValid())
                return;

            // Previews are switched off before the final build; on the early returns below they
            // stay off until the next update.
            if (Conduit.Enabled)
                Conduit.Enabled = false;

            if (TextDotConduit.Enabled)
                TextDotConduit.Enabled = false;

            var _startEnd = cbStartEndType.Text;
            var _endEnd = cbEndEndType.Text;

            (string type, double prGroup1_M, double prGroup1_S, double prGroup2_M, double prGroup2_S) = csStiffenerHandler.getProfileInfo(cbProfile.Text);

            var flapThickness_1 = prGroup1_M;
            var flapThickness_2 = prGroup1_S;
            var webThickness_1 = prGroup2_M;
            var webThickness_2 = prGroup2_S;

            var tk = new List<double>() { flapThickness_1, flapThickness_2, webThickness_1, webThickness_2 }.Max();

            var breps = csProfileHandler.GetBreps(crossSectionCrvs, selCrvRefs, startPtList, endPtList,
                crvPlanesWithMovement, _startEnd, _endEnd,
                flapThickness_1, tk, flapThickness_2, webThickness_1, type);

            // An empty result stops placement with a message and leaves the form open.
            if (breps.Count == 0)
            {
                csLogger.showMB("Failed to generate profile(s)!");
                return;
            }

            // SelectedValue holds the ID column named by ValueMember, cast here to int.
            var _matID = (int)cbMaterial.SelectedValue;
            var _profileID = (int)cbProfile.SelectedValue;
            (double _startExtension, double _endExtension) = GetExtensionValues();

            (List<int> numbers, List<int> ids) = repoProfile.Create(breps, selCrvRefs, startPtList, endPtList,
                crvPlanesWithMovement, _matID, _profileID, _startEnd, _endEnd, _startExtension, _endExtension);

            //  set attributes
            csProfileHandler.AddToDocAndSetAttrs(breps, numbers, ids,
                _matID, cbMaterial.Text, cbProfileTypes.Text, cbProfile.Text, cbGet2D.Checked, "");

            // Close raises FormClosing, which switches both previews off again and redraws.
            RhinoDoc.ActiveDoc.Views.Redraw();

            Close();
        }

        (double, double) GetExtensionValues()
        {
            var _startExtension = 0.0;
            var _endExtension = 0.0;

            // Text that does not parse silently becomes 0, e.g. "abc" gives 0 while "2.5" gives
            // 2.5 under the invariant culture.
            try { _startExtension = Double.Parse(tbStartExtension.Text, CultureInfo.InvariantCulture); } catch { }
            try { _endExtension = Double.Parse(tbEndExtension.Text, CultureInfo.InvariantCulture); } catch { }

            return (_startExtension, _endExtension);
        }

        void saveCache()
        {
            //cache++
            Settings.Default.addProfileFormProfileType = cbProfileTypes.Text;
            Settings.Default.addProfileFormProfile = cbProfile.Text;
            Settings.Default.addProfileFormMaterial = cbMaterial.Text;

            Settings.Default.addProfileFormStartEndType = cbStartEndType.Text;
            Settings.Default.addProfileFormEndEndType = cbEndEndType.Text;

            Settings.Default.addProfileFormAngle = tbAngle.Text;
            Settings.Default.addProfileFormXMovement = tbXmovement.Text;
            Settings.Default.addProfileFormYMovement = tbYmovement.Text;

            // Save writes the values set above to the stored user settings, where applyCache reads
            // them on the next open.
            Settings.Default.Save();
            //cache++
        }

        bool FieldsAreValid()
        {
            // Checks run in this order and stop at the first failure, showing one message per
            // attempt.
            if (!cbCrvSelected.Checked)
            {
                csLogger.showMB("Please select curve(s)!");
                return false;
            }

            if (string.IsNullOrWhiteSpace(cbProfileTypes.Text))
            {
                csLogger.showMB("Please select a profile type");
                return false;
            }

            if (string.IsNullOrWhiteSpace(cbProfile.Text))
            {
                csLogger.showMB("Please select a profile");
                return false;
            }

            if (string.IsNullOrWhiteSpace(cbMaterial.Text))
            {
                csLogger.showMB("Please select a material");
                return false;
            }

            return true;
        }

        private void FormAddProfile_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The conduits are static and outlive the form, so they must be switched off here or
            // their preview would stay in the viewport.
            Conduit.Enabled = false;

            TextDotConduit.Enabled = false;

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void cbStartEndType_TextChanged(object sender, EventArgs e)
        {
            // Only the part before the first underscore picks the format label and image, e.g.
            // "A_x" uses "A"; a name without an underscore is used whole.
            var endStartType = cbStartEndType.Text.Split('_')[0];
            lblStartCutFormat.Text = csStiffenerHandler.GetEndTypeFormat(endStartType);

            // ResourceManager.GetObject returns null for an unknown name, which clears the
            // picture.
            pbStartCut.Image = (Image)Resources.ResourceManager.GetObject($"endType_{endStartType}");
            updateConduit();
        }

        private void cbEndEndType_TextChanged(object sender, EventArgs e)
        {
            var endEndType = cbEndEndType.Text.Split('_')[0];
            lblEndCutFormat.Text = csStiffenerHandler.GetEndTypeFormat(endEndType);

            pbEndCut.Image = (Image)Resources.ResourceManager.GetObject($"endType_{endEndType}");
            updateConduit();
        }

        #endregion window operations

        private void btnPointSelection_Click(object sender, EventArgs e)
        {
            try
            {
                // The point lists are refilled in selCrvRefs order, so their indexes keep matching
                // the curve and plane lists.
                startPtList.Clear();
                endPtList.Clear();

                foreach (var objRef in selCrvRefs)
                {
                    var crv = objRef.Curve();

                    // A cancelled or empty start pick (Point3d.Unset) falls back to the curve's
                    // start point.
                    var p1 = csProfileHandler.GetPointOnCrv(crv, "Start");
                    if (p1 == Point3d.Unset)
                        p1 = crv.PointAtStart;

                    // The end point is picked on the curve remaining after the start point, and an
                    // unset end pick falls back to the whole curve's end point.
                    var remCrv = csProfileHandler.GetRemainingCrv(crv, p1);

                    var p2 = csProfileHandler.GetPointOnCrv(remCrv, "End");
                    if (p2 == Point3d.Unset)
                        p2 = crv.PointAtEnd;

                    startPtList.Add((objRef, p1));
                    endPtList.Add((objRef, p2));

                    // The labels are refreshed after each curve so the user sees the points picked
                    // so far.
                    updateTextDotConduit();
                }
            }
            catch
            {
                // Any exception discards every pick and resets all curves to their own start and
                // end points.
                startPtList.Clear();
                endPtList.Clear();
                foreach (var objRef in selCrvRefs)
                {
                    startPtList.Add((objRef, objRef.Curve().PointAtStart));
                    endPtList.Add((objRef, objRef.Curve().PointAtEnd));
                }
            }
            finally
            {
                updateTextDotConduit();
                updateConduit();
            }
        }

        private void tbMovement_TextChanged(object sender, EventArgs e)
        {
            double xMovement;
            try
            {
                // Invalid text is logged and treated as 0 rather than stopping the update.
                xMovement = Double.Parse(tbXmovement.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.log("X movement value is not valid!");
                xMovement = 0.0;
            }

            double yMovement;
            try
            {
                yMovement = Double.Parse(tbYmovement.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.log("Y movement value is not valid!");
                yMovement = 0.0;
            }

            // crvPlanesWithMovement is rebuilt from crvPlanesNoMovement on each text change rather
            // than from its own previous contents.
            var temp = new List<Plane>();
            foreach (var pl in crvPlanesNoMovement)
            {
                var a = pl.Translate(pl.XAxis * xMovement);
                a = pl.Translate(pl.YAxis * yMovement);
                temp.Add(pl);
            }
            crvPlanesWithMovement = temp;

            updateConduit();
        }
    }
}
