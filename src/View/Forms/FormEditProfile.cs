/*
 * Lets the user edit one or more selected profiles in the active Rhino document, previewing each
 * change live before committing it. On load it reads the profiles for the selected objects, hides
 * the original objects and adds a temporary copy of each profile's curve to the document. It keeps
 * per-curve lists of planes and start/end points that stay index-aligned with the profile list.
 * Orientation, point, end-type and profile choices each rebuild the preview through updateConduit
 * and updateTextDotConduit, which replace two static display conduits. Update builds the new
 * breps, writes them through the repository, swaps them in for the old objects and closes the
 * form; closing deletes the temporary curves and makes the originals visible again.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Conduits;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.View.Forms
{
    public partial class FormEditProfile : System.Windows.Forms.Form
    {
        /// <summary>
        /// Object references passed in by the caller; Load turns them into profile records through
        /// repoProfile.
        /// </summary>
        Rhino.DocObjects.ObjRef[] selObjRefs;
        List<csProfile> profiles;
        /// <summary>
        /// References to the temporary curve copies added in Load, in the same order as profiles;
        /// the preview, the update and the form-closing cleanup all work on these.
        /// </summary>
        List<ObjRef> selCrvRefs = new List<ObjRef>();
        /// <summary>
        /// Start and end points for each curve, paired with that curve's reference; both lists hold
        /// one entry per curve, in curve order.
        /// </summary>
        List<(ObjRef objRef, Point3d startPoint)> startPtList = new List<(ObjRef, Point3d)>();
        List<(ObjRef objRef, Point3d endPoint)> endPtList = new List<(ObjRef, Point3d)>();
        /// <summary>
        /// Base planes after rotate and flip only; the movement handler always starts from this
        /// list, so X/Y offsets are applied once and never accumulate.
        /// </summary>
        List<Plane> crvPlanesNoMovement = new List<Plane>();
        /// <summary>
        /// Planes with the X/Y movement applied on top of the base planes; this list, not the base
        /// one, feeds the preview and the update.
        /// </summary>
        List<Plane> crvPlanesWithMovement = new List<Plane>();
        Curve[] crossSectionCrvs = null;
        /// <summary>
        /// Profile type records after library filtering and name formatting; refreshProfileList
        /// filters them again by the chosen type.
        /// </summary>
        List<ProfileTypes> records = new List<ProfileTypes>();
        /// <summary>
        /// Static, so there is only one preview per process; each refresh replaces it with a new
        /// conduit instead of changing the old one.
        /// </summary>
        static csProfileConduit Conduit = new csProfileConduit(null);
        static csTextDotConduit TextDotConduit = new csTextDotConduit(null);

        /// <summary>
        /// Only stores the references; all document work is deferred to Load.
        /// </summary>
        public FormEditProfile(ObjRef[] _selRefs)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            selObjRefs = _selRefs;
        }

        /// <summary>
        /// Order matters here: the original objects are hidden before the curve copies are added,
        /// and the plane and point lists must be filled before loadFormFields triggers the first
        /// preview.
        /// </summary>
        private void FormEditProfile_Load(object sender, EventArgs e)
        {
            // Get profiles
            profiles = repoProfile.GetObjects(selObjRefs);

            // Set visibility off before copied objects
            SetProfilesVisibility(profiles, false);

            // Get curves & planes from profile list and do extra operations during this process
            var (crvRefs, planes, startPointList, endPointList) = GetCurvesAndPlanes(profiles); // selCrvRefs && with original order of selection => no need to Retrieve
            // The curve references are built in profile order, so the selection does not need to
            // be read again to match curves to profiles.
            selCrvRefs = crvRefs;
            crvPlanesNoMovement = planes;
            startPtList = startPointList;
            endPtList = endPointList;
            // Starts as a separate copy of the base planes, that is, with zero movement, so later
            // changes to one list do not affect the other.
            crvPlanesWithMovement = new List<Plane>(crvPlanesNoMovement);

            // Endtype filtering
            List<csStiffenerEndType> filteredEndTypes = repoStiffenerEndType.GetObjects(false);
            // Each end-type box gets its own list of names, so picking a value in one box does not
            // change the selection in the other.
            filteredEndTypes = csFormHandler.GetFilteredEndTypes(filteredEndTypes);
            List<csStiffenerEndType> dublicateFilteredEndTypes = new List<csStiffenerEndType>(filteredEndTypes);

            // Form operations
            cbStartEndType.DataSource = dublicateFilteredEndTypes.Select(r => r.Name).ToList();
            cbEndEndType.DataSource = filteredEndTypes.Select(r => r.Name).ToList();

            // The fields are filled from the first profile only, so at least one profile is
            // required; with an empty list this line throws.
            loadFormFields(profiles[0]);
            csEventHandler.setDeleteListener(true);
        }

        /// <summary>
        /// Adds one curve copy per profile to the active document and returns four lists aligned by
        /// index with the input; for 3 profiles each list has 3 entries. Each point entry holds its
        /// own ObjRef built from the new curve's Guid.
        /// </summary>
        private (List<ObjRef>, List<Plane>, List<(ObjRef, Point3d)>, List<(ObjRef, Point3d)>) GetCurvesAndPlanes(List<csProfile> profiles)
        {
            List<ObjRef> objRefList = new List<ObjRef>();
            List<Plane> planeList = new List<Plane>();
            List<(ObjRef objRef, Point3d startPoint)> startPointList = new List<(ObjRef, Point3d)>();
            List<(ObjRef objRef, Point3d endPoint)> endPointList = new List<(ObjRef, Point3d)>();

            foreach (var profile in profiles)
            {
                // Curve - Add to doc set off mode and add curve's ObjRef to list
                Guid docGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(profile.Curve);
                // The reference points at the newly added copy, not at the original profile
                // object, which stays hidden.
                objRefList.Add(new ObjRef(docGuid));

                // Plane - Get operation applyied additionally by moving the curve plane
                planeList.Add(profile.Plane);

                // Point - Add Start and End Point
                startPointList.Add((new ObjRef(docGuid),profile.StartPt));
                endPointList.Add((new ObjRef(docGuid),profile.EndPt));
            }

            return (objRefList, planeList, startPointList, endPointList);
        }

        /// <summary>
        /// Fills every field from the given profile, then builds the first preview through
        /// updateCrossSection. Selection handlers are detached while data sources are swapped, so
        /// rebinding does not trigger refreshes part-way through.
        /// </summary>
        private void loadFormFields(csProfile csProfile)      
        {
            // Get profile type and profile records
            // - Load form fields
			records = repoProfileType.GetRecords();

			// When filtering is enabled, only the type names listed in the settings are kept; if
			// none are left, the user is warned and the combo boxes stay empty.
			if (Settings.Default.FilterProfileLibrary)
			{
				records = records.Where(r => Settings.Default.FilterProfileLibraryList.Contains(r.Name)).ToList();
				if (records.Count == 0) csLogger.showMB("Please add a profile type to filtered list or uncheck profile filter in the Library Manager!");
			}

			// Formatting happens after filtering, so the filter compares against the raw record
			// names.
			records.ForEach(r => r.Name = r.Name.GetProfileFormat());
            cbProfileTypes.SelectedIndexChanged -= cbProfileTypes_SelectedIndexChanged;
            cbProfileTypes.DataSource = records.Select(r => r.Type).Distinct().ToList();
            // Selects the type by matching its text; if no item matches, whatever selection the
            // binding gave is kept.
            for (int i = 0; i < cbProfileTypes.Items.Count; i++) if (cbProfileTypes.Items[i].ToString() == csProfile.ProfileType) { cbProfileTypes.SelectedIndex = i; break; }
			cbProfileTypes.SelectedIndexChanged += cbProfileTypes_SelectedIndexChanged;

			// Profile Material & Profile Cross Section
			var materials = repoMaterial.getAll();
			if (Settings.Default.FilterMaterialLibrary)
			{
				materials = materials.Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).ToList();
				if (materials.Count == 0) csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
			}

			cbMaterial.DataSource = materials;
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";
            // Materials are matched by ID rather than by name, using the ID member set as
            // ValueMember.
            for (int i = 0; i < cbMaterial.Items.Count; i++) if ((cbMaterial.Items[i] as nsMaterial).ID == csProfile.MaterialID) { cbMaterial.SelectedIndex = i; break; }

            // Reads the type chosen above, so the profile list is filtered to it; e.g. with a
            // current type of "Flat Bar", only flat bar records are offered.
            var profileType = cbProfileTypes.Text;
            cbProfile.SelectedIndexChanged -= cbProfile_SelectedIndexChanged;
            cbProfile.DataSource = records.Where(r => r.Type == profileType).ToList();
            cbProfile.DisplayMember = "Name";
            cbProfile.ValueMember = "ID";
            for (int i = 0; i < cbProfile.Items.Count; i++) if ((cbProfile.Items[i] as ProfileTypes).ID == csProfile.ProfileTypeID) { cbProfile.SelectedIndex = i; break; }
            cbProfile.SelectedIndexChanged += cbProfile_SelectedIndexChanged;

            // Profile End Types
            cbStartEndType.Text = csProfile.StartCut;
            // Setting Text fires the TextChanged handlers, which update the cut image, the format
            // label and the preview.
            cbEndEndType.Text = csProfile.EndCut;

            // Profile Extensions
            tbStartExtension.Text = csProfile.StartExtension.ToString(CultureInfo.InvariantCulture);
            tbEndExtension.Text = csProfile.EndExtension.ToString(CultureInfo.InvariantCulture);
            // The 2D option is read from the original object's user string; any value other than
            // "true", including a missing one, leaves it unchecked.
            cbGet2D.Checked = (new ObjRef(csProfile.docGuid).Object().Attributes.GetUserString("NSGetProfile2D") == "true")? true : false;
            
            // Update Cross Section
            updateCrossSection();
        }

        /// <summary>
        /// Rebinds the profile list to the chosen type, then refreshes the cross section once by a
        /// direct call instead of through the detached handler.
        /// </summary>
        private void refreshProfileList()
        {
            var profileType = cbProfileTypes.Text;
            cbProfile.SelectedIndexChanged -= cbProfile_SelectedIndexChanged;
            cbProfile.DataSource = records.Where(r => r.Type == profileType).ToList();
            cbProfile.DisplayMember = "Name";
            cbProfile.ValueMember = "ID";
            cbProfile.SelectedIndexChanged += cbProfile_SelectedIndexChanged;
            updateCrossSection();
        }

        /// <summary>
        /// Rebuilds the brep preview from the current curves, points, planes, cross-section curves
        /// and form values. Any exception is swallowed, so on failure the old preview stays turned
        /// off and nothing is shown.
        /// </summary>
        private void updateConduit()
        {
            try
            {
                // The old conduit is turned off before it is replaced; the static field is then
                // pointed at the new one.
                if (Conduit.Enabled) Conduit.Enabled = false;
                // Update Conduit 
                // Required Values
                var startType = cbStartEndType.Text;
                var endType = cbEndEndType.Text;
                
                // Profile Info
                (string type, double unitB, double unitH, double unitW, double unitA) profileInfo = csStiffenerHandler.getProfileInfo(cbProfile.Text);
                var profileType = profileInfo.type;
                var unitB = profileInfo.unitB;
                var unitH = profileInfo.unitH;
                var unitW = profileInfo.unitW;
                var unitA = profileInfo.unitA;
                // Largest profile dimension is passed to GetBreps; e.g. B=100, W=8, H=50, A=0
                // gives 100.
                var maxUnitSize = new double[] { unitB, unitW, unitH, unitA }.Max();

                // Preview Breps
                var breps = csProfileHandler.GetBreps(crossSectionCrvs, selCrvRefs, startPtList, endPtList, crvPlanesWithMovement, startType, endType, unitB, maxUnitSize, unitH, unitW, profileType);

                // Preview Conduit
                Conduit = new csProfileConduit(breps);
                Conduit.Enabled = true;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            catch{}
        }

        /// <summary>
        /// Applies the angle to both plane lists, so the rotation carries over when the movement is
        /// later recomputed.
        /// </summary>
        private void btnRotate_Click(object sender, EventArgs e)
        {
            // An unparsable angle shows a message, resets the box to 90 and leaves the planes as
            // they were.
            double angle; try { angle = double.Parse(tbAngle.Text, CultureInfo.InvariantCulture); }
            catch { csLogger.showMB("Rotate angle is not valid!"); tbAngle.Text = "90"; return; }

            // Rotate
            var rotatedPlanes = new List<Plane>(); // To overcome "Collection was modified" error
            // Degrees are converted to radians about each plane's normal; 90 gives π/2.
            foreach (Plane plane in crvPlanesNoMovement){ bool f = plane.Rotate(angle * Math.PI / 180, plane.Normal); rotatedPlanes.Add(plane); }
            crvPlanesNoMovement = rotatedPlanes;

            rotatedPlanes = new List<Plane>(); // To overcome "Collection was modified" error
            foreach (Plane plane in crvPlanesWithMovement) { bool f = plane.Rotate(angle * Math.PI / 180, plane.Normal); rotatedPlanes.Add(plane); }
            crvPlanesWithMovement = rotatedPlanes;
            updateConduit();
        }

        /// <summary>
        /// Negating the X axis while keeping Y reverses the plane normal (X × Y), mirroring the
        /// profile; both lists are flipped so movement and orientation stay consistent.
        /// </summary>
        private void btnFlip_Click(object sender, EventArgs e)
        {
            var flippedPlanes = new List<Plane>(); // To overcome "Collection was modified" error
            foreach (Plane plane in crvPlanesNoMovement)
            {
                flippedPlanes.Add(new Plane(plane.Origin, -plane.XAxis, plane.YAxis));
            }
            crvPlanesNoMovement = flippedPlanes;

            flippedPlanes = new List<Plane>(); // To overcome "Collection was modified" error
            foreach (Plane plane in crvPlanesWithMovement)
            {
                flippedPlanes.Add(new Plane(plane.Origin, -plane.XAxis, plane.YAxis));
            }
            crvPlanesWithMovement = flippedPlanes; 
            updateConduit();
        }

        /// <summary>
        /// Changing the type replaces the whole profile list, which in turn refreshes the cross
        /// section and the preview.
        /// </summary>
        private void cbProfileTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshProfileList();
        }

        private void cbProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateCrossSection();
        }

        /// <summary>
        /// The 2D option is only offered for the "Flat Bar" type, which matches the only case where
        /// AddBrepsToDocSetAttrs writes it out.
        /// </summary>
        private void updateCrossSection() // Enable Disable Flat Bar Option
        {
            if (cbProfileTypes.Text == "Flat Bar") cbGet2D.Visible = true; 
            else cbGet2D.Visible = false;

            var profileType = cbProfileTypes.Text;
            var profile = cbProfile.Text;
            var material = cbMaterial.Text;
            // Uses the text of all three combo boxes, so the material must already be bound before
            // this is first called.
            crossSectionCrvs = csProfileHandler.GetCrossSectionCurves(profileType, profile, material);
            updateConduit(); updateTextDotConduit(); }

        /// <summary>
        /// Removes the temporary curve copies and shows the original profiles again, then turns
        /// both previews off; errors are ignored so the form always closes.
        /// </summary>
        private void FormEditProfile_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Delete Model Objects
            try { foreach(ObjRef objRef in selCrvRefs) RhinoDoc.ActiveDoc.Objects.Delete(objRef, true, true); SetProfilesVisibility(profiles, true); }catch { }

            // Remove conduit
            try { Conduit.Enabled = false; TextDotConduit.Enabled = false; RhinoDoc.ActiveDoc.Views.Redraw(); }catch{ } 
        }

        /// <summary>
        /// Changes only the display mode; CommitChanges is needed for the change to reach the
        /// document object.
        /// </summary>
        private void SetProfilesVisibility(List<csProfile> profiles, bool isVisible)
        {
            foreach (csProfile profile in profiles)
            {
                // Get object with doc guid and set to visible
                RhinoObject rhObject = new ObjRef(profile.docGuid).Object();
                if (isVisible) rhObject.Attributes.Mode = ObjectMode.Normal;
                else rhObject.Attributes.Mode = ObjectMode.Hidden;
                rhObject.CommitChanges();
            }
        }

        /// <summary>
        /// Applies the edit: the previews are turned off, final breps are built the same way as in
        /// updateConduit, and the profiles are saved through the repository before the old objects
        /// are swapped for the new ones and the form closes.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Disable conduit
            Conduit.Enabled = false;
            TextDotConduit.Enabled = false;

            // Conduit 2
            var startType = cbStartEndType.Text;
            var endType = cbEndEndType.Text;

            // Profile Info
            (string type, double unitB, double unitH, double unitW, double unitA) profileInfo = csStiffenerHandler.getProfileInfo(cbProfile.Text);
            var profileType = profileInfo.type;
            var unitB = profileInfo.unitB;
            var unitH = profileInfo.unitH;
            var unitW = profileInfo.unitW;
            var unitA = profileInfo.unitA;
            var maxUnitSize = new double[] { unitB, unitW, unitH, unitA }.Max();

            // Get new Breps
            var profileBreps = csProfileHandler.GetBreps(crossSectionCrvs, selCrvRefs, startPtList, endPtList, crvPlanesWithMovement, startType, endType, unitB, maxUnitSize, unitH, unitW, profileType);

            // Update List of Beam objects
            var profileTypeID = (int)cbProfile.SelectedValue;
            var materialID = (int)cbMaterial.SelectedValue;

			// Extensions
			(double startExtension, double endExtension) extensions = GetExtensionValues(); // Check if values are valid
			double startExtension = extensions.startExtension;
			double endExtension =   extensions.endExtension;

			// The repository returns the profiles to rebuild; AddBrepsToDocSetAttrs later pairs
			// them with the breps by index, so both lists must line up.
			var filteredProfiles = repoProfile.Update(profileBreps, 
                profiles, 
                selCrvRefs, 
                startPtList, 
                endPtList, 
                crvPlanesWithMovement, 
                profileTypeID, 
                materialID,
                startType,
                endType,
                startExtension, endExtension); 

            // Update filteredProfiles Profile Info without DB update
            UpdateProfileInfo(ref filteredProfiles); 

            // Remove Block Elements Before Update
            RemovePreProfileBreps(filteredProfiles);

            // Add new Breps to doc set with required attributes
            AddBrepsToDocSetAttrs(profileBreps, filteredProfiles, cbGet2D.Checked);

            // End process 
            RhinoDoc.ActiveDoc.Views.Redraw();
            // Closing runs FormEditProfile_FormClosing, which deletes the temporary curves.
            Close();
        }

		/// <summary>
		/// Each box is parsed on its own with invariant culture; any text that fails gives 0 for
		/// that side only, e.g. "12.5" and "abc" give (12.5, 0).
		/// </summary>
		private (double startExtension, double endExtension) GetExtensionValues()
		{
			double startExtension = 0, endExtension = 0;
			try { startExtension = double.Parse(tbStartExtension.Text, CultureInfo.InvariantCulture); }
			catch { }
			try { endExtension = double.Parse(tbEndExtension.Text, CultureInfo.InvariantCulture); }
			catch { }
			return (startExtension, endExtension);
		}

		/// <summary>
		/// Copies the current type, profile and material choices into each returned profile in
		/// memory only.
		/// </summary>
		private void UpdateProfileInfo(ref List<csProfile> filteredProfiles)
        {
            foreach (csProfile profile in filteredProfiles)
            {
                profile.ProfileTypeID = (int)cbProfile.SelectedValue;
                profile.MaterialID = (int)cbMaterial.SelectedValue;
                profile.ProfileName = cbProfile.Text;
                profile.ProfileType = cbProfileTypes.Text;
                profile.Material = cbMaterial.Text;
            }
        }

        /// <summary>
        /// Deletes the old profile objects with the delete listener switched off; the finally block
        /// turns it back on even if a delete fails.
        /// </summary>
        private void RemovePreProfileBreps(List<csProfile> profiles)
        {
            try
            {
                try
                {
                    csEventHandler.setDeleteListener(false);
                    foreach (csProfile profile in profiles)
                    {
                        RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(profile.docGuid), true, true);
                    }
                }
                catch { }
            }
            finally
            {
                csEventHandler.setDeleteListener(true);
            }
        }

        /// <summary>
        /// Asks for a start point and an end point on each temporary curve in turn; a point left
        /// unset falls back to that curve's own start or end.
        /// </summary>
        private void btnPointSelection_Click(object sender, EventArgs e)
        {
            try
            {
                startPtList.Clear();
                endPtList.Clear();

                foreach(ObjRef objRef in selCrvRefs)
                {
                    // Get main curve
                    var crv = objRef.Curve();

                    // Get start point on main curve
                    Point3d startPt = csProfileHandler.GetPointOnCrv(crv, "Start");
                    // Unset means no point was picked, so the curve's start point is used instead.
                    if (startPt == Point3d.Unset) startPt = crv.PointAtStart;

                    // Get remaining curve after start point
                    var remainingCrv = csProfileHandler.GetRemainingCrv(crv, startPt);

                    // Get end point on remaining curve
                    Point3d endPt = csProfileHandler.GetPointOnCrv(remainingCrv, "End");
                    if (endPt == Point3d.Unset) endPt = crv.PointAtEnd;

                    // Update startList and endList
                    startPtList.Add((objRef, startPt)); 
                    endPtList.Add((objRef, endPt)); 
                    // Refreshing inside the loop shows the points of the curves already done while
                    // the next curve is being picked.
                    updateTextDotConduit();
                }
            }
            catch
            {
                    // On any error every curve is reset to its own end points, so the two lists
                    // never hold entries for only some of the curves.
                    startPtList.Clear();
                    endPtList.Clear();
                    foreach (ObjRef objRef in selCrvRefs)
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

        /// <summary>
        /// Builds one labelled dot per point, all start points first and then all end points; e.g.
        /// 2 curves give 4 dots.
        /// </summary>
        private void updateTextDotConduit()
        {
            try
            {
                // Text dot conduit
                if(TextDotConduit.Enabled) TextDotConduit.Enabled = false;
                var textDotPoints = startPtList.Select(r => (r.startPoint, "Start")).ToList();
                textDotPoints.AddRange(endPtList.Select(r => (r.endPoint, "End")).ToList());

                TextDotConduit = new csTextDotConduit(textDotPoints);
                TextDotConduit.Enabled = true;
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            catch { }
        }

        /// <summary>
        /// Only the text before the first underscore picks the format and image, e.g. "X_Y" uses
        /// "X" and resource "endType_X"; a missing resource gives null and clears the picture.
        /// </summary>
        private void cbStartEndType_TextChanged(object sender, EventArgs e)
        {
            var endType = cbStartEndType.Text.Split('_')[0];
            var formData = csStiffenerHandler.GetEndTypeFormat(endType);
            lblStartCutFormat.Text = formData;

            pbStartCut.Image = (System.Drawing.Image)Properties.Resources.ResourceManager.GetObject($@"endType_{endType}");
            updateConduit();
        }

        private void cbEndEndType_TextChanged(object sender, EventArgs e)
        {
            var endType = cbEndEndType.Text.Split('_')[0];
            var formData = csStiffenerHandler.GetEndTypeFormat(endType);
            lblEndCutFormat.Text = formData;

            pbEndCut.Image = (System.Drawing.Image)Properties.Resources.ResourceManager.GetObject($@"endType_{endType}");    
            updateConduit();
        }

        /// <summary>
        /// Adds each brep to the document and links it to the profile at the same index, storing
        /// the new Guid in that profile and tagging the object with profile, material and block
        /// data as user strings.
        /// </summary>
        private void AddBrepsToDocSetAttrs(List<Brep> profileBreps, List<csProfile> filteredProfiles, bool get2D)
        {
            for(int i = 0; i < profileBreps.Count; i++)
            {
                // Add doc set
                Guid guid = RhinoDoc.ActiveDoc.Objects.Add(profileBreps[i]);

                // Set profile guid for future operations
                filteredProfiles[i].docGuid = guid;

                // Set attributes
                RhinoObject rhObj = new ObjRef(guid).Object();
                rhObj.Attributes.SetUserString("NSProfileID", filteredProfiles[i].ID.ToString());
                rhObj.Attributes.SetUserString("NSProfileNumber", filteredProfiles[i].Number.ToString());
                rhObj.Attributes.SetUserString("PartType", "Profile");
                rhObj.Attributes.SetUserString("NSMaterialID", ((int)cbMaterial.SelectedValue).ToString());
                rhObj.Attributes.SetUserString("NSMaterialName", cbMaterial.Text);
                rhObj.Attributes.SetUserString("NSProfileType", cbProfileTypes.Text);
                rhObj.Attributes.SetUserString("NSProfileName", cbProfile.Text);
                rhObj.Attributes.SetUserString("NDAssemblyName", filteredProfiles[i].AssemblyName);
                rhObj.Attributes.SetUserString("NSBlockID", filteredProfiles[i].BlockID.ToString(CultureInfo.InvariantCulture));
                rhObj.Attributes.SetUserString("NSBlockName", filteredProfiles[i].Block);
                // The 2D flag is written only for flat bars; other types get no such key at all.
                rhObj.Attributes.WireDensity = -1;

                // Flat bar only
                if (cbProfileTypes.Text == "Flat Bar") rhObj.Attributes.SetUserString("NSGetProfile2D", get2D?"true":"false");

                // Commit changes
                rhObj.CommitChanges();

                // Set layer
                csLayerHandler.setLayer(Settings.Default.activeBlock, cbProfile.Text, rhObj.Id);
            }
        }

        /// <summary>
        /// Shared by both movement boxes; each value that fails to parse is logged and treated as 0
        /// instead of blocking the other.
        /// </summary>
        private void tbMovement_TextChanged(object sender, EventArgs e)
        {
            // Get Vals
            double valX; 
            try { valX = double.Parse(tbXmovement.Text, CultureInfo.InvariantCulture);} 
            catch { csLogger.log("X movement value is not valid!"); valX = 0; }

            double valY; 
            try { valY = double.Parse(tbYmovement.Text, CultureInfo.InvariantCulture); } 
            catch { csLogger.log("Y movement value is not valid!"); valY = 0; }

            // Do with planes no transformation
            var translatedPlanes = new List<Plane>(); // To overcome "Collection was modified" error
            // Each offset is scaled along the plane's own axes, e.g. X=5, Y=0 gives XAxis*5 and
            // YAxis*0, starting again from the unmoved planes each time.
            foreach (Plane plane in crvPlanesNoMovement) { bool f = plane.Translate(plane.XAxis * valX); f = plane.Translate(plane.YAxis * valY); translatedPlanes.Add(plane); }
            crvPlanesWithMovement = translatedPlanes;
            updateConduit();
        }
    }
}
