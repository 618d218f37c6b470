/*
 * Runs the Add Bracket dialog in Rhino, which has four tabs for four bracket kinds: tripping,
 * bottom support, bottom support T2 and normal (parametric). On each tab the user picks reference
 * geometry with "Select Surfaces", which stores the picks in this form's fields. Each edit to a
 * dimension box then parses the inputs, saves them to Settings, asks csBracketHandler for preview
 * breps and hands them to csBracketConduitHandler. "Create Brackets" checks that the references
 * are present, repeats the parse, save and build steps, asks csBracketHandler to create the
 * brackets, and closes the form. Dimension boxes are filled from Settings on load while isLoading
 * suppresses the previews, and each new surface selection first clears the stored picks of every
 * tab.
 */
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Brep = Rhino.Geometry.Brep;

namespace TalnoLor.View.Forms
{
    public partial class FormAddBracket : Form
    {
        /// <summary>
        /// Reference geometry picked through the Select Surfaces buttons, one group per tab;
        /// resetRefPartCache nulls all of them, and each Create handler refuses to run while its
        /// tab's required entries are null.
        /// </summary>
        Surface bottomSupportFirstStfnerSrf = null;
        ObjRef bottomSupportSideSrfRef = null;
        ObjRef[] bottomSupportSecondStfnerSrfRefs = null;
        ObjRef bottomSupportT2SideSrfRef = null;
        ObjRef[] bottomSupportT2SecondStfnerSrfRefs = null;
        ObjRef normalFirstSrfRef = null;
        ObjRef normalSecondSrfRef = null;
        Surface trippingFPSrf = null;
        ObjRef trippingSideSrfRef = null;
        ObjRef[] trippingStiffenerSrfRefs = null;

        /// <summary>
        /// Set while loadFormData fills the text boxes, so the TextChanged handlers return at once
        /// instead of building previews from half-loaded values.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Points picked on the intersection of the two normal-tab surfaces, replaced with a fresh
        /// list on every reset or successful selection.
        /// </summary>
        List<Point3d> normalPlacementPoints = new List<Point3d>();
        public FormAddBracket()
        {
            InitializeComponent();
            this.Icon = Resources.valvivellcon;

            // Switching to Manual overrides the CenterScreen position set in InitializeComponent,
            // so the form reopens at the last saved location.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = Settings.Default.lastPositionFormAddBracket;
        }

        /// <summary>
        /// Fills all tabs first and only then restores the last tab; the tab change fires
        /// tabControl1_SelectedIndexChanged when the index differs, which clears the preview and
        /// saves the index again.
        /// </summary>
        private void FormAddBracket_Load(object sender, EventArgs e)
        {
            loadFormData();
            tabControl1.SelectedIndex = Settings.Default.addBracketFormTabIndex;

        }

        /// <summary>
        /// Loads the material list once and passes the same list to each tab loader, then populates
        /// every tab from Settings with isLoading held true; the finally block clears the flag even
        /// if a loader throws.
        /// </summary>
        private void loadFormData()
        {
            isLoading = true;
            try
            {
                // Starts with no reference geometry, so no tab can create or preview until its
                // surfaces are picked in this session.
                resetRefPartCache();

                var materials = DataAccessLayer.repoMaterial.getAll();

                // With the library filter on, only materials whose Name appears in the saved
                // filter list remain; an empty result only shows a message and loading continues
                // with no materials.
                if (Settings.Default.FilterMaterialLibrary == true)
                {
                    materials = materials.Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).ToList();

                    if (materials.Count == 0)
                        csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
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
        /// Copies the saved normal-bracket values into the tab, writing thickness with the
        /// invariant culture and the other values with the default ToString.
        /// </summary>
        private void loadParametricData(List<nsMaterial> materials)
        {
            tbA.Text = Settings.Default.bracketNormalA.ToString();
            tbB.Text = Settings.Default.bracketNormalB.ToString();
            tbE1.Text = Settings.Default.bracketNormalE1.ToString();
            tbE2.Text = Settings.Default.bracketNormalE2.ToString();
            tbR1.Text = Settings.Default.bracketNormalR1.ToString();
            tbR2.Text = Settings.Default.bracketNormalR2.ToString();
            tbR3.Text = Settings.Default.bracketNormalR3.ToString();
            tbThicknessParametric.Text = Settings.Default.bracketNormalThickness.ToString(CultureInfo.InvariantCulture);
            cbDefineParametric.Checked = Settings.Default.bracketNormalDefine;

            // Binds the combo to the material list showing Name with ID as the value, so
            // SelectedValue later yields the material ID cast to int.
            cbMaterialParametric.DataSource = materials;
            cbMaterialParametric.DisplayMember = "Name";
            cbMaterialParametric.ValueMember = "ID";

            // Selects the item whose ID equals the saved material ID and stops at the first match;
            // if none matches, the loop leaves whatever selection the binding made.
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
        /// Same pattern as the normal tab, filling the T2 bottom-support fields from their own
        /// Settings keys.
        /// </summary>
        private void loadBottomSupportT2Data(List<nsMaterial> materials)
        {
            tbABottomSupportT2.Text = Settings.Default.bracketBottomSupportT2A.ToString();
            tbBBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2B.ToString();
            tbCBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2C.ToString();
            tbE1BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2E1.ToString();
            tbE2BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2E2.ToString();
            tbR1BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2R1.ToString();
            tbR2BottomSupportT2.Text = Settings.Default.bracketBottomSupportT2R2.ToString();
            tbThicknessBottomSupportT2.Text = Settings.Default.bracketBottomSupportT2Thickness.ToString(CultureInfo.InvariantCulture);
            cbDefineBottomSupportT2.Checked = Settings.Default.bracketBottomSupportT2DefineSolids;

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
        /// Same pattern, filling the nine bottom-support dimension boxes plus thickness, define
        /// flag and material.
        /// </summary>
        private void loadBottomSupportData(List<nsMaterial> materials)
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
        /// Same pattern for the tripping tab, which has only R, C, thickness, the define flag and
        /// material.
        /// </summary>
        private void loadTrippingBracketData(List<nsMaterial> materials)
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
        /// Takes three picks in order (face plate brep, primary member surface, one or more
        /// stiffener surfaces) and derives the face plate surface only after all three succeed.
        /// </summary>
        private void btnSelSrfTrippingBracket_Click(object sender, EventArgs e)
        {
            // Turns off any preview and redraws first, so old preview geometry is not shown while
            // the user picks.
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();

            // Clears every tab's picks, so selecting here discards selections made on the other
            // tabs.
            resetRefPartCache();
            try
            {
                // Sends the form behind the Rhino window so the viewport can take the picks; the
                // finally block brings it back in front and restores TopMost on every exit,
                // including cancels.
                SendToBack();

                Result res = RhinoGet.GetOneObject("Select face plate", false, ObjectType.Brep,
                    out var trippingFPBrepRef);
                // On cancel or failure the method returns early; trippingFPSrf is still null then,
                // so refPartsSelectedTripping reports the selection as incomplete even if some
                // refs were stored.
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface,
                    out trippingSideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select stiffener surface(s)", false, ObjectType.Surface, out trippingStiffenerSrfRefs);
                if (res != Result.Success) return;

                // Set last, so a non-null trippingFPSrf means all three picks succeeded.
                trippingFPSrf = GetTrippingBracketFPSurface(trippingFPBrepRef, trippingSideSrfRef);

                // Builds the preview at once with the current text box values, without waiting for
                // a TextChanged event.
                formInputsChangedTripping(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Returns the face of the face plate brep nearest to where the user clicked on the primary
        /// member surface. The first non-null face is the starting candidate. Each later face
        /// replaces it when its duplicated surface has a closest point strictly nearer to that
        /// click point, so on a tie the earlier face stays. A brep with no faces returns null.
        /// </summary>
        internal static Surface GetTrippingBracketFPSurface(ObjRef trippingFPBrepRef, ObjRef trippingSideSrfRef)
        {
            Point3d sidesurfPoint = trippingSideSrfRef.SelectionPoint();

            BrepFace firstFace = null;

            foreach (var face in trippingFPBrepRef.Brep().Faces)
            {
                if (face == null) continue;

                if (firstFace == null)
                {
                    firstFace = face;
                    continue;
                }

                // Despite the names, this point comes from the face being tested and the next one
                // from the current best face.
                Point3d firstFaceControlPoint = face.DuplicateFace(true).ClosestPoint(sidesurfPoint);
                Point3d secondFaceControlPoint = firstFace.DuplicateFace(true).ClosestPoint(sidesurfPoint);

                if (firstFaceControlPoint.DistanceTo(sidesurfPoint) < secondFaceControlPoint.DistanceTo(sidesurfPoint))
                    firstFace = face;
            }

            return firstFace;
        }

        /// <summary>
        /// Persists the tripping inputs so they are restored the next time the form loads; the
        /// material ID is read from the combo, not from data.
        /// </summary>
        private void saveTrippingBracketCache(csTrippingBracketFormData data)
        {
            Settings.Default.bracketTrippingR = data.R;
            Settings.Default.bracketTrippingC = data.C;
            Settings.Default.bracketTrippingThickness = data.Thickness;
            Settings.Default.bracketTrippingDefineSolids = data.defineSolids;
            Settings.Default.bracketTrippingMaterialID = (int)cbMaterialTrippingBracket.SelectedValue;
            Settings.Default.Save();
        }

        /// <summary>
        /// Parses each dimension with InchToMM then ParseThickness. On the first value that fails
        /// it shows a message naming that field and throws a bare Exception, so later fields are
        /// not parsed and callers stop before saving or building.
        /// </summary>
        private csTrippingBracketFormData getTrippingBracketFormData()
        {
            csTrippingBracketFormData res = new csTrippingBracketFormData();

            try
            {
                res.R = tbRTrippingBracket.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R' value!");
                throw new Exception();
            }

            try
            {
                res.C = tbCTrippingBracket.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                res.Thickness = tbThicknessTrippingBracket.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            res.materialID = (int)cbMaterialTrippingBracket.SelectedValue;
            // The combo's display text is used as the material name, while the ID comes from the
            // bound ValueMember.
            res.materialName = (cbMaterialTrippingBracket.Text);

            res.defineSolids = cbDefineSolidsTrippingBracket.Checked;

            return res;
        }

        /// <summary>
        /// Picks the first stiffener brep, the primary member surface and one or more second
        /// stiffener surfaces, then derives the first stiffener face and fills the B box from the
        /// measured spacing.
        /// </summary>
        private void btnSelSrfBottomSupport_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();

            resetRefPartCache();
            try
            {
                SendToBack();

                Result res = RhinoGet.GetOneObject("Select first stiffener", false, ObjectType.Brep,
                    out var bottomSupportFirstStfnerBrepRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface, out bottomSupportSideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select second stiffener surface(s)", false, ObjectType.Surface, out bottomSupportSecondStfnerSrfRefs);
                if (res != Result.Success) return;

                // Assigned only after all three picks succeed, so a non-null value marks a
                // complete selection for refPartsSelectedBottomSupport.
                bottomSupportFirstStfnerSrf = GetBottomSupportBracketStfnerSurface(bottomSupportFirstStfnerBrepRef, bottomSupportSideSrfRef);

                // Writing the measured B into its text box fires TextChanged when the text
                // changes, which can already run a preview; the explicit call below still runs one
                // when the text is unchanged.
                tbBottomSupportB.Text = GetBValue(bottomSupportSecondStfnerSrfRefs, bottomSupportFirstStfnerSrf, bottomSupportSideSrfRef).ToStr();

                formInputsChangedBottomSupport(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Measures the spacing between the first stiffener and the first selected second
        /// stiffener, taken along the primary member surface. The second stiffener's click point is
        /// projected onto the first stiffener and that point onto the side surface. The side point
        /// is projected back onto the second stiffener and onto the side surface again, and the
        /// distance between the two side points goes through ToInt. Only element 0 of
        /// SecondStfnerSrfRefs is used.
        /// </summary>
        internal static int GetBValue(ObjRef[] SecondStfnerSrfRefs, Surface FirstStfnerSrf, ObjRef SideSrfRef)
        {
            Brep secondStfnerBrep = SecondStfnerSrfRefs[0].Surface().ToBrep();
            Point3d secondStfnerSelectionPoint = SecondStfnerSrfRefs[0].SelectionPoint();

            var firstStfnerBrep = FirstStfnerSrf.ToBrep();

            var sideSrfBrep = SideSrfRef.Brep();
            var firstStfnerClosestPoint = firstStfnerBrep.ClosestPoint(secondStfnerSelectionPoint);
            var sideStrfPointAtClosestPoint = sideSrfBrep.ClosestPoint(firstStfnerClosestPoint);

            var secondStfnerClosestPoint = secondStfnerBrep.ClosestPoint(sideStrfPointAtClosestPoint);
            var sideStrfPointAtClosestPoint2 = sideSrfBrep.ClosestPoint(secondStfnerClosestPoint);

            return sideStrfPointAtClosestPoint.DistanceTo(sideStrfPointAtClosestPoint2).ToInt();
        }

        /// <summary>
        /// Ranks the stiffener brep's faces by the total length of their edges and keeps the two
        /// largest. It then returns the one whose closest point lies nearer the click on the
        /// primary member surface; on a tie the second is returned. The brep must have at least two
        /// faces, or faceList[1] fails.
        /// </summary>
        internal static Surface GetBottomSupportBracketStfnerSurface(ObjRef bottomSupportFirstStfnerBrepRef, ObjRef bottomSupportSideSrfRef)
        {
            List<BrepFace> faceList = bottomSupportFirstStfnerBrepRef.Brep().Faces
                .OrderByDescending(r => r.DuplicateFace(true).Edges.Select(e => e.GetLength()).Sum())
                .Take(2).ToList();

            var firstStf = faceList[0].DuplicateFace(true);
            var secondStf = faceList[1].DuplicateFace(true);

            Point3d sidesurfPoint = bottomSupportSideSrfRef.SelectionPoint();

            if (firstStf.ClosestPoint(sidesurfPoint).DistanceTo(sidesurfPoint) <
                secondStf.ClosestPoint(sidesurfPoint).DistanceTo(sidesurfPoint))
                return faceList[0];
            else
                return faceList[1];
        }

        /// <summary>
        /// Nulls the stored picks of all four tabs and gives the normal tab a new empty point list;
        /// called on load, at the start of every Select Surfaces click and when point picking is
        /// cancelled or empty.
        /// </summary>
        private void resetRefPartCache()
        {
            bottomSupportFirstStfnerSrf = null;
            bottomSupportSecondStfnerSrfRefs = null;
            bottomSupportSideSrfRef = null;

            bottomSupportT2SideSrfRef = null;
            bottomSupportT2SecondStfnerSrfRefs = null;

            normalFirstSrfRef = null;
            normalSecondSrfRef = null;
            normalPlacementPoints = new List<Point3d>();

            trippingFPSrf = null;
            trippingSideSrfRef = null;
            trippingStiffenerSrfRefs = null;
        }

        /// <summary>
        /// Saves all bottom-support values; the material ID again comes from the combo's
        /// SelectedValue.
        /// </summary>
        private void saveBottomSupportCache(csBottomSupportFormData data)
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
        /// Parses the ten bottom-support values in a fixed order. The first one that fails shows
        /// its own message and throws, so for example a bad 'C' is reported even if 'D' is also
        /// bad.
        /// </summary>
        private csBottomSupportFormData getBottomSupportFormData()
        {
            csBottomSupportFormData res = new csBottomSupportFormData();

            try
            {
                res.A = tbBottomSupportA.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                res.B = tbBottomSupportB.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                res.C = tbBottomSupportC.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                res.D = tbBottomSupportD.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'D' value!");
                throw new Exception();
            }

            try
            {
                res.E = tbBottomSupportE.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E' value!");
                throw new Exception();
            }

            try
            {
                res.R1 = tbBottomSupportR1.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                res.R2 = tbBottomSupportR2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                res.R3 = tbBottomSupportR3.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R3' value!");
                throw new Exception();
            }

            try
            {
                res.R4 = tbBottomSupportR4.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R4' value!");
                throw new Exception();
            }

            try
            {
                res.Thickness = tbThicknessBottomSupport.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            res.materialID = (int)cbMaterialBottomSupport.SelectedValue;
            res.materialName = (cbMaterialBottomSupport.Text);

            res.defineSolids = cbDefineBottomSupport.Checked;

            return res;
        }

        /// <summary>
        /// The T2 tab needs only the primary member surface and the second stiffener surfaces; no
        /// stiffener face is derived and B is not measured here.
        /// </summary>
        private void btnSelSrfBottomSupportT2_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();

            resetRefPartCache();
            try
            {
                SendToBack();

                Result res = RhinoGet.GetOneObject("Select primary member surface", false, ObjectType.Surface, out bottomSupportT2SideSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetMultipleObjects("Select second stiffener surface(s)", false, ObjectType.Surface, out bottomSupportT2SecondStfnerSrfRefs);
                if (res != Result.Success) return;

                formInputsChangedBottomSupportT2(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Stores the dimensions through Convert.ToInt32, which rounds half to even: 12.5 is saved
        /// as 12 and 13.5 as 14. Thickness is stored unrounded.
        /// </summary>
        private void saveBottomSupportT2Cache(csBottomSupportFormData data)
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
            Settings.Default.bracketBottomSupportT2MaterialID = (int)cbMaterialBottomSupportT2.SelectedValue;
            Settings.Default.Save();
        }

        /// <summary>
        /// Parses the T2 values into the shared csBottomSupportFormData type, filling E1 and E2
        /// instead of D, E, R3 and R4.
        /// </summary>
        private csBottomSupportFormData getBottomSupportT2FormData()
        {
            csBottomSupportFormData res = new csBottomSupportFormData();

            try
            {
                res.A = tbABottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                res.B = tbBBottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                res.C = tbCBottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'C' value!");
                throw new Exception();
            }

            try
            {
                res.R1 = tbR1BottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                res.R2 = tbR2BottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                res.E1 = tbE1BottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E1' value!");
                throw new Exception();
            }

            try
            {
                res.E2 = tbE2BottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E2' value!");
                throw new Exception();
            }

            try
            {
                res.Thickness = tbThicknessBottomSupportT2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            res.materialID = (int)cbMaterialBottomSupportT2.SelectedValue;
            res.materialName = (cbMaterialBottomSupportT2.Text);

            res.defineSolids = cbDefineBottomSupportT2.Checked;

            return res;
        }

        /// <summary>
        /// Picks two surfaces, then lets the user click placement points along their intersection
        /// curve until Enter, and finally previews the normal brackets at those points.
        /// </summary>
        private void btnSelectSrfParametric_Click(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();

            resetRefPartCache();
            try
            {
                SendToBack();

                Result res = RhinoGet.GetOneObject("Select first surface", false, ObjectType.Surface, out normalFirstSrfRef);
                if (res != Result.Success) return;

                res = RhinoGet.GetOneObject("Select second surface", false, ObjectType.Surface, out normalSecondSrfRef);
                if (res != Result.Success) return;

                // When this returns null, point picking is skipped and the method continues with
                // an empty point list while keeping both surface refs.
                var interLine = csBracketHandler.getIntersectionCurve(normalFirstSrfRef, normalSecondSrfRef);

                List<Point3d> placementPoint = new List<Point3d>();
                List<Guid> tempObjectGuidList = new List<Guid>();

                if (interLine != null)
                {
                    // Each pass builds a new GetPoint constrained to the intersection curve;
                    // AcceptNothing lets Enter end the loop without a point.
                    while (true)
                    {
                        GetPoint gp = new GetPoint();
                        gp.SetCommandPrompt("Select placement point(s), Press Enter to place brackets..");
                        gp.AcceptNothing(true);
                        gp.Constrain(interLine, false);

                        var result = gp.Get();

                        if (result == GetResult.Point)
                        {
                            placementPoint.Add(gp.Point());
                            // Adds a red temporary point object to the document as feedback and
                            // keeps its id so it can be deleted afterwards.
                            tempObjectGuidList.Add(RhinoDoc.ActiveDoc.Objects.AddPoint(gp.Point(), new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Red }));
                        }
                        else if (result == GetResult.Cancel)
                        {
                            // On cancel the temporary points are deleted, all picks are cleared
                            // and nothing is previewed.
                            foreach (var guid in tempObjectGuidList)
                                RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);

                            resetRefPartCache();
                            return;
                        }
                        else
                            break;
                    }

                    // Ending with Enter before any click counts as an invalid selection and clears
                    // the picks, so Create will refuse to run.
                    if (placementPoint.Count == 0)
                    {
                        csLogger.showMB("You should select placement point(s)!");
                        resetRefPartCache();
                        return;
                    }
                }

                // Removes the feedback points on the normal path too, so only the preview conduit
                // shows the placements.
                foreach (var guid in tempObjectGuidList)
                    RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);

                // Copies the collected points into the field read by the preview and Create
                // handlers.
                normalPlacementPoints = new List<Point3d>(placementPoint);

                formInputsChangedNormal(null, null);
            }
            finally
            {
                BringToFront();
                TopMost = true;
            }
        }

        /// <summary>
        /// Checks only the two surfaces; an empty placement list still passes.
        /// </summary>
        private bool refPartsSelectedNormal()
        {
            if (normalFirstSrfRef == null)
            {
                return false;
            }

            if (normalSecondSrfRef == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Thickness is stored through Convert.ToInt32, so a fractional value such as 10.5 is saved
        /// as 10 (half to even), while the dimensions are assigned directly. The parametric type
        /// setting is always written as "Normal".
        /// </summary>
        private void saveParametricCache(csNormalBracketFormData data)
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
        /// Parses the normal tab's eight values in order, stopping with a message and an exception
        /// at the first failure, then tags the data as type "Normal".
        /// </summary>
        private csNormalBracketFormData getParametricFormData()
        {
            csNormalBracketFormData res = new csNormalBracketFormData();

            try
            {
                res.A = tbA.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'A' value!");
                throw new Exception();
            }

            try
            {
                res.B = tbB.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'B' value!");
                throw new Exception();
            }

            try
            {
                res.E1 = tbE1.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E1' value!");
                throw new Exception();
            }

            try
            {
                res.E2 = tbE2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'E2' value!");
                throw new Exception();
            }

            try
            {
                res.R1 = tbR1.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R1' value!");
                throw new Exception();
            }

            try
            {
                res.R2 = tbR2.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R2' value!");
                throw new Exception();
            }

            try
            {
                res.R3 = tbR3.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'R3' value!");
                throw new Exception();
            }

            try
            {
                res.Thickness = tbThicknessParametric.Text.InchToMM().ParseThickness();
            }
            catch
            {
                csLogger.showMB("Please enter a valid 'Thickness' value!");
                throw new Exception();
            }

            res.type = "Normal";
            res.materialID = (int)cbMaterialParametric.SelectedValue;
            res.materialName = (cbMaterialParametric.Text);

            res.defineSolids = cbDefineParametric.Checked;

            return res;
        }

        /// <summary>
        /// Saves the form's position with negative coordinates clamped to zero, so a location of
        /// (-8, 120) is stored as (0, 120).
        /// </summary>
        private void FormAddBracket_FormClosed(object sender, FormClosedEventArgs e)
        {
            Properties.Settings.Default.lastPositionFormAddBracket = new System.Drawing.Point(this.Location.X > 0 ? this.Location.X : 0, this.Location.Y > 0 ? this.Location.Y : 0);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Opens the user manual in Chrome from the info icon.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            // Builds a new ToolTip on each hover to label the info icon.
            ToolTip t = new ToolTip();
            t.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Clears any preview from the previous tab and remembers the tab index for the next load.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();

            Settings.Default.addBracketFormTabIndex = tabControl1.SelectedIndex;
            Settings.Default.Save();
        }

        /// <summary>
        /// Creates the bottom-support brackets from the current inputs and picks, then closes the
        /// form.
        /// </summary>
        private void btnCreateBottomSupport_Click(object sender, EventArgs e)
        {

            if (!refPartsSelectedBottomSupport())
            {
                csLogger.showMB("Please select reference surfaces!");
                return;
            }

            // The preview is turned off before parsing; if parsing throws, the method stops with
            // nothing saved or created.
            csBracketConduitHandler.DisableConduit();

            var data = getBottomSupportFormData();

            data.firstStiffenerSrf = bottomSupportFirstStfnerSrf;
            data.sideSrfRef = bottomSupportSideSrfRef;
            data.secondStiffenerSrfRefs = bottomSupportSecondStfnerSrfRefs;

            // The inputs are saved before geometry is built, so they persist even if creation
            // fails afterwards.
            saveBottomSupportCache(data);

            // The same brep-building call used by the preview supplies the breps handed to bracket
            // creation.
            List<Brep> createdBreps = csBracketHandler.createBottomSupportBreps(data);

            csBracketHandler.createBottomSupportBrackets(data, createdBreps);

            RhinoDoc.ActiveDoc.Views.Redraw();
            Close();
        }

        /// <summary>
        /// All three bottom-support picks must be present; bottomSupportFirstStfnerSrf is set only
        /// after a full selection.
        /// </summary>
        private bool refPartsSelectedBottomSupport()
        {
            if (bottomSupportFirstStfnerSrf == null)
            {
                return false;
            }

            if (bottomSupportSecondStfnerSrfRefs == null)
            {
                return false;
            }

            if (bottomSupportSideSrfRef == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on every change to a bottom-support dimension box. It parses the inputs, saves
        /// them, rebuilds the breps and shows them through the conduit. Any exception from parsing
        /// or building is swallowed, although an invalid value has already shown its message box.
        /// </summary>
        private void formInputsChangedBottomSupport(object sender, EventArgs e)
        {
            try
            {
                if (this.isLoading)
                    return;

                var data = getBottomSupportFormData();

                data.firstStiffenerSrf = bottomSupportFirstStfnerSrf;
                data.sideSrfRef = bottomSupportSideSrfRef;
                data.secondStiffenerSrfRefs = bottomSupportSecondStfnerSrfRefs;

                saveBottomSupportCache(data);

                List<Brep> createdBreps = csBracketHandler.createBottomSupportBreps(data);

                csBracketConduitHandler.UpdateConduit(createdBreps);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Like the bottom-support create path, but it attaches only the side and second stiffener
        /// refs and uses the T2 build and create calls.
        /// </summary>
        private void btnCreateBottomSupportT2_Click(object sender, EventArgs e)
        {
            if (!refPartsSelectedBottomSupportT2())
            {
                csLogger.showMB("Please select reference surfaces!");
                return;
            }

            csBracketConduitHandler.DisableConduit();

            var data = getBottomSupportT2FormData();

            data.sideSrfRef = bottomSupportT2SideSrfRef;
            data.secondStiffenerSrfRefs = bottomSupportT2SecondStfnerSrfRefs;

            saveBottomSupportT2Cache(data);

            List<Brep> createdBreps = csBracketHandler.createBottomSupportT2Breps(data);
            csBracketHandler.createBottomSupportT2Brackets(data, createdBreps);

            RhinoDoc.ActiveDoc.Views.Redraw();
            Close();
        }

        /// <summary>
        /// Requires only the second stiffener refs and the side surface ref, matching what the T2
        /// selection stores.
        /// </summary>
        private bool refPartsSelectedBottomSupportT2()
        {
            if (bottomSupportT2SecondStfnerSrfRefs == null)
            {
                return false;
            }

            if (bottomSupportT2SideSrfRef == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Preview for the T2 tab, with the same parse, save, build and show steps and the same
        /// catch-all.
        /// </summary>
        private void formInputsChangedBottomSupportT2(object sender, EventArgs e)
        {
            try
            {
                if (this.isLoading)
                    return;

                var data = getBottomSupportT2FormData();

                data.sideSrfRef = bottomSupportT2SideSrfRef;
                data.secondStiffenerSrfRefs = bottomSupportT2SecondStfnerSrfRefs;

                saveBottomSupportT2Cache(data);

                List<Brep> createdBreps = csBracketHandler.createBottomSupportT2Breps(data);

                csBracketConduitHandler.UpdateConduit(createdBreps);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Turns off the preview and redraws on every close, including the closes made by the
        /// Create buttons, so no preview geometry stays in the viewport.
        /// </summary>
        private void FormAddBracket_FormClosing(object sender, FormClosingEventArgs e)
        {
            csBracketConduitHandler.DisableConduit();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// Preview for the normal tab, built from both surfaces and the picked placement points;
        /// exceptions are swallowed like in the other preview handlers.
        /// </summary>
        private void formInputsChangedNormal(object sender, EventArgs e)
        {
            try
            {
                if (this.isLoading)
                    return;

                var data = getParametricFormData();
                var interLine = csBracketHandler.getIntersectionCurve(normalFirstSrfRef, normalSecondSrfRef);

                data.secondSrfRef = normalSecondSrfRef;
                data.placementPoints = normalPlacementPoints;
                data.firstSrfRef = normalFirstSrfRef;

                saveParametricCache(data);

                List<Brep> createdBreps = csBracketHandler.createNormalBreps(data);

                csBracketConduitHandler.UpdateConduit(createdBreps);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Here the inputs are parsed before the preview is disabled, so a parse failure leaves the
        /// current preview on screen.
        /// </summary>
        private void btnCreateParametric_Click(object sender, EventArgs e)
        {
            if (!refPartsSelectedNormal())
            {
                csLogger.showMB("Please select reference surfaces!");
                return;
            }

            var data = getParametricFormData();

            csBracketConduitHandler.DisableConduit();

            data.secondSrfRef = normalSecondSrfRef;
            data.placementPoints = normalPlacementPoints;
            data.firstSrfRef = normalFirstSrfRef;

            saveParametricCache(data);

            List<Brep> createdBreps = csBracketHandler.createNormalBreps(data);

            csBracketHandler.createNormalBrackets(data, createdBreps);

            RhinoDoc.ActiveDoc.Views.Redraw();
            Close();
        }

        /// <summary>
        /// Creates the tripping brackets; unlike the other create handlers it does not redraw
        /// itself and relies on the redraw in FormAddBracket_FormClosing.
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

            List<Brep> createdBreps = csBracketHandler.createTrippingBreps(data);

            csBracketHandler.createTrippingBrackets(data, createdBreps);

            Close();
        }

        /// <summary>
        /// All three tripping picks must be present; trippingFPSrf is assigned only after a
        /// complete selection.
        /// </summary>
        private bool refPartsSelectedTripping()
        {
            if (trippingFPSrf == null)
            {
                return false;
            }

            if (trippingSideSrfRef == null)
            {
                return false;
            }

            if (trippingStiffenerSrfRefs == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Preview for the tripping tab, wired to the R and C boxes only, so thickness edits take
        /// effect on the next R or C change, the next surface selection or Create.
        /// </summary>
        private void formInputsChangedTripping(object sender, EventArgs e)
        {
            try
            {
                if (this.isLoading)
                    return;

                var data = getTrippingBracketFormData();

                data.fpSrf = trippingFPSrf;
                data.sideSrfRef = trippingSideSrfRef;
                data.stiffenerSrfRefs = trippingStiffenerSrfRefs;

                saveTrippingBracketCache(data);

                List<Brep> createdBreps = csBracketHandler.createTrippingBreps(data);

                csBracketConduitHandler.UpdateConduit(createdBreps);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
