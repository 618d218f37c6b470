/*
 * Turns picked geometry (closed planar curves, a surface or a polysurface) into a thickened solid
 * part in the active Rhino document, tags the solid with part attributes, and stores the part and
 * its curves, cutouts and markers in the database. The constructor copies the incoming serialized
 * geometry and object references into mostly static fields; Load fills the pick lists, corrects
 * the throw direction, draws direction arrows through a display conduit and may auto-create the
 * part. btnCreate_Click validates and dispatches to the curve or surface builder, then removes the
 * helper objects, closes, and either starts the mirrored symmetric definition or advances
 * CmdDefinePart's multi-brep queue. The writer methods all read the static partidtam, curve,
 * cutout and marker fields, so callers, including the static NoForm variants, must set those
 * fields before calling them.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using E = TalnoLor.Logic.Enums.csEnum;
using Font = System.Drawing.Font;
using Label = System.Windows.Forms.Label;
using Object = System.Object;
using Point = System.Drawing.Point;
using Settings = TalnoLor.Properties.Settings;
using TextBox = System.Windows.Forms.TextBox;

namespace TalnoLor
{
    public class FormDefinePart : Form
    {
        /// <summary>
        /// Serialized geometry stored as PartList.CurveData by writePartDataToDb; the curve path
        /// and createSurfacePartNoForm overwrite it with allObjectsInByte just before that write.
        /// </summary>
        public static byte[] strcurve;
        public byte[] strmarker;
        /// <summary>
        /// Serialized source geometry: the builders deserialize it as Curve[] or Brep[], and it is
        /// also stored as SurfaceData and PartData; changeSurfaceRef replaces it when the throw
        /// side changes.
        /// </summary>
        public static byte[] allObjectsInByte;
        /// <summary>
        /// Bounding-curve references; the first element feeds the custom name and the arrow brep,
        /// the items are deleted after creation, and getSolidPartBrep nulls the field when
        /// offsetting fails.
        /// </summary>
        public static ObjRef[] curveData;
        public static ObjRef[] markerRefs;
        /// <summary>
        /// Cutout curve references, serialized by writeCutoutsToDb and deleted from the document
        /// once the part exists.
        /// </summary>
        public static ObjRef[] cutoutData;
        /// <summary>
        /// Marker curve references written by writeMarkersToDb; addDirectionMarkers appends
        /// generated direction markers to it.
        /// </summary>
        public static ObjRef[] markerData;
        /// <summary>
        /// Face of the source object used for the throw test, the arrow display and the position
        /// value; changeSurfaceRef swaps it for the opposite face.
        /// </summary>
        public Surface surfaceRef;
        /// <summary>
        /// Part id of the part being created, built as block, "-", formatted number, "-", type code
        /// and position; every writer reads it, so it must be set before any of them runs.
        /// </summary>
        public static string partidtam;
        /// <summary>
        /// One of "Curve", "Surface" or "PolySurface"; selects the builder in btnCreate_Click and
        /// whether the unroll button is shown.
        /// </summary>
        public static string objectType;
        /// <summary>
        /// Guid of the last solid added; stays set across forms because it is static, and
        /// btnSkip_Click records whatever value it holds.
        /// </summary>
        internal static Guid createdPartGuid;
        private PictureBox pictureBox1;
        public Button btnSkip;
        private CheckBox cbAutoDefCrvOri;
        private CheckBox cbSymmetric;
        public Label ActiveProjectValue;
        private Button btnUnrollData;
        public GroupBox gbThrow;
        public RadioButton rbThrow1;
        public RadioButton rbThrow2;
        public GroupBox groupBox1;
        private CheckBox cbLockType;
        public Label lblBlock;
        public Label lblPosition;
        public Label label1;
        public Label label2;
        public TextBox tbPosition;
        public Label label3;
        public Label lblBlockName;
        public ComboBox cbType;
        public ComboBox cbThickness;
        public ComboBox cbMaterial;
        public Label lblActiveProject;
        public Button btnCreate;
        private PictureBox pbInfo;
        private CheckBox cbLockThrow;
        private CheckBox cbUnrollNeutralAxis;
        public TextBox tbCustomName;
        private Label label4;
        /// <summary>
        /// Starts with a null brep so Enabled can be read and cleared before any arrows have been
        /// drawn; correctThrowCheck and showDirArrows replace it.
        /// </summary>
        private csSurfaceDirConduit Conduit = new csSurfaceDirConduit(null);
        /// <summary>
        /// Type and throw kept between forms in a multi-brep run; btnCreate_Click sets them just
        /// before continueMultiDef and clears them right after, so only code reached inside that
        /// call can see them.
        /// </summary>
        public static string lockedType = "";
        public static string lockedThrow = "";
        /// <summary>
        /// Caches of the pick-list values: the first fillTheForm fills them from the database with
        /// the library filters applied, later forms reuse them without a query, so filter changes
        /// take effect only in a fresh session.
        /// </summary>
        public static List<string> formMaterials = new List<string>();
        public static List<string> formThicknesses = new List<string>();
        /// <summary>
        /// Mirrored object references kept for the symmetric definition; the constructor resets
        /// them for each new form.
        /// </summary>
        public static List<ObjRef> globalSymObjRefs = new List<ObjRef>();
        public static List<ObjRef> globalSymCurveRefs = new List<ObjRef>();
        public static List<ObjRef> globalSymCutoutRefs = new List<ObjRef>();
        private IContainer components = null;
        /// <summary>
        /// Unrolled bounding, cutout and marker curves picked in selectUnrollData and written by
        /// UpdateUnrollComponents; the constructor and selectUnrollData reset them so picks from an
        /// earlier part are not reused.
        /// </summary>
        public static List<Rhino.Geometry.Curve> UnrollBCurveRefList = new List<Rhino.Geometry.Curve>();
        public static List<Rhino.Geometry.Curve> UnrollCtCurveRefList = new List<Rhino.Geometry.Curve>();
        public static List<Rhino.Geometry.Curve> UnrollMrCurveRefList = new List<Rhino.Geometry.Curve>();

        /// <summary>
        /// Stores the incoming data in the shared fields; the arrays must describe the same object,
        /// since the builders mix curveData, cutoutData and allObjectsInByte.
        /// </summary>
        public FormDefinePart(byte[] curvedatarecieved, byte[] markerdatarecieved, byte[] _allObjectsInByte, ObjRef[] curveDataReceived, ObjRef[] cutoutDataReceived, Surface _surfaceRef, string _objType, ObjRef[] _markerData)
        {
            // Set before InitializeComponent so the form's resources load in the English culture.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("En");
            this.InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;            

            // Resets the shared lists so mirror and unroll data from a previously opened form are
            // not written for this part.
            globalSymObjRefs = new List<ObjRef>();
            globalSymCurveRefs = new List<ObjRef>();
            globalSymCutoutRefs = new List<ObjRef>();
            UnrollBCurveRefList = new List<Rhino.Geometry.Curve>();
            UnrollCtCurveRefList = new List<Rhino.Geometry.Curve>();
            UnrollMrCurveRefList = new List<Rhino.Geometry.Curve>();

            strcurve = curvedatarecieved;
            strmarker = markerdatarecieved;
            allObjectsInByte = _allObjectsInByte;
            curveData = curveDataReceived;
            cutoutData = cutoutDataReceived;
            markerData = _markerData;
            this.surfaceRef = _surfaceRef;
            objectType = _objType;

            // InitializeComponent sets CenterScreen; switching to Manual afterwards lets the saved
            // location from FormDefinePart_FormClosed take effect.
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.lastPositionFormDefinePart;

            // Requires curveDataReceived to hold at least one reference to an existing object when
            // the name option is on.
            if (Settings.Default.UseNameAtDefinePart)
                tbCustomName.Text = curveDataReceived[0].Object().Attributes.Name;
        }

        /// <summary>
        /// Builds a table named after T with one column per public instance property, named after
        /// the property, and one row per item. Example: a list of two items of a type with Name and
        /// ID properties yields columns Name and ID and two rows; an empty list yields the columns
        /// and no rows.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            var dataTable = new DataTable(typeof(T).Name);

            //Get all the properties
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in props)
            {
                //Setting column names as Property names
                dataTable.Columns.Add(prop.Name);
            }
            foreach (var item in items)
            {
                var values = new object[props.Length];
                for (var i = 0; i < props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        /// <summary>
        /// Runs the setup steps in a fixed order: block check, list filling, throw correction,
        /// arrows, locked values, then auto-define, which may create the part and close the form
        /// before the user touches it.
        /// </summary>
        private void DefinePart_Load(object sender, EventArgs e)
        {
            // When the project block check fails the form closes before any list is filled or any
            // conduit is enabled.
            if (!csBlockHandler.DoProjectBlockControl(controlBlock: true))
            {
                this.Close();
                return;
            }

            if (objectType.Equals("Surface"))
                btnUnrollData.Visible = true;
            
            // Must run before the locked type is applied, because the type and material lists are
            // only filled here.
            this.fillTheForm();

            // The conduit is not enabled yet, so throw changes made here return early in
            // rbThrow1_CheckedChanged; showDirArrows then draws the arrows for the corrected
            // throw.
            this.correctThrowCheck();
            this.showDirArrows();

            this.TopMost = true;
            BringToFront();

            if (lockedType != "")
                cbType.Text = lockedType;

            // Runs after the arrows are shown, so checking a radio button here fires
            // rbThrow1_CheckedChanged and redraws them for the locked throw.
            if (lockedThrow != "")
            {
                if (rbThrow1.Text == lockedThrow)
                    rbThrow1.Checked = true;
                else if (rbThrow2.Text == lockedThrow)
                    rbThrow2.Checked = true;
            }

            this.controlAutoDefineCases();
        }

        /// <summary>
        /// Decides whether to create the part without user input: the curve path when the
        /// auto-define option is on, else the stringer surface flag; if neither clicked, the mirror
        /// case is left to controlMirrorCmd. At most one create click happens per form.
        /// </summary>
        private void controlAutoDefineCases()
        {
            var clickPerformed = false;

            if (objectType.Equals("Curve") && Settings.Default.autoDefCrvOri)
            {
                // Frame generator runs only preset the material; the mirror command presets
                // material, type, block and thickness from the mirrored part.
                if (CmdAddFrame.fromFrameGen)
                {
                    this.cbMaterial.Text = CmdAddFrame.frameMaterial;
                }

                if (CmdMirror.doAutoDefine)
                {
                    for (int i = 0; i < this.cbMaterial.Items.Count; i++)
                        if (this.cbMaterial.Items[i] as string == CmdMirror.Material)
                            this.cbMaterial.SelectedIndex = i;

                    // Text is set first so the type stays filled even when no list row matches; a
                    // matching row then also becomes the selected item.
                    this.cbType.Text = CmdMirror.Type;
                    // Compares the first column of row i of the bound view with the mirrored type;
                    // the last matching row wins.
                    for (int i = 0; i < this.cbType.Items.Count; i++)
                        if ((this.cbType.Items[i] as System.Data.DataRowView).DataView[i].Row.ItemArray[0].ToString() == CmdMirror.Type)
                            this.cbType.SelectedIndex = i;

                    this.lblBlock.Text = CmdMirror.Block;
                    this.cbThickness.Text = CmdMirror.Thickness;
                }                               

                // btnCreate_Click closes the form, so anything after this call runs on a closed
                // form.
                this.btnCreate_Click(null, null);                

                clickPerformed = true;
            }

            if (!clickPerformed && FormPlaceStringer.autoDefineSrf)
            {
                this.btnCreate_Click(null, null);
                clickPerformed = true;
            }

            this.controlMirrorCmd(clickPerformed);
        }

        /// <summary>
        /// Fills the material and thickness lists from the static caches when they already hold
        /// entries, otherwise from the database with the optional library filters, then restores
        /// the last material, thickness and active block from the settings.
        /// </summary>
        private void fillTheForm()
        {            
            this.cbAutoDefCrvOri.Checked = Properties.Settings.Default.autoDefCrvOri;            
            this.ActiveProjectValue.Text = Properties.Settings.Default.activeproject;            

            // The cache check looks at materials only, so thicknesses are reused from the cache
            // whenever materials are cached.
            if (formMaterials.Count != 0)
            {
                foreach (var i in formMaterials)
                    this.cbMaterial.Items.Add(i);

                foreach (var i in formThicknesses)
                    this.cbThickness.Items.Add(i);
            }
            else
            {
                var plateThicknesses = repoPlateThickness.GetObjects();                

                if (Settings.Default.FilterThicknessLibrary)
                {
                    plateThicknesses = plateThicknesses
                        .Where(r => Settings.Default.FilterThicknessLibraryList.Contains(r.ValueStr))
                        .ToList();

                    // The warning does not stop loading; the thickness list simply stays empty and
                    // validation later asks for a thickness.
                    if (plateThicknesses.Count == 0)
                        csLogger.showMB("Please add a thickness to filtered list or uncheck thickness filter in the Library Manager!");
                }

                foreach (var i in plateThicknesses)
                {
                    this.cbThickness.Items.Add(i.ValueStr);
                    formThicknesses.Add(i.ValueStr);
                }

                var materials = repoMaterial.getAll();

                if (Settings.Default.FilterMaterialLibrary)
                {
                    materials = materials
                        .Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name))
                        .ToList();

                    if (materials.Count == 0)
                        csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
                }

                foreach (var i in materials)
                {
                    this.cbMaterial.Items.Add(i.Name);
                    formMaterials.Add(i.Name);
                }
            }

            if (Settings.Default.material != "")
                this.cbMaterial.Text = Properties.Settings.Default.material;

            // The saved thickness is applied only when nothing is set yet, so a value already
            // present is kept.
            if (Settings.Default.thickness != "" && this.cbThickness.Text == "")
                this.cbThickness.Text = Properties.Settings.Default.thickness;

            this.lblBlock.Text = Properties.Settings.Default.activeBlock;
        }

        /// <summary>
        /// Applies the mirrored part's material, block, thickness and type when the mirror command
        /// asked for auto-define and nothing was clicked yet, then presses Create. Unlike the curve
        /// path, thickness is chosen from the list items rather than typed in.
        /// </summary>
        private void controlMirrorCmd(bool clickPerformed)
        {
            if (!clickPerformed && CmdMirror.doAutoDefine)
            {
                for (int i = 0; i < this.cbMaterial.Items.Count; i++)
                {
                    if (this.cbMaterial.Items[i] as string == CmdMirror.Material)
                        this.cbMaterial.SelectedIndex = i;
                }

                this.lblBlock.Text = CmdMirror.Block;

                for (int i = 0; i < this.cbThickness.Items.Count; i++)
                {
                    if (this.cbThickness.Items[i] as string == CmdMirror.Thickness)
                        this.cbThickness.SelectedIndex = i;
                }

                this.cbType.Text = CmdMirror.Type;
                for (int i = 0; i < this.cbType.Items.Count; i++)
                {
                    if ((this.cbType.Items[i] as System.Data.DataRowView)
                        .DataView[i].Row.ItemArray[0].ToString() == CmdMirror.Type)
                        this.cbType.SelectedIndex = i;
                }                

                // Raises the Click event, which runs btnCreate_Click and closes the form.
                this.btnCreate.PerformClick();
            }
        }

        /// <summary>
        /// Checks that the chosen throw points into the current solid: a copy of the face is pushed
        /// along the conduit's oriented normal, and if the moved copy no longer meets the solid the
        /// other throw is checked. Example: a plate whose throw points out of the solid leaves the
        /// copy outside, so the throw flips. Only solid sources in a multi-brep run are tested.
        /// </summary>
        private void correctThrowCheck()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (surfaceRef != null)
            {
                bool isSolid = CmdDefinePart.allBreps[CmdDefinePart.brepIndex].Brep().IsSolid;
                if (!isSolid) return;

                var currentObj = CmdDefinePart.allBreps[CmdDefinePart.brepIndex];
                if (currentObj == null) return;

                // The transform is applied to this duplicate so surfaceRef keeps its place.
                Brep brep = surfaceRef.ToBrep().DuplicateBrep();

                Conduit = new csSurfaceDirConduit(surfaceRef.ToBrep());

                // Aligns the new conduit's Flip with the current throw, so the mover below points
                // along the throw side.
                doFlipWRTThrow(surfaceRef.ToBrep());

                Vector3d mover = Conduit.ExNormal;
                if (Conduit.Flip) mover.Reverse();

                // The copy moves by the normal exactly as the conduit returns it, without
                // rescaling.
                brep.Transform(Transform.Translation(mover));
                Curve[] outCurves;
                Point3d[] outPoints;
                // Tolerance 0.1; no curves and no points means the shifted face is apart from the
                // solid.
                Intersection.BrepBrep(currentObj.Brep(), brep, 0.1, out outCurves, out outPoints);

                if (outCurves.Count() == 0 && outPoints.Count() == 0)
                {
                    if (rbThrow1.Checked)
                    {
                        rbThrow2.Checked = true;
                        rbThrow1.Checked = false;
                    }
                    else
                    {
                        rbThrow2.Checked = false;
                        rbThrow1.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the arrow conduit with one built on the current part brep and orients it to the
        /// checked throw; nothing is drawn when no brep can be derived.
        /// </summary>
        private void showDirArrows()
        {
            var doc = RhinoDoc.ActiveDoc;
            Brep brep = getConduitBrep();
            
            if (brep != null)
            {
                bool isSolid = brep.IsSolid;
                // The old conduit is turned off and the views redrawn first so its arrows do not
                // stay on screen next to the new ones.
                if (this.Conduit.Enabled)
                    this.Conduit.Enabled = false;

                doc.Views.Redraw();
                this.Conduit = new csSurfaceDirConduit(brep);
                Conduit.Enabled = true;                

                // Each new conduit starts unflipped, so this single call sets its direction;
                // calling it twice on the same conduit would undo the flip.
                doFlipWRTThrow(brep);

                doc.Views.Redraw();
            }
        }

        /// <summary>
        /// Picks the brep for the arrows in this order: brep behind the first curve reference, the
        /// surface reference, a planar brep from the first curve, then a flat box face around all
        /// curves. Returns null when the first reference is neither brep nor curve.
        /// </summary>
        private Brep getConduitBrep()
        {
            if (curveData[0].Brep() != null)
                return curveData[0].Brep().DuplicateBrep();
            else if (surfaceRef != null)
                return surfaceRef.ToBrep();
            else if (curveData[0].Curve() != null)
            {
                // If CreatePlanarBreps returns null or an empty array the indexing throws, and the
                // catch falls back to the bounding box face.
                try
                {                    
                    return Brep.CreatePlanarBreps(curveData[0].Curve(), 0.1)[0];
                }
                catch
                {
                    return getBBoxOfCurveRefs(curveData);
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Joins the bounding boxes of all curves, inflates by 1 on each side and returns the
        /// largest face of the box. Example: curves in the XY plane spanning 100 by 50 give a box
        /// of 102 by 52 by 2, whose largest face is 102 by 52; the inflation is what gives a flat
        /// set of curves a box with real faces.
        /// </summary>
        private Brep getBBoxOfCurveRefs(ObjRef[] curveData)
        {
            BoundingBox bB = BoundingBox.Empty;
            foreach (var ocrv in curveData)
                bB.Union(ocrv.Curve().GetBoundingBox(true));

            bB.Inflate(1, 1, 1);
            BrepFace f = csMethods.getMaxFace(bB.ToBrep());

            return f.ToBrep();
        }

        /// <summary>
        /// Compares the conduit's normal with the throw vector and with its reverse; when the
        /// reverse is closer the Flip flag toggles. Example: normal (0,0,1) with throw Down
        /// (0,0,-1) gives 180 degrees against 0, so Flip toggles and the arrows point down.
        /// </summary>
        private void doFlipWRTThrow(Brep brep)
        {
            var brepNormal = Conduit.ExNormal;
            var throwVct = VectorBul.yonvektor(getYon());

            var brepNormAngle = Vector3d.VectorAngle(brepNormal, throwVct);
            var brepNormAngleInvert = Vector3d.VectorAngle(brepNormal, (throwVct * -1));

            if (brepNormAngle > brepNormAngleInvert)
                Conduit.Flip = !Conduit.Flip;
        }

        /// <summary>
        /// Fills the thickness list with fixed integer values instead of database entries; the
        /// items are ints, while validation reads the list text.
        /// </summary>
        private void definePartLoadNoDb(object sender, EventArgs e)
        {        	
            int[] sizes = new int[10] { 4, 6, 8, 10, 12, 14, 16, 18, 20, 30 };
            foreach (int thickness in sizes)
            {
                this.cbThickness.Items.Add(thickness);                
            }

            string[] arr1 = new string[] { "B1", "B2", "B3", "B4" };
        }

        /// <summary>
        /// FindByFullPath returns the given -1 when the layer is missing, so a non-negative index
        /// means it exists; otherwise a dark gray layer is added and its new index returned.
        /// </summary>
        public int Checklayer(string layer)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int layer_index = doc.Layers.FindByFullPath(layer, -1);
            if (layer_index >= 0)
            {
                RhinoApp.WriteLine("A layer with the name {0} already exists.", layer);
                return layer_index;
            }
            else
            {
                int new_layer_index = doc.Layers.Add(layer, System.Drawing.Color.DarkGray);
                return new_layer_index;
            }
        }

        /// <summary>
        /// Validates, builds the part for the object type, removes helper objects and the conduit,
        /// closes, then either starts the mirrored definition or records the created part and moves
        /// to the next brep. An exception from a builder leaves the form open with its helpers in
        /// place.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (!this.fieldsAreValid()) return;            
            csLogger.log("Creating part, please wait ..");

            // An unknown object type builds nothing but still runs the cleanup and closes the
            // form.
            switch (objectType)
            {
                case "Curve":
                    this.createCurvePart();
                    break;
                case "Surface":
                    this.createSurfacePart();
                    break;
                case "PolySurface":
                    this.createSurfacePart(isPolySurface: true);
                    break;
            }
            // Runs before Close so the helper curves are gone before the closing handler looks at
            // them.
            this.deleteObjRefsAndRemoveConduit();

            // Read before Close so the locked type does not depend on the control after the form
            // has closed.
            var typeTextBefore = cbType.Text;
            this.Close();

            if (cbSymmetric.Checked)
                this.createSymmetricPart();
            else
            {
                if (CmdDefinePart.allBreps != null)
                {
                    // Maps the raw brep's id to the created part; the first mapping for an id is
                    // kept and later ones are ignored.
                    if (!CmdDefinePart.RawPartAndCreateParts.ContainsKey(CmdDefinePart.allBreps[CmdDefinePart.brepIndex].ObjectId))
                        CmdDefinePart.RawPartAndCreateParts.Add(CmdDefinePart.allBreps[CmdDefinePart.brepIndex].ObjectId,
                            createdPartGuid);

                    if (cbLockType.Checked)
                    {
                        lockedType = typeTextBefore;
                    }

                    if (cbLockThrow.Checked)
                    {
                        if (rbThrow1.Checked)
                            lockedThrow = rbThrow1.Text;
                        else
                            lockedThrow = rbThrow2.Text;
                    }

                    // Only runs inside a multi-brep definition; the symmetric branch does not
                    // advance the queue.
                    FormDefinePart.continueMultiDef();
                }
            }

            lockedType = "";
            lockedThrow = "";

            csLogger.log("Part created.");
        }

        /// <summary>
        /// Checks in order: material chosen, thickness chosen, thickness parses and is not zero;
        /// the first failure shows a message and returns false.
        /// </summary>
        private bool fieldsAreValid()
        {
            if (cbMaterial.Text == "")
            {
                csLogger.showMB("Please select material!");
                return false;
            }
            else if (cbThickness.Text == "")
            {
                csLogger.showMB("Please select thickness!");
                return false;
            }
            else
            {
                try
                {
                    // Any exception from the parse is treated as an invalid thickness by the catch
                    // below.
                    var thickness = cbThickness.Text.ParseThickness();
                    if (thickness == 0)
                    {
                        csLogger.showMB("Thickness value can not be zero!");
                        return false;
                    }
                }
                catch
                {
                    csLogger.showMB("Please enter a valid thickness value!");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Advances to the next brep in the queue or ends the run. Example: with 3 breps and index
        /// 2, the index becomes 3, Length-1 is 2 which is less than 3, so the queue is cleared and
        /// the index reset to 0; with index 1 it becomes 2 and brep 2 is defined.
        /// </summary>
        public static void continueMultiDef()
        {
            if (CmdDefinePart.allBreps == null) return;

            CmdDefinePart.brepIndex += 1;
            if (CmdDefinePart.allBreps.Length - 1 < CmdDefinePart.brepIndex)
            {
                CmdDefinePart.allBreps = null;
                CmdDefinePart.brepIndex = 0;
            }
            else
                CmdDefinePart.defineBrep(CmdDefinePart.allBreps[CmdDefinePart.brepIndex]);
        }

        /// <summary>
        /// Deletes the bounding and cutout helper objects, the extracted face object and any extra
        /// reference CmdDefinePart marked, then hides the arrows and unlocks the document.
        /// </summary>
        private void deleteObjRefsAndRemoveConduit()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            if (curveData != null)
            {
                foreach (var crv in curveData)
                    doc.Objects.Delete(crv, true, true);
            }

            if (cutoutData != null)
            {
                foreach (var crv in cutoutData)
                    doc.Objects.Delete(crv, true, true);
            }

            if (CmdDefinePart.globalGuidToDelete != Guid.Empty)
                doc.Objects.Delete(new ObjRef(CmdDefinePart.globalGuidToDelete), true, true);

            if (CmdDefinePart.globalObjRefToDelete != null)
                doc.Objects.Delete(CmdDefinePart.globalObjRefToDelete, true, true);

            Conduit.Enabled = false;

            csMethods.unlockAll();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Builds a surface or polysurface part without the form, reading the project and part
        /// number from the settings and database. Thickness goes through ToMM before offsetting and
        /// is stored invariant-formatted, e.g. 8.5 as "8.5". Writers run in the same order as the
        /// form path, and allObjectsInByte must hold the source brep.
        /// </summary>
        internal static Guid createSurfacePartNoForm(string blockno, E.Throw yon, string type,
            string position, byte[] objBytes, double thickness, bool unrollNeutralAxis, string material, bool isPolySurface = false)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;                       
            int pozno = getPoznoNoForm();
            partidtam = blockno + "-" + csPartHandler.getNumberFormat(pozno) + "-" + FormDefinePart.getTypeCode(yon) + position;
            string project = Properties.Settings.Default.activeproject;

            Guid brepid = Guid.Empty;
            // The bytes may hold either a brep array or a single brep; the second cast handles the
            // single one.
            Brep[] breparr = 
                csMethods.DeserializeFromBytes(allObjectsInByte) as Brep[];

            if (breparr == null)
                breparr = new Brep[] { csMethods.DeserializeFromBytes(allObjectsInByte) as Brep };

            Brep brep = breparr[0];
            BrepFace maxface = csMethods.getMaxFace(brep);
            // The plane of the largest face is stored with the part as its cutout plane.
            maxface.TryGetPlane(out Plane cutoutPln);

            // getSolidPartBrep recomputes u and v from the face centroid, so the values found here
            // are replaced there.
            maxface.ClosestPoint(maxface.GetBoundingBox(true).Center, out var u, out var v);

            string partype = isPolySurface ? "PolySurface" : "Surface";
            createdPartGuid = getSolidPartBrep(partype, brep, yon, maxface, doc, u, v, material, project,
                thickness.ToMM(), blockno, type, position, unrollNeutralAxis, null, null);
            writeCutoutsToDb();
            writeMarkersToDb(partype);
            writeSurfaceToDb();
            doc.Views.Redraw();

            // PartList.CurveData receives the full serialized source geometry for surface parts.
            strcurve = allObjectsInByte;
            writePartDataToDb(pozno, yon, cutoutPln, partype, material,
                thickness.ToString(System.Globalization.CultureInfo.InvariantCulture), type, blockno, position);

            return createdPartGuid;
        }

        /// <summary>
        /// Builds a surface or polysurface part from the form's fields. If the position box is
        /// blank, getPozno shows a message and returns -99999, and the id is built with that
        /// number.
        /// </summary>
        private void createSurfacePart(bool isPolySurface = false)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            E.Throw yon = getYon();
            int pozno = getPozno();
            partidtam = this.lblBlock.Text + "-" + csPartHandler.getNumberFormat(pozno) + "-" + FormDefinePart.getTypeCode(yon) + tbPosition.Text;

            object obj = csMethods.DeserializeFromBytes(allObjectsInByte);           

            Brep[] breparr = obj as Brep[];
            Brep brep = breparr[0];
            BrepFace maxface = csMethods.getMaxFace(brep);
            maxface.TryGetPlane(out Plane cutoutPln);

            maxface.ClosestPoint(maxface.GetBoundingBox(true).Center, out var u, out var v);

            string partyp = isPolySurface ? "PolySurface" : "Surface";
            // For a surface only the trimmed largest face is thickened; for a polysurface the
            // whole brep is offset.
            Brep tempBrep = maxface.DuplicateFace(true);
            if (partyp == "PolySurface") tempBrep = brep;

            // A custom name is stored with the type "Common"; a blank box stores null for both.
            string customName, customNameType;
            if (!string.IsNullOrWhiteSpace(tbCustomName.Text))
            {
                customName = tbCustomName.Text;
                customNameType = "Common";
            }
            else
            {
                customName = null;
                customNameType = null;
            }

            createdPartGuid = getSolidPartBrep(partyp, tempBrep, yon, maxface, doc, u, v, this.cbMaterial.Text, ActiveProjectValue.Text, GetThickness(), this.lblBlock.Text,
                this.cbType.Text, this.tbPosition.Text, this.cbUnrollNeutralAxis.Checked, customName, customNameType);
            writeCutoutsToDb();            
            writeMarkersToDb(partyp);
            writeSurfaceToDb();
            doc.Views.Redraw();
            
            writePartDataToDb(pozno, yon, cutoutPln, partyp, this.cbMaterial.Text, GetThicknessStr(), this.cbType.Text, this.lblBlock.Text, this.tbPosition.Text, tempBrep,
                customName, customNameType);
            // Saved only after all writes succeed, so a failed creation keeps the previous
            // remembered values.
            saveProperties();
        }

        /// <summary>
        /// Offsets the surface by the thickness toward the throw and adds the solid. The side
        /// follows the angle between throw vector and face normal at the face centroid: under 90
        /// degrees offsets by +thickness, else by -thickness. Example: normal (0,0,1) with throw Up
        /// gives 0 degrees and +thickness; throw Down gives 180 and -thickness. Failures show a
        /// message, clear the delete guid and curveData, and throw.
        /// </summary>
        internal static Guid getSolidPartBrep(string partType, Brep brep, E.Throw yon, BrepFace maxface, RhinoDoc doc, double u, double v, string material,
            string projectName, double thickness, string block, string type, string position, bool unrollNeutralAxis, string customName, string customNameType)
        {
            Guid brepid = Guid.Empty;
            // Replaces the incoming u and v with the face parameters nearest the area centroid, so
            // the normal is taken at the middle of the face.
            maxface.ClosestPoint(AreaMassProperties.Compute(maxface).Centroid, out u, out v);
            if (partType.Equals("PolySurface"))
            {
                if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), maxface.NormalAt(u, v)) * 180 / Math.PI < 90)
                {
                    // Polysurfaces get up to three tries: offset at tolerance 0.1, again at 0.001
                    // when the result is not solid, then the partgen offset; only a non-solid
                    // result from the last try aborts.
                    Brep[] breparr = Brep.CreateOffsetBrep(brep, thickness, true, true, 0.1, out Brep[] stringerBreps, out Brep[] cutterBreps);//Tolernace, en önemli nokta
                    if (breparr.Length != 0)
                    {
                        if (!breparr[0].IsSolid)
                        {
                            breparr = Brep.CreateOffsetBrep(brep, thickness, true, true, 0.001, out Brep[] stringerBreps2, out Brep[] cutterBreps2);
                            if (breparr.Length != 0)
                            {
                                if (!breparr[0].IsSolid)
                                {
                                    breparr = partgen.getOffsetBreps(brep,
                                            partgen.GetThicknessMM(thickness.ToStr()), doc);
                                    if (breparr.Length != 0)
                                    {
                                        if (!breparr[0].IsSolid)
                                        {
                                            csLogger.showMB("Offset operation failed to create a solid!");
                                            // Clearing these means the close handler, which
                                            // deletes the extracted face and the curve references
                                            // when canDeleteRef is set, leaves them in the
                                            // document after the failure.
                                            CmdDefinePart.globalGuidToDelete = Guid.Empty;
                                            curveData = null;
                                            throw new Exception();
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // An empty offset result stops at once without trying the later
                                // methods.
                                csLogger.showMB("Please extract surface of this part manually before define process!");
                                CmdDefinePart.globalGuidToDelete = Guid.Empty;
                                curveData = null;
                                throw new Exception();
                            }

                        }
                        brepid = doc.Objects.AddBrep(breparr[0]);
                    }
                    else
                    {
                        csLogger.showMB("Please extract surface of this part manually before define process!");
                        CmdDefinePart.globalGuidToDelete = Guid.Empty;
                        curveData = null;
                        throw new Exception();
                    }
                }
                else
                {
                    // Same three-try sequence as above with the negative thickness, for a throw on
                    // the other side of the face.
                    Brep[] breparr = Brep.CreateOffsetBrep(brep, -thickness, true, true, 0.1, out Brep[] stringerBreps, out Brep[] cutterBreps);//Tolernace, en önemli nokta
                    if (breparr.Length != 0)
                    {
                        if (!breparr[0].IsSolid)
                        {
                            breparr = Brep.CreateOffsetBrep(brep, -thickness, true, true, 0.001, out Brep[] stringerBreps2, out Brep[] cutterBreps2);
                            if (breparr.Length != 0)
                            {
                                if (!breparr[0].IsSolid)
                                {
                                    breparr = partgen.getOffsetBreps(brep,
                                            partgen.GetThicknessMM((-thickness).ToStr()), doc);
                                    if (breparr.Length != 0)
                                    {
                                        if (!breparr[0].IsSolid)
                                        {
                                            csLogger.showMB("Offset operation failed to create a solid!");
                                            CmdDefinePart.globalGuidToDelete = Guid.Empty;
                                            curveData = null;
                                            throw new Exception();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                csLogger.showMB("Please extract surface of this part manually before define process!");
                                CmdDefinePart.globalGuidToDelete = Guid.Empty;
                                curveData = null;
                                throw new Exception();
                            }

                        }
                        brepid = doc.Objects.AddBrep(breparr[0]);
                    }
                    else
                    {
                        csLogger.showMB("Please extract surface of this part manually before define process!");
                        CmdDefinePart.globalGuidToDelete = Guid.Empty;
                        curveData = null;
                        throw new Exception();
                    }
                }

                // The Thickness attribute receives the invariant-formatted value passed through
                // MMToInch.
                brepControlAndSetAttrs(brepid, partType, yon, material, projectName,
                    thickness.ToString(System.Globalization.CultureInfo.InvariantCulture).MMToInch(), block, type, position, unrollNeutralAxis,
                    customName, customNameType);
                // Set only for polysurfaces, allowing the close handler to delete the extracted
                // face and helper curves.
                CmdDefinePart.canDeleteRef = true;
            }
            else
            {
                // A surface is offset once with CreateFromOffsetFace, solid and both sides not
                // set; a null result gives an empty guid, which brepControlAndSetAttrs rejects.
                if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), maxface.NormalAt(u, v)) * 180 / Math.PI < 90)
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(maxface, thickness, 0.1, false, true));//Tolernace, en önemli nokta
                else
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(maxface, -thickness, 0.1, false, true));//Tolernace, en önemli nokta

                brepControlAndSetAttrs(brepid, partType, yon, material, projectName,
                    thickness.ToString(System.Globalization.CultureInfo.InvariantCulture).MMToInch(), block, type, position, unrollNeutralAxis,
                    customName, customNameType);
            }

            return brepid;
        }

        /// <summary>
        /// Adds the generated direction marker curves to the document, tags both the curve and the
        /// object with NSisDirMarker so writeMarkersToDb can recognize and remove them, names each
        /// object with its label and appends its reference to markerData.
        /// </summary>
        private static void addDirectionMarkers(BrepFace maxface, double tol, RhinoDoc doc)
        {
            var dirMarkerList = getDirMarkers(maxface, tol, doc);
            if (dirMarkerList == null) return;
            if (markerData == null) markerData = new ObjRef[0];
            foreach (var dmarker in dirMarkerList)
            {
                dmarker.Key.SetUserString("NSisDirMarker", "true");
                var id = doc.Objects.AddCurve(dmarker.Key, new ObjectAttributes() { Name = dmarker.Value });
                
                var obj = new ObjRef(id).Object();
                obj.Attributes.SetUserString("NSisDirMarker", "true");
                obj.CommitChanges();

                // Union returns a new array, so markerData is replaced by a longer array on each
                // pass.
                markerData = markerData.Union(new ObjRef[] { new ObjRef(id) }).ToArray();
            }
        }

        /// <summary>
        /// Returns two labelled direction curves lying on the largest face, or null when the face
        /// area is below the settings threshold. A frame is found inside the face, two axis lines
        /// are chosen from it, each is snapped to its nearest world axis and labelled, then
        /// projected onto the face.
        /// </summary>
        internal static Dictionary<Curve, string> getDirMarkers(BrepFace maxface, double tol, RhinoDoc doc)
        {
            Brep maxFaceTrimmedBrep = maxface.DuplicateFace(true);

            double maxFaceArea = AreaMassProperties.Compute(maxFaceTrimmedBrep, true, false, false, false).Area;
            if (maxFaceArea < Settings.Default.dirMarkerAreaThreshold) return null;

            // Takes the longest joined edge loop, normally the outer boundary, as the start curve
            // for placing the marker.
            var bCrv = Curve.JoinCurves(maxFaceTrimmedBrep.Edges, 0.1)
                            .OrderByDescending(r => r.GetLength())
                            .FirstOrDefault();
            
            var frame = getDirPlane(bCrv, maxFaceTrimmedBrep);

            var lines = getDirLines(maxFaceTrimmedBrep, frame);
            var horLine = lines.Item1;
            var verLine = lines.Item2;

            // Each label comes from the line passed in, and that line is rebuilt along a world
            // axis; the curve projected from a line later keeps the label made from it.
            var verLabel = getLabelAndLine(ref horLine, frame, maxFaceTrimmedBrep);
            var horLabel = getLabelAndLine(ref verLine, frame, maxFaceTrimmedBrep);

            Curve horCrv;
            Curve verCrv;
            // First throws when projection returns no curves; the catch then uses the unprojected
            // straight lines.
            try
            {                
                horCrv = Curve.JoinCurves(Curve.ProjectToBrep(verLine.ToNurbsCurve(), maxFaceTrimmedBrep, -frame.Normal, tol), 0.1)
                    .OrderByDescending(r => r.GetLength())
                    .First();

                verCrv = Curve.JoinCurves(Curve.ProjectToBrep(horLine.ToNurbsCurve(), maxFaceTrimmedBrep, -frame.Normal, tol), 0.1)
                    .OrderByDescending(r => r.GetLength())
                    .First();
            }
            catch
            {
                horCrv = verLine.ToNurbsCurve();
                verCrv = horLine.ToNurbsCurve();
            }

            horCrv.SetUserString("NSDirectionText", horLabel);
            verCrv.SetUserString("NSDirectionText", verLabel);

            var result = new Dictionary<Curve, string>()
            {
                {horCrv, horLabel },
                {verCrv, verLabel }
            };

            return result;
        }

        /// <summary>
        /// Finds a frame inside the face for the markers: starting at 43 percent of the boundary
        /// length, the point steps toward the area centroid by the marker length plus 10, up to 100
        /// times, until it lies within 0.1 of the face. Example: length 40 gives steps of 50; a
        /// point 120 from the centroid moves to 70, then 20, then 30 past it and back. Failing all
        /// steps throws.
        /// </summary>
        private static Plane getDirPlane(Curve bCrv, Brep maxFaceTrimmedBrep)
        {
            Point3d dirMarkerPt = bCrv.PointAtNormalizedLength(0.43);
            Point3d closestPt = Point3d.Unset;
            double stepSize = GetDirMarkerLength(maxFaceTrimmedBrep) + 10;

            int counter = 0;

            try
            {
                var amp = AreaMassProperties.Compute(bCrv,0.1);
                // A null result from the area computation, or an exception in the loop, switches
                // to the box-based search.
                if (amp == null)
                    return getDirPlaneForSurface(maxFaceTrimmedBrep, dirMarkerPt, stepSize, closestPt, counter);

                var centroid = amp.Centroid;
                counter = 0;
                while (counter < 100)
                {
                    dirMarkerPt.Transform(Transform.Translation(stepSize * (centroid - dirMarkerPt) / (centroid - dirMarkerPt).Length));
                    closestPt = maxFaceTrimmedBrep.ClosestPoint(dirMarkerPt);

                    maxFaceTrimmedBrep.Faces[0].ClosestPoint(closestPt, out double u, out double v);
                    if (maxFaceTrimmedBrep.Faces[0].PointAt(u, v).DistanceTo(dirMarkerPt) < 0.1)
                    {
                        maxFaceTrimmedBrep.Faces[0].FrameAt(u, v, out Plane frame1);
                        return frame1;
                    }

                    counter++;
                }
            }
            catch (Exception)
            {
                return getDirPlaneForSurface(maxFaceTrimmedBrep, dirMarkerPt, stepSize, closestPt, counter);
            }
            
            throw new Exception();
        }

        /// <summary>
        /// Fallback search with a looser check of 5 units: tries from the given start point, then
        /// from the points nearest the box maximum and minimum corners, and finally uses the frame
        /// at the point nearest the box center, so it always returns a plane.
        /// </summary>
        private static Plane getDirPlaneForSurface(Brep maxFaceTrimmedBrep, Point3d dirMarkerPt, double stepSize, Point3d closestPt, int counter)
        {            
            var bbox = maxFaceTrimmedBrep.GetBoundingBox(true);
            var centroid = bbox.Center;

            centroid = maxFaceTrimmedBrep.ClosestPoint(centroid);

            // The counter is shared by ref: a failed attempt resets it to 0, so later attempts get
            // a full 100 steps, while the first attempt only gets what remained from getDirPlane.
            if (FindDirMarkerLocation(ref counter, stepSize, centroid, dirMarkerPt, 
                maxFaceTrimmedBrep, out var frame1)) return frame1;

            dirMarkerPt = maxFaceTrimmedBrep.ClosestPoint(bbox.Max);
            if (FindDirMarkerLocation(ref counter, stepSize, centroid, dirMarkerPt,
                maxFaceTrimmedBrep, out var frame2)) return frame2;

            dirMarkerPt = maxFaceTrimmedBrep.ClosestPoint(bbox.Min);
            if (FindDirMarkerLocation(ref counter, stepSize, centroid, dirMarkerPt,
                maxFaceTrimmedBrep, out var frame3)) return frame3;

            maxFaceTrimmedBrep.Faces[0].ClosestPoint(centroid, out var u3, out var v3);
            maxFaceTrimmedBrep.Faces[0].FrameAt(u3, v3, out Plane frame4);
            return frame4;
        }

        /// <summary>
        /// Steps a copy of the start point toward the centroid until a face point lies within 5
        /// units of it; on success outputs the face frame there, otherwise resets the counter and
        /// outputs an unset plane. Point3d is a struct, so the caller's point is unchanged.
        /// </summary>
        private static bool FindDirMarkerLocation(ref int counter, double stepSize, Point3d centroid,
            Point3d dirMarkerPt, Brep maxFaceTrimmedBrep, out Plane frame1)
        {
            while (counter < 100)
            {
                dirMarkerPt.Transform(Transform.Translation(stepSize * (centroid - dirMarkerPt) / (centroid - dirMarkerPt).Length));
                var closestPt = maxFaceTrimmedBrep.ClosestPoint(dirMarkerPt);

                maxFaceTrimmedBrep.Faces[0].ClosestPoint(closestPt, out double u, out double v);
                if (maxFaceTrimmedBrep.Faces[0].PointAt(u, v).DistanceTo(dirMarkerPt) < 5)
                {
                    maxFaceTrimmedBrep.Faces[0].FrameAt(u, v, out frame1);
                    return true;
                }

                counter++;
            }

            counter = 0;
            frame1 = Plane.Unset;
            return false;
        }

        /// <summary>
        /// Snaps the line to the nearest of the six world axis directions, rebuilds it from the
        /// frame origin with the marker length and returns that direction's label. Example:
        /// direction (0.2, -0.9, 0.1) is closest to -Y, giving "Stb" and a line along -Y. On ties
        /// the later check wins; a direction halfway between +X and +Y ends as "Ps".
        /// </summary>
        private static string getLabelAndLine(ref Line line, Plane frame, Brep maxFaceTrimmedBrep)
        {            
            double a1 = Vector3d.VectorAngle(line.Direction, Vector3d.ZAxis);
            double a2 = Vector3d.VectorAngle(line.Direction, -Vector3d.ZAxis);
            double a3 = Vector3d.VectorAngle(line.Direction, Vector3d.XAxis);
            double a4 = Vector3d.VectorAngle(line.Direction, -Vector3d.XAxis);
            double a5 = Vector3d.VectorAngle(line.Direction, -Vector3d.YAxis);
            double a6 = Vector3d.VectorAngle(line.Direction, Vector3d.YAxis);

            var minAngle = (new[] { a1, a2, a3, a4, a5, a6 }).Min();

            string horLabel = "";

            var len = GetDirMarkerLength(maxFaceTrimmedBrep);

            if (minAngle == a1)
            {
                horLabel = "Up";
                line = new Line(frame.Origin, Vector3d.ZAxis, len);
            }
            if (minAngle == a2)
            {
                horLabel = "Down";
                line = new Line(frame.Origin, -Vector3d.ZAxis, len);
            }
            if (minAngle == a3)
            {
                horLabel = "Fwd";
                line = new Line(frame.Origin, Vector3d.XAxis, len);
            }
            if (minAngle == a4)
            {
                horLabel = "Aft";
                line = new Line(frame.Origin, -Vector3d.XAxis, len);
            }
            if (minAngle == a5)
            {
                horLabel = "Stb";
                line = new Line(frame.Origin, -Vector3d.YAxis, len);
            }
            if (minAngle == a6)
            {
                horLabel = "Ps";
                line = new Line(frame.Origin, Vector3d.YAxis, len);
            }

            return horLabel;
        }

        /// <summary>
        /// Picks which way along the frame's Y axis and X axis each marker line points. For each
        /// edge loop a line is cast both ways: when both hit, the side whose hit is farther from
        /// the origin is kept; when only the positive side hits, the negative side is used;
        /// otherwise the positive. Each loop overwrites the choice, so the last loop decides. Item1
        /// runs along the frame's Y axis, Item2 along its X axis.
        /// </summary>
        private static Tuple<Line, Line> getDirLines(Brep maxFaceTrimmedBrep, Plane frame)
        {
            var len = GetDirMarkerLength(maxFaceTrimmedBrep);

            var bNakedCrvs = Curve.JoinCurves(maxFaceTrimmedBrep.Edges, 0.1);

            Line xDirLine = new Line(frame.Origin, frame.YAxis, len);
            Line xDirLineInvert = new Line(frame.Origin, -frame.YAxis, len);
            Line verticalLine = new Line(frame.Origin, frame.YAxis, len);

            foreach (var crv in bNakedCrvs)
            {
                var x1 = Intersection.CurveCurve(crv, xDirLine.ToNurbsCurve(), 0.1, 0.1);
                var x2 = Intersection.CurveCurve(crv, xDirLineInvert.ToNurbsCurve(), 0.1, 0.1);
                if (x1.Count != 0 && x2.Count != 0)
                {
                    // Example: with length 100, a hit at 80 on +Y and at 30 on -Y keeps +Y, the
                    // side with more room.
                    if (x1[0].PointA.DistanceTo(frame.Origin) > 
                        x2[0].PointA.DistanceTo(frame.Origin))
                        verticalLine = new Line(frame.Origin, frame.YAxis, len);
                    else
                        verticalLine = new Line(frame.Origin, -frame.YAxis, len);
                }                    
                else if (x1.Count != 0)
                    verticalLine = new Line(frame.Origin, -frame.YAxis, len);
                else
                    verticalLine = new Line(frame.Origin, frame.YAxis, len);
            }

            Line yDirLine = new Line(frame.Origin, frame.XAxis, len);
            Line yDirLineInvert = new Line(frame.Origin, -frame.XAxis, len);
            Line horLine = new Line(frame.Origin, frame.XAxis, len);

            foreach (var crv in bNakedCrvs)
            {
                var y1 = Intersection.CurveCurve(crv, yDirLine.ToNurbsCurve(), 0.1, 0.1);
                var y2 = Intersection.CurveCurve(crv, yDirLineInvert.ToNurbsCurve(), 0.1, 0.1);
                if (y1.Count != 0 && y2.Count != 0)
                {
                    if (y1[0].PointA.DistanceTo(frame.Origin) >
                        y2[0].PointA.DistanceTo(frame.Origin))
                        horLine = new Line(frame.Origin, frame.XAxis, len);
                    else
                        horLine = new Line(frame.Origin, -frame.XAxis, len);
                }
                else if (y1.Count != 0)
                    horLine = new Line(frame.Origin, -frame.XAxis, len);
                else
                    horLine = new Line(frame.Origin, frame.XAxis, len);
            }

            return new Tuple<Line, Line>(verticalLine, horLine);
        }

        /// <summary>
        /// Returns the configured length, or with the auto option a third of the middle bounding
        /// box side, capped at 200. The middle side is used because a flat face has one side near
        /// zero. Example: box 900 by 300 by 0 sorts to 0, 300, 900 and gives 100; 900 by 750 gives
        /// 250, capped to 200.
        /// </summary>
        private static double GetDirMarkerLength(Brep maxFaceTrimmedBrep)
        {
            var sett = Settings.Default;

            var manualLen = sett.dirMarkerLength;
            if (sett.dirMarkerLengthAuto)
            {
                var bbox = maxFaceTrimmedBrep.GetBoundingBox(true);
                var sideLenghts = new[] { bbox.Max.X - bbox.Min.X, bbox.Max.Y - bbox.Min.Y, bbox.Max.Z - bbox.Min.Z }.OrderBy(r=>r).ToList();
                var lenm = sideLenghts[1];

                return lenm / 3 > 200 ? 200 : lenm / 3;
            }
            else
                return manualLen;
        }

        /// <summary>
        /// First writes any picked unroll data, then adds one SurfaceTable row per bounding-curve
        /// reference, each holding the same serialized source geometry, and deletes that
        /// reference's object.
        /// </summary>
        internal static void writeSurfaceToDb()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;            

            // Runs after writeMarkersToDb in the builders, which matters because the unroll step
            // updates Marker rows that must already exist.
            UpdateUnrollComponents(partidtam);

            if (curveData != null)
            {
                foreach (var item in curveData)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (steelerEntities db = new steelerEntities())
                        {
                            db.SurfaceTable.Add(new SurfaceTable
                            {
                                PartID = partidtam,
                                SurfaceData = allObjectsInByte,
                                UnrollData = null,
                                ProjectID = Properties.Settings.Default.activeProjectId,
                            });

                            db.SaveChanges();
                        }
                        
                    }
                    doc.Objects.Delete(item.Object());
                }
            }
        }

        /// <summary>
        /// Stores the unrolled curves picked in selectUnrollData for the part: nothing happens when
        /// no unrolled bounding curve was picked. Existing curve and cutout rows are removed, one
        /// CurveTable row gets all bounding curves as a serialized array, each cutout gets its own
        /// row, and each marker curve updates the Marker row named by its TableID user string.
        /// </summary>
        internal static void UpdateUnrollComponents(string partidtam)
        {
            if (UnrollBCurveRefList.Count == 0) return;
            FormDefinePart.cleanComponentTables(partidtam);

            using (steelerEntities db = new steelerEntities())
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, UnrollBCurveRefList.ToArray());
                var bArr = ms.ToArray();

                // CurveData stays null; only the unrolled bytes are stored for this row.
                db.CurveTable.Add(new CurveTable()
                {
                    PartID = partidtam,
                    CurveData = null,
                    UnrolledData = bArr,
                    ProjectID = Properties.Settings.Default.activeProjectId,
                });

                foreach (var ct in UnrollCtCurveRefList)
                {
                    bf = new BinaryFormatter();
                    ms = new MemoryStream();
                    bf.Serialize(ms, ct);
                    bArr = ms.ToArray();

                    db.CutoutTable.Add(new CutoutTable()
                    {
                        PartID = partidtam,
                        CutoutData = null,
                        UnrolledData = bArr,
                        ProjectID = Properties.Settings.Default.activeProjectId,
                    });
                }

                foreach (var ct in UnrollMrCurveRefList)
                {
                    bf = new BinaryFormatter();
                    ms = new MemoryStream();
                    bf.Serialize(ms, ct);
                    bArr = ms.ToArray();
                    // Each unrolled marker curve must carry a numeric TableID user string;
                    // int.Parse throws otherwise.
                    var tableId = int.Parse(ct.GetUserString("TableID"));

                    var mk = db.Marker
                        .Where(r => r.ID.Equals(tableId))
                        .SingleOrDefault();

                    mk.UnrolledData = bArr;
                }

                // All added rows and marker updates are saved in one call at the end.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Removes the CurveTable and CutoutTable rows with this part id in the active project;
        /// Marker rows are left alone.
        /// </summary>
        internal static void cleanComponentTables(object partId)
        {
            //Clean out all records belonging to this part
            using (steelerEntities db = new steelerEntities())
            {
                var curve = db.CurveTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Properties.Settings.Default.activeProjectId).ToList();                
                var cutout = db.CutoutTable.Where(r => r.PartID.Equals(partId) & r.ProjectID == Properties.Settings.Default.activeProjectId).ToList();             

                foreach (var rec in curve) db.CurveTable.Remove(rec);
                foreach (var rec in cutout) db.CutoutTable.Remove(rec);                

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Builds a part from closed planar curves: each planar brep made from them is offset
        /// toward the throw by the form thickness and tagged, then cutouts, markers, curves and the
        /// part record are written. Position numbering and custom names follow the same rules as
        /// the surface path.
        /// </summary>
        private void createCurvePart()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int pozno = getPozno();
            E.Throw yon = getYon();

            string customName, customNameType;
            if (!string.IsNullOrWhiteSpace(tbCustomName.Text))
            {
                customName = tbCustomName.Text;
                customNameType = "Common";
            }
            else
            {
                customName = null;
                customNameType = null;
            }

            partidtam = this.lblBlock.Text + "-" + csPartHandler.getNumberFormat(pozno) + "-" + FormDefinePart.getTypeCode(yon) + this.tbPosition.Text;
            // A non-empty standard bracket name replaces the built id for the whole creation.
            if (CmdAddBracketOld.standardBracketPartName != "")
                partidtam = CmdAddBracketOld.standardBracketPartName;

            doc = RhinoDoc.ActiveDoc;
            Curve[] objArray = csMethods.DeserializeFromBytes(allObjectsInByte) as Curve[];
            // Throws with a message for open or non-planar curves before any solid is added.
            this.checkOriginCurves(objArray);
            Brep[] breps = Brep.CreatePlanarBreps(objArray, 0.1);
            // The plane of the first curve is stored as the part's cutout plane.
            objArray[0].TryGetPlane(out Plane cutoutPln);
            Guid brepid = Guid.Empty;
            foreach (Brep brep in breps)
            {
                // Same side rule as getSolidPartBrep, but the normal is read at parameters (0,0)
                // of each planar face.
                if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), brep.Faces[0].NormalAt(0, 0)) * 180 / Math.PI < 90)
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(brep.Faces[0], this.GetThickness(), 0.1, false, true));//Tolernace, en önemli nokta
                else
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(brep.Faces[0], -this.GetThickness(), 0.1, false, true));//Tolernace, en önemli nokta
                FormDefinePart.brepControlAndSetAttrs(brepid, "Curve", yon, this.cbMaterial.Text, ActiveProjectValue.Text, 
                    this.GetThicknessStr(), this.lblBlock.Text, this.cbType.Text, this.tbPosition.Text, cbUnrollNeutralAxis.Checked,
                    customName, customNameType);
            }

            doc.Views.Redraw();

            // With several planar breps, only the last added solid's guid is kept, while the
            // weight uses breps[0].
            createdPartGuid = brepid;
            writeCutoutsToDb();            
            writeMarkersToDb("Curve");
            writeCurvesToDb();
            
            strcurve = allObjectsInByte;
            writePartDataToDb(pozno, yon, cutoutPln, "Curve", this.cbMaterial.Text, GetThicknessStr(), this.cbType.Text, this.lblBlock.Text, this.tbPosition.Text, breps[0],
                customName, customNameType);
            saveProperties();
        }

        private string GetThicknessStr()
        {
            return this.cbThickness.Text;
        }

        /// <summary>
        /// Parses with the invariant culture, so "." is the decimal separator; for the Imperial
        /// setting the value is converted with ToMM, otherwise used as typed.
        /// </summary>
        private double GetThickness()
        {
            double tempthickness = double.Parse(this.cbThickness.Text, System.Globalization.CultureInfo.InvariantCulture);
            if (Settings.Default.measurementSystem == "Imperial")
                return tempthickness.ToMM();
            else
                return tempthickness;
        }

        /// <summary>
        /// Shows a message and throws for open curves first, then for curves judged non-planar by
        /// originCrvsArePlanar.
        /// </summary>
        private void checkOriginCurves(Curve[] objArray)
        {
            if (objArray.Any(r => !r.IsClosed))
            {
                csLogger.showMB("CURVES ARE NOT JOINED!");
                throw new Exception();
            }
            else if (!this.originCrvsArePlanar(objArray))
            {
                csLogger.showMB("ORIGIN CURVE(S) ARE NOT PLANAR!");
                throw new Exception();
            }
        }

        /// <summary>
        /// Treats a failing area computation as non-planar: a null result makes the Area read
        /// throw. Because FirstOrDefault stops the lazy Select, only the first curve is computed.
        /// </summary>
        private bool originCrvsArePlanar(Curve[] crvArray)
        {
            try
            {
                var a = crvArray.Select(r => AreaMassProperties.Compute(r, 0.1).Area).FirstOrDefault();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a curve part without the form. The given references and bytes are copied into
        /// cutoutData, curveData, strcurve and allObjectsInByte just before the writers that read
        /// those fields. Thickness goes through ToMM for the offset, while the Thickness attribute
        /// receives the unconverted invariant string.
        /// </summary>
        internal static Guid createCurvePartNoForm(string _block, E.Throw yon, string _type,
            string _position, Curve[] objArray, ObjRef[] ctCrvRefs, ObjRef[] bCrvRefs
                , byte[] bCrvBytes, byte[] allCrvBytes, double thickness, string material, bool unrollNeutralAxis)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            string project = Properties.Settings.Default.activeproject;
            int pozno = FormDefinePart.getPoznoNoForm();
            partidtam = _block + "-" + csPartHandler.getNumberFormat(pozno) + "-" + FormDefinePart.getTypeCode(yon) + _position;
            Brep[] breps = Brep.CreatePlanarBreps(objArray, 0.1);
            objArray[0].TryGetPlane(out Plane cutoutPln);
            Guid brepid = Guid.Empty;
            foreach (Brep brep in breps)
            {
                if (Vector3d.VectorAngle(VectorBul.yonvektor(yon), brep.Faces[0].NormalAt(0, 0)) * 180 / Math.PI < 90)
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(brep.Faces[0], thickness.ToMM(), 0.1, false, true));//Tolernace, en önemli nokta
                else
                    brepid = doc.Objects.AddBrep(Brep.CreateFromOffsetFace(brep.Faces[0], -thickness.ToMM(), 0.1, false, true));//Tolernace, en önemli nokta
                brepControlAndSetAttrs(brepid, "Curve", yon, material, project, 
                    thickness.ToString(System.Globalization.CultureInfo.InvariantCulture), _block, _type, _position, unrollNeutralAxis, null, null);
            }

            doc.Views.Redraw();

            createdPartGuid = brepid;
            cutoutData = ctCrvRefs;
            writeCutoutsToDb();
            writeMarkersToDb("Curve");
            curveData = bCrvRefs;
            writeCurvesToDb();

            strcurve = bCrvBytes;
            allObjectsInByte = allCrvBytes;
            writePartDataToDb(pozno, yon, cutoutPln, "Curve", material, thickness.ToString(System.Globalization.CultureInfo.InvariantCulture), _type, _block, _position);

            return brepid;
        }

        /// <summary>
        /// Maps the throw to a two-letter code used in the part id; opposite throws share a code.
        /// Example: block "B12", Aft and position "45" give "B12-", the formatted number, "-FR45".
        /// </summary>
        internal static string getTypeCode(E.Throw throwText)
        {
            switch (throwText)
            {
                case E.Throw.Stb:
                    return "CL";
                case E.Throw.Ps:
                    return "CL";
                case E.Throw.Aft:
                    return "FR";
                case E.Throw.Fwd:
                    return "FR";
                case E.Throw.Up:
                    return "BL";
                case E.Throw.Down:
                    return "BL";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Adds one Marker row per marker reference, with the same serialized NURBS curve in both
        /// data columns. Flags are read from the object attributes, then from the curve geometry,
        /// then set to "false", "false" and "unknown"; direction markers get the id "isDirMarker".
        /// Afterwards, marker objects tagged as direction markers are deleted from the document.
        /// </summary>
        internal static void writeMarkersToDb(string partType)
        {            
            if (markerData == null) return;

            using (steelerEntities db = new steelerEntities())
            {
                foreach (var item in markerData)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        Curve tempCrv = item.Curve().ToNurbsCurve();
                        BinaryFormatter binaryFormatter1 = new BinaryFormatter();
                        binaryFormatter1.Serialize(memoryStream, tempCrv);
                        byte[] markerBytes = memoryStream.ToArray();

                        string fromStiffenerProp = item.Object().Attributes.GetUserString("fromStiffener");
                        string onOtherSideProp = item.Object().Attributes.GetUserString("onOtherSide");
                        string markingPartIDProp = item.Object().Attributes.GetUserString("markingPartID");

                        if (markingPartIDProp == null)
                        {
                            fromStiffenerProp = item.Curve().GetUserString("fromStiffener");
                            onOtherSideProp = item.Curve().GetUserString("onOtherSide");
                            markingPartIDProp = item.Curve().GetUserString("markingPartID");
                        }
                        if (markingPartIDProp == null)
                        {
                            fromStiffenerProp = "false";
                            onOtherSideProp = "false";
                            markingPartIDProp = "unknown";
                        }
                        markingPartIDProp = item.Curve().GetUserString("NSisDirMarker") == "true" ? "isDirMarker" 
                            : markingPartIDProp;

                        // Both branches store the same fields; any other part type throws
                        // NotImplementedException after earlier markers were already saved.
                        if (partType == "Curve")
                            db.Marker.Add(new Marker { containerPartID = partidtam, UnrolledData = markerBytes, MarkerData = markerBytes,
                                fromStiffener = Convert.ToBoolean(fromStiffenerProp), onOtherSide = Convert.ToBoolean(onOtherSideProp), 
                                markingPartID = markingPartIDProp,
                                ProjectID = Settings.Default.activeProjectId});
                        else if (partType == "Surface" || partType == "PolySurface")
                            db.Marker.Add(new Marker { containerPartID = partidtam, UnrolledData = markerBytes, MarkerData = markerBytes,
                                fromStiffener = Convert.ToBoolean(fromStiffenerProp), onOtherSide = Convert.ToBoolean(onOtherSideProp), 
                                markingPartID = markingPartIDProp, ProjectID = Settings.Default.activeProjectId});
                        else
                            throw new NotImplementedException();
                        db.SaveChanges();
                    }
                }
            }

            // The check reads the object attributes, where addDirectionMarkers also sets the tag.
            foreach (var dirMarker in markerData.Where(r=>r.Object().Attributes
                .GetUserString("NSisDirMarker") == "true").ToList())
                    RhinoDoc.ActiveDoc.Objects.Delete(dirMarker,true,true);
        }

        /// <summary>
        /// Adds the PartList row for partidtam: the material must exist by name because First
        /// throws otherwise, weight and centers come from getPartWeight, and the plane and normal
        /// are stored with the throw vector. strcurve and allObjectsInByte must already hold this
        /// part's data.
        /// </summary>
        internal static void writePartDataToDb(int pozno, E.Throw yon, Plane cutoutPln, string PartType, string material, string thickness, string type, string block, string position, Brep brep = null,
            string customName = null, string customNameType = null)
        {
            var projectId = Properties.Settings.Default.activeProjectId;
            using (steelerEntities db = new steelerEntities())
            {
                var mat = db.nsMaterial.Where(r => r.Name.Equals(material)).First();
                var weightDataList = CmdGetPartListReport.getPartWeight(partidtam, thickness, brep);                

                db.PartList.Add(new PartList
                {
                    POZ = pozno,
                    PartID = partidtam,
                    Thickness = thickness.ParseThickness(),
                    Nested = false,
                    Type = type,
                    CurveData = strcurve,
                    PartType = PartType,
                    BlockNo = block,
                    Frame = position,
                    Throw = yon.ToString(),
                    Plane = cutoutPln.Planetoarray(VectorBul.yonvektor(yon)),
                    Normal = VectorBul.yonvektor(yon).ToString(),
                    PartData = allObjectsInByte,
                    ProjectID = projectId,
                    MaterialID = mat.ID,
                    Weight = weightDataList.Item1,
                    lcgM = weightDataList.Item2,
                    tcgM = weightDataList.Item3,
                    vcgM = weightDataList.Item4,
                    CustomName = customName,
                    CustomNameType = customNameType
                });

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Writes one CurveTable row per bounding curve, with the same NURBS bytes for the drawn
        /// and unrolled data, saving each row in its own context.
        /// </summary>
        internal static void writeCurvesToDb()
        {
            if (curveData != null)
            {
                foreach (var item in curveData)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        Curve tempCrv = item.Curve().ToNurbsCurve();
                        BinaryFormatter binaryFormatter1 = new BinaryFormatter();
                        binaryFormatter1.Serialize(memoryStream, tempCrv);
                        byte[] bCrvData = memoryStream.ToArray();

                        using (steelerEntities db = new steelerEntities())
                        {
                            db.CurveTable.Add(new CurveTable { PartID = partidtam,
                                CurveData = bCrvData, UnrolledData = bCrvData, ProjectID = Settings.Default.activeProjectId });
                            db.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes every cutout curve first, then adds one CutoutTable row per curve with the
        /// same bytes in both data columns; MemoryStream.ToArray returns the whole content whatever
        /// the stream position.
        /// </summary>
        internal static void writeCutoutsToDb()
        {
            if (cutoutData == null) return;

            var projectId = Properties.Settings.Default.activeProjectId;

            List<MemoryStream> memoryStreamList = new List<MemoryStream>();
            foreach (var cutoutDataObj in cutoutData)
            {
                MemoryStream memoryStream = new MemoryStream();
                Curve tempCrv = cutoutDataObj.Curve().ToNurbsCurve();
                BinaryFormatter binaryFormatter1 = new BinaryFormatter();
                binaryFormatter1.Serialize(memoryStream, tempCrv);
                memoryStreamList.Add(memoryStream);
            }

            using (steelerEntities db = new steelerEntities())
            {
                foreach (var memoryStream in memoryStreamList)
                {
                    db.CutoutTable.Add(new CutoutTable { PartID = partidtam, UnrolledData = memoryStream.ToArray(), CutoutData = memoryStream.ToArray(), ProjectID = projectId });
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Next part number for the active project: highest POZ plus 1, or 1 when the project has
        /// no parts because the nullable max yields 0. Example: existing 3, 9 and 5 give 10. A
        /// blank position shows a message and returns -99999.
        /// </summary>
        private int getPozno()
        {
            int pozno;

            if (string.IsNullOrWhiteSpace(tbPosition.Text))
            {
                csLogger.showMB("Enter Position");
                pozno = -99999;
            }
            else
            {
                int projectId = Settings.Default.activeProjectId;
                using (steelerEntities db = new steelerEntities())
                {
                    pozno = db.PartList.Where(r => r.ProjectList.ID == projectId).Max(r => (int?)r.POZ) ?? 0;
                }
                pozno++;
            }

            return pozno;
        }

        /// <summary>
        /// Same next number as getPoznoNoForm's form counterpart, computed by sorting all POZ
        /// values of the project and adding 1 to the last; an empty project gives 1.
        /// </summary>
        internal static int getPoznoNoForm()
        {
            List<int> pozIDs = new List<int>();

            int projId = Settings.Default.activeProjectId;
            using (steelerEntities db = new steelerEntities())
            {
                foreach (var r in db.PartList.Where(r => r.ProjectID == projId)                    
                    .Select(r => new { r.POZ })
                    .ToList())
                    pozIDs.Add(r.POZ);
            }

            pozIDs.Sort();
            int temPOz;
            if (pozIDs.Count > 0)
            {
                temPOz = pozIDs[pozIDs.Count - 1] + 1;
            }
            else
                temPOz = 1;
            return temPOz;
        }

        /// <summary>
        /// Material and thickness are read back by the next fillTheForm; the block is stored under
        /// its own setting.
        /// </summary>
        private void saveProperties()
        {
            Properties.Settings.Default.block = this.lblBlock.Text;
            Properties.Settings.Default.type = this.cbType.Text;
            Properties.Settings.Default.thickness = this.cbThickness.Text;
            Properties.Settings.Default.material = this.cbMaterial.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Tags the added solid with the part's name and user strings, hides its isocurves with a
        /// wire density of -1 and moves it to the block and type layer. An empty guid means the
        /// offset produced nothing: it shows a message, clears canDeleteRef and throws.
        /// </summary>
        internal static void brepControlAndSetAttrs(Guid brepid, string partType, E.Throw yon,
            string material, string projectName, string thickness, string block, string type,
            string position, bool unrollNeutralAxis, string customName, string customNameType)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (brepid == Guid.Empty)
            {
                csLogger.showMB("Can not offset the surface!");
                CmdDefinePart.canDeleteRef = false;
                throw new Exception();
            }
            else
            {
                var brepobj = doc.Objects.Find(brepid);
                brepobj.Attributes.Name = partidtam;
                brepobj.Attributes.SetUserString("PartType", partType);
                brepobj.Attributes.SetUserString("PartID", partidtam);
                brepobj.Attributes.SetUserString("NSBlock", block);
                brepobj.Attributes.SetUserString("NSType", type);
                brepobj.Attributes.SetUserString("NSPosition", position);
                brepobj.Attributes.SetUserString("Material", material);
                brepobj.Attributes.SetUserString("Project", projectName);
                brepobj.Attributes.SetUserString("Thickness", thickness);
                brepobj.Attributes.SetUserString("NSCustomPartName", customName);
                brepobj.Attributes.SetUserString("NSCustomPartNameType", customNameType);
                brepobj.Attributes.SetUserString("NSUnrollNeutralAxis", unrollNeutralAxis.ToString());
                brepobj.Attributes.SetUserString("Normal", VectorBul.yonvektor(yon).ToString());
                brepobj.Attributes.WireDensity = -1;
                brepobj.CommitChanges();
                // Ids starting with "TP" use the id itself instead of the type to choose the
                // layer.
                if (partidtam.StartsWith("TP"))
                    type = partidtam;
                csLayerHandler.setLayer(block, type, brepid);
            }
        }

        /// <summary>
        /// Converts the checked radio button's text into the throw value; rbThrow1 takes precedence
        /// when checked.
        /// </summary>
        private E.Throw getYon()
        {
            if (this.rbThrow1.Checked)
                return E.getThrow(this.rbThrow1.Text);
            else
                return E.getThrow(this.rbThrow2.Text);
        }

        /// <summary>
        /// Mirrors the source geometry across the world ZX plane, adds the copies to the document
        /// and opens the symmetry form for them, chosen by the type of the first geometry. Example:
        /// point (10, 25, 3) maps to (10, -25, 3).
        /// </summary>
        private void createSymmetricPart()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Transform transform = Transform.Mirror(Plane.WorldZX);            
            GeometryBase[] geometryBases = csMethods.DeserializeFromBytes(allObjectsInByte) as GeometryBase[];
            List<ObjRef> objRefs = new List<ObjRef>();
            foreach (var geometryBase in geometryBases)
            {
                geometryBase.Transform(transform);
                var tempGuid = doc.Objects.Add(geometryBase);
                objRefs.Add(new ObjRef(tempGuid));
            }
            globalSymObjRefs = objRefs;

            MemoryStream ms = csMethods.fnSerialize(geometryBases);
            byte[] bArr = ms.ToArray();

            // Only the first geometry's type is tested; other types throw NotImplementedException
            // after the copies were added.
            if (geometryBases[0] is Curve)
                this.defineCurveOriginated(geometryBases, bArr, objRefs);
            else if (geometryBases[0] is Surface)
                this.defineSurfaceOriginated(geometryBases, bArr, objRefs);
            else if (geometryBases[0] is Brep)
                this.defineBrepOriginated(geometryBases, bArr, objRefs);
            else
            {
                throw new NotImplementedException();
            }
        }

        private void switchThrow()
        {
            if (this.rbThrow1.Checked)            
                this.rbThrow2.Checked = true;
            else            
                this.rbThrow1.Checked = true;            
        }

        /// <summary>
        /// Prepares a polysurface symmetry form: serializes the mirrored brep, finds its largest
        /// planar surface and throw options, prefills type and position, locks every brep in the
        /// document except the mirrored copies, selects them, zooms to them and shows the form
        /// without blocking.
        /// </summary>
        private void defineBrepOriginated(GeometryBase[] objects, byte[] bytes, List<ObjRef> objRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            MemoryStream arrMemoryStream = new MemoryStream();
            MemoryStream objMemoryStream = new MemoryStream();

            Brep tempBrep = (objects[0] as Brep);
            arrMemoryStream = csMethods.fnSerialize(tempBrep);
            objMemoryStream = csMethods.fnSerialize(
                new Brep[] { tempBrep });

            FormDefineSymmetry form = new FormDefineSymmetry(
                arrMemoryStream.ToArray(),null, objMemoryStream.ToArray(), objRefs.ToArray(),null,
                null, "PolySurface", partidtam);

            var objBoundingBox = objects[0].GetBoundingBox(true);
            Surface maxsurface = null;
            // When the box gives no brep, the first face of the brep stands in as the reference
            // surface.
            if (objBoundingBox.ToBrep() == null)
            {
                maxsurface = (objects[0] as Brep).Faces[0];
            }
            else
                maxsurface = CmdDefinePart.getMaxSrf(objBoundingBox);

            E.Throw tbThrow1 = E.Throw.Unset;
            E.Throw tbThrow2 = E.Throw.Unset;

            var throwValues = getThrowTextsWithSrf(maxsurface, (objects[0] as Brep));
            tbThrow1 = throwValues.Item1;
            tbThrow2 = throwValues.Item2;
            BoundingBox bBox = BoundingBox.Unset;
            foreach (GeometryBase geomBase in objects)
            {
                BoundingBox tempBbox = geomBase.GetBoundingBox(true);
                bBox.Union(tempBbox);
            }

            checkThrow(tbThrow1, tbThrow2, form, bBox);

            doc.Views.Redraw();

            form.BringToFront();

            foreach (var item in doc.Objects.FindByObjectType(ObjectType.Brep))
                RhinoDoc.ActiveDoc.Objects.Lock(item.Id, true);
            foreach (ObjRef objref in objRefs)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(objref, true);
                doc.Objects.Select(objref);
            }
            doc.Views.Redraw();

            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bBox);

            form.Show();
        }

        /// <summary>
        /// Same setup as defineBrepOriginated for a mirrored surface; objects[0] is a Surface, so
        /// the brep passed to getThrowTextsWithSrf is null.
        /// </summary>
        private void defineSurfaceOriginated(GeometryBase[] objects, byte[] bytes, List<ObjRef> objRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            MemoryStream arrMemoryStream = new MemoryStream();
            MemoryStream objMemoryStream = new MemoryStream();

            Brep tempBrep = (objects[0] as Surface).ToBrep();
            arrMemoryStream = csMethods.fnSerialize(tempBrep);
            objMemoryStream = csMethods.fnSerialize(
                new Brep[] { tempBrep });

            Surface tempSrf = (objects[0] as Surface);

            FormDefineSymmetry form = new FormDefineSymmetry(
                arrMemoryStream.ToArray(),null, objMemoryStream.ToArray(), objRefs.ToArray(),null,
                null, "Surface", partidtam);

            var objBoundingBox = tempSrf.GetBoundingBox(true);
            Surface maxsurface = null;
            if (objBoundingBox.ToBrep() == null)
            {
                maxsurface = tempSrf;
            }
            else
                maxsurface = CmdDefinePart.getMaxSrf(objBoundingBox);

            var throwValues = getThrowTextsWithSrf(maxsurface, (objects[0] as Brep));
            E.Throw tbThrow1 = throwValues.Item1;
            E.Throw tbThrow2 = throwValues.Item2;

            BoundingBox bBox = BoundingBox.Unset;
            foreach (GeometryBase geomBase in objects)
            {
                BoundingBox tempBbox = geomBase.GetBoundingBox(true);
                bBox.Union(tempBbox);
            }

            checkThrow(tbThrow1, tbThrow2, form, bBox);

            doc.Views.Redraw();

            form.BringToFront();

            foreach (var item in doc.Objects.FindByObjectType(ObjectType.Brep))
                RhinoDoc.ActiveDoc.Objects.Lock(item, true);
            foreach (ObjRef objref in objRefs)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(objref, true);
                doc.Objects.Select(objref);
            }

            doc.Views.Redraw();

            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bBox);

            form.Show();
        }

        /// <summary>
        /// Adds classified copies of the mirrored curves, passes the boundary and cutout references
        /// to the symmetry form, prefills throw, type and position, then focusOnObject deletes the
        /// first mirrored copies so only the classified copies remain.
        /// </summary>
        private void defineCurveOriginated(GeometryBase[] objects, byte[] bytes, List<ObjRef> objRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var objRefs2 = getBCrvCtCrvRefs(doc, objects);
            List<ObjRef> bCurveRefs = objRefs2.Item1;
            List<ObjRef> cutoutCurveRefs = objRefs2.Item2;

            List<Curve> tempCurveList = bCurveRefs.Select(r => r.Curve()).ToList();
            byte[] tempbytes = csMethods.fnSerialize(tempCurveList.ToArray()).ToArray();

            FormDefineSymmetry form = new FormDefineSymmetry(
                tempbytes, null, bytes, bCurveRefs.ToArray(), cutoutCurveRefs.ToArray(),null, "Curve", partidtam);

            globalSymCurveRefs = bCurveRefs;
            globalSymCutoutRefs = cutoutCurveRefs;

            var throwValues = getThrowTextsWithCrv(objects[0]);
            E.Throw tbThrow1 = throwValues.Item1;
            E.Throw tbThrow2 = throwValues.Item2;

            BoundingBox bBox = getBBoxOfGeometries(objects);

            checkThrow(tbThrow1, tbThrow2, form, bBox);
            form.TopMost = true;
            focusOnObject(doc, bCurveRefs, cutoutCurveRefs, objRefs, bBox);

            form.Show();
        }

        /// <summary>
        /// Locks every brep, unlocks and selects the boundary and cutout curves, deletes the given
        /// references, then zooms the active view to the box.
        /// </summary>
        private void focusOnObject(RhinoDoc doc, List<ObjRef> bCurveRefs, List<ObjRef> cutoutCurveRefs,
            List<ObjRef> objRefs, BoundingBox bBox)
        {
            foreach (var item in doc.Objects.FindByObjectType(ObjectType.Brep))
                doc.Objects.Lock(item.Id, true);

            foreach (ObjRef objref in bCurveRefs)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(objref, true);
                doc.Objects.Select(objref);
            }

            foreach (ObjRef objref in cutoutCurveRefs)
            {
                RhinoDoc.ActiveDoc.Objects.Unlock(objref, true);
                doc.Objects.Select(objref);
            }

            foreach (var obj in objRefs)
                doc.Objects.Delete(obj, true, true);

            doc.Views.Redraw();

            doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bBox);
        }

        /// <summary>
        /// Unions the tight bounding boxes of all geometries, starting from an unset box.
        /// </summary>
        private BoundingBox getBBoxOfGeometries(GeometryBase[] objects)
        {
            BoundingBox bBox = BoundingBox.Unset;
            foreach (GeometryBase geomBase in objects)
            {
                BoundingBox tempBbox = geomBase.GetBoundingBox(true);
                bBox.Union(tempBbox);
            }

            return bBox;
        }

        /// <summary>
        /// Returns the first two throw options for the curve's plane, or Unset for both when the
        /// curve is not planar within 0.1.
        /// </summary>
        private Tuple<E.Throw, E.Throw> getThrowTextsWithCrv(GeometryBase geometryBase)
        {            
            E.Throw tbThrow1 = E.Throw.Unset;
            E.Throw tbThrow2 = E.Throw.Unset;
            if ((geometryBase as Curve).TryGetPlane(out Plane arr1New, 0.1))
            {
                VectorBul vectorBul = new VectorBul();
                List<E.Throw> tobeSetList = vectorBul.decompose(arr1New, null);
                tbThrow1 = tobeSetList[0];
                tbThrow2 = tobeSetList[1];
            }

            return new Tuple<E.Throw, E.Throw>(tbThrow1, tbThrow2);
        }

        /// <summary>
        /// Adds each geometry to the document and sorts the new objects into boundary and cutout
        /// lists by the classification from getObjectType; any other classification throws, leaving
        /// already added objects in place.
        /// </summary>
        private Tuple<List<ObjRef>, List<ObjRef>> getBCrvCtCrvRefs(RhinoDoc doc, GeometryBase[] objects)
        {
            List<RhinoObject> bCurveList = new List<RhinoObject>();
            List<RhinoObject> cutoutCurveList = new List<RhinoObject>();
            List<Guid> guidList = new List<Guid>();
            foreach (var geomBase in objects)
            {
                Guid tempGuid = doc.Objects.Add(geomBase);
                guidList.Add(tempGuid);
                RhinoObject tempObj = new ObjRef(tempGuid).Object();
                var objType = csMethods.getObjectType(null, tempObj);
                switch (objType)
                {
                    case "CurveData":
                        bCurveList.Add(tempObj);
                        break;
                    case "CutoutData":
                        cutoutCurveList.Add(tempObj);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            var bCurveRefs = new List<ObjRef>();
            var cutoutCurveRefs = new List<ObjRef>();
            bCurveRefs = bCurveList.Select(r => new ObjRef(r.Id)).ToList();
            cutoutCurveRefs = cutoutCurveList.Select(r => new ObjRef(r.Id)).ToList();

            return new Tuple<List<ObjRef>, List<ObjRef>>(bCurveRefs, cutoutCurveRefs);
        }

        /// <summary>
        /// Returns the first two throw options for the surface's plane, or Unset for both when it
        /// is not planar within 0.1.
        /// </summary>
        private Tuple<E.Throw, E.Throw> getThrowTextsWithSrf(Surface maxsurface, Brep brep)
        {
            if (maxsurface.TryGetPlane(out Plane arr1New, 0.1))
            {
                VectorBul vectorBul = new VectorBul();
                List<E.Throw> tobeSetList = vectorBul.decompose(arr1New, brep);

                E.Throw tbThrow1 = tobeSetList[0];
                E.Throw tbThrow2 = tobeSetList[1];

                return new Tuple<E.Throw, E.Throw>(tbThrow1, tbThrow2);
            }
            else
                return new Tuple<E.Throw, E.Throw>(E.Throw.Unset, E.Throw.Unset);
        }

        /// <summary>
        /// Copies the throw options into the symmetry form, checks the same radio slot as on this
        /// form, and prefills type and position from the first option. Corner(false,false,true) is
        /// the max X, max Y, min Z corner, so Up uses the bottom Z and Stb the largest Y. Example:
        /// a box from Z 1499.6 up gives "1500".
        /// </summary>
        private void checkThrow(E.Throw strbThrow1, E.Throw strbThrow2, FormDefineSymmetry form, BoundingBox bBox)
        {
            Settings set = Settings.Default;
            double mastori = set.mastori;

            form.rbThrow1.Text = strbThrow1.ToString();
            form.rbThrow2.Text = strbThrow2.ToString();

            if (rbThrow1.Checked)
                form.rbThrow1.Checked = true;
            else
                form.rbThrow2.Checked = true;

            if (strbThrow1 == E.Throw.Up)
            {
                form.cbType.Text = "Deck";
                form.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, true).Z).ToString();

            }
            else if (strbThrow1 == E.Throw.Stb)
            {
                form.cbType.Text = "Girder";
                form.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, false).Y).ToString();
            }
            else if (strbThrow1 == E.Throw.Aft)
            {
                form.cbType.Text = "Frame";
                // Aft positions go through GetPositionString with the largest X rounded to an
                // integer.
                form.tbPosition.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(bBox.Corner(false, false, false).X));
            }
        }

        /// <summary>
        /// Turns off the arrows; when canDeleteRef is set it deletes the extracted face object and,
        /// for sources that did not start as curves, the helper curves. Then unlocks everything and
        /// hides the form.
        /// </summary>
        private void DefinePartForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Conduit.Enabled = false;

            if (CmdDefinePart.canDeleteRef)
            {
                var deletedObj = CmdDefinePart.globalGuidToDelete;
                doc.Objects.Delete(new ObjRef(CmdDefinePart.globalGuidToDelete), true, true);
                if (!CmdDefinePart.isCurveOriginated)
                {
                    if (curveData != null)
                    {
                        foreach (var crv in curveData)
                            doc.Objects.Delete(crv, true, true);
                    }

                    if (cutoutData != null)
                    {
                        foreach (var crv in cutoutData)
                            doc.Objects.Delete(crv, true, true);
                    }                    
                }
            }

            csMethods.unlockAll();
            doc.Views.Redraw();

            this.Hide();
        }

        /// <summary>
        /// Only rbThrow1 is wired, but both buttons share a group box and toggle together, so every
        /// throw change lands here. Does nothing until the arrows are shown; outside a multi-brep
        /// run it just redraws them, and for a solid current brep it first switches to the opposite
        /// face.
        /// </summary>
        private void rbThrow1_CheckedChanged(object sender, EventArgs e)
        {
            if (!Conduit.Enabled) return;

            if (CmdDefinePart.allBreps == null ||
                !(CmdDefinePart.brepIndex < CmdDefinePart.allBreps.Length))
            {
                showDirArrows();
                return;
            }

            var currentObj = CmdDefinePart.allBreps[CmdDefinePart.brepIndex]?.Brep();
            if (currentObj != null && currentObj.IsSolid)
            {
                changeSurfaceRef();
            }

            showDirArrows();
        }

        /// <summary>
        /// Switches to the face on the other side of the current solid: replaces the extracted face
        /// object, updates the position, and rebuilds the references and serialized data from the
        /// new face. A planar face is rebuilt as bounding, cutout and naked-edge curves; a curved
        /// one is stored as the brep itself.
        /// </summary>
        private void changeSurfaceRef()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var currentObj = CmdDefinePart.allBreps[CmdDefinePart.brepIndex].Brep();
            var faceAreaList = csMethods.getBrepFaceAreaList(currentObj);

            double mastori = Settings.Default.mastori;

            Point3d pt = new Point3d(mastori, 0.5, 5000);
            var faces = csMethods.getFinalFace(faceAreaList, pt, this.cbType.Text);
            BrepFace surface_OBJ = faces.Item1;
            BrepFace surfaceSideWall = faces.Item2;

            // getFinalFace picks candidate faces from the area list for the type; getOtherFace
            // then chooses the face matching the current surfaceRef's opposite side.
            surfaceSideWall = csPartHandler.getOtherFace(surfaceRef, surface_OBJ, surfaceSideWall);

            // The previous extracted face object is deleted before a new one is created, so only
            // one copy is in the document.
            if (CmdDefinePart.globalGuidToDelete != Guid.Empty)
                doc.Objects.Delete(new ObjRef(CmdDefinePart.globalGuidToDelete), true, true);
            CmdDefinePart.globalGuidToDelete = csMethods.createFaceObj(surfaceSideWall, CmdDefinePart.allBreps[CmdDefinePart.brepIndex].Object().Attributes.Name);
            
            surfaceRef = surfaceSideWall;
            this.setPosition(surfaceRef);

            var breporig = new ObjRef(CmdDefinePart.globalGuidToDelete).Brep();


            if (surfaceRef.IsPlanar(0.01))
            {
                foreach (ObjRef item in curveData)
                    doc.Objects.Delete(item, true, true);
                foreach (ObjRef item in cutoutData)
                    doc.Objects.Delete(item, true, true);

                var tupleGuids = csPartHandler.getCrvOriginGuids(breporig);
                Guid bCurveGuid = tupleGuids.Item1;
                List<Guid> cutoutGuids = tupleGuids.Item2;
                List<Guid> nakedGuids = tupleGuids.Item3;
                curveData = new ObjRef[] { new ObjRef(bCurveGuid)};
                cutoutData = cutoutGuids.Select(r => new ObjRef(r)).ToArray();
                // The serialized source becomes the naked-edge curves as NURBS, matching what the
                // curve builder deserializes.
                allObjectsInByte = csMethods.fnSerialize(nakedGuids.Select(r => new ObjRef(r).Curve().ToNurbsCurve()).ToArray()).ToArray();
            }
            else
            {
                allObjectsInByte = csMethods.fnSerialize(new Brep[] {breporig}).ToArray();
                curveData = new ObjRef[] { new ObjRef(CmdDefinePart.globalGuidToDelete) };
            }

            doc.Views.Redraw();
        }

        /// <summary>
        /// Fills the position from the face's bounding box for Up, Stb or Aft throws, using the
        /// same corners as checkThrow; any other throw leaves the box as it is.
        /// </summary>
        private void setPosition(Surface surfaceRef)
        {
            BoundingBox bBox = surfaceRef.GetBoundingBox(true);
            switch (this.rbThrow1.Text)
            {
                case "Up":
                    this.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, true).Z).ToString();
                    break;
                case "Stb":
                    this.tbPosition.Text = Convert.ToInt32(bBox.Corner(false, false, false).Y).ToString();
                    break;
                case "Aft":
                    this.tbPosition.Text = csFramePositionHandler.GetPositionString(Convert.ToInt32(bBox.Corner(false, false, false).X));
                    break;
            }
        }

        /// <summary>
        /// Keyboard shortcuts, received first by the form because KeyPreview is on; ignored while a
        /// text or list box has focus so typing is not taken as a command.
        /// </summary>
        private void DefinePartForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.tbCustomName.Focused || this.cbType.Focused || this.cbThickness.Focused || this.cbMaterial.Focused) return;

            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.btnCreate_Click(null, null);
                    break;
                case Keys.F:
                    this.switchThrow();
                    break;
                case Keys.S:
                    this.switchSymmetry();
                    break;
                case Keys.Q:
                    this.Close();
                    break;
                // The new state is saved through cbAutoDefCrvOri_CheckedChanged.
                case Keys.A:
                    if (cbAutoDefCrvOri.Checked)
                        cbAutoDefCrvOri.Checked = false;
                    else
                        cbAutoDefCrvOri.Checked = true;
                    break;
            }

        }

        private void switchSymmetry()
        {
            this.cbSymmetric.Checked = !this.cbSymmetric.Checked;
        }

        /// <summary>
        /// Persists the option at once; it also fires when fillTheForm loads a different stored
        /// value, saving that same value again.
        /// </summary>
        private void cbAutoDefCrvOri_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.autoDefCrvOri = cbAutoDefCrvOri.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Closes without creating a part. In a multi-brep run the raw brep is mapped to
        /// createdPartGuid, which still holds the guid of the last part created or an empty guid,
        /// and the queue advances.
        /// </summary>
        private void btnSkip_Click(object sender, EventArgs e)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            Conduit.Enabled = false;

            csMethods.unlockAll();
            doc.Views.Redraw();
            this.Close();

            if (CmdDefinePart.allBreps != null)
            {
                if (!CmdDefinePart.RawPartAndCreateParts.ContainsKey(CmdDefinePart.allBreps[CmdDefinePart.brepIndex].ObjectId))
                    CmdDefinePart.RawPartAndCreateParts.Add(CmdDefinePart.allBreps[CmdDefinePart.brepIndex].ObjectId, createdPartGuid);
                FormDefinePart.continueMultiDef();
            }
        }

        private void FormDefinePart_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Negative coordinates are clamped to 0, so a form dragged partly off the top or left
            // is restored on screen. Example: (-8, 120) is saved as (0, 120).
            Settings.Default.lastPositionFormDefinePart = new Point(this.Location.X > 0 ? this.Location.X : 0,
                                                         this.Location.Y > 0 ? this.Location.Y : 0);
            Settings.Default.Save();
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            // Starts an external browser process with the user manual address.
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            // A new tooltip is attached on each hover.
            ToolTip tp = new ToolTip();
            tp.SetToolTip(pbInfo, "User Manual");
        }

        /// <summary>
        /// Lets the user pick unrolled curves for the part: one bounding curve, then one or more
        /// cutouts, then one or more markers. The form is disabled during picking, and the picks
        /// are stored only when the part is created. Each marker curve must carry a TableID user
        /// string for UpdateUnrollComponents.
        /// </summary>
        private void selectUnrollData(object sender, EventArgs e)
        {
            FormDefinePart.UnrollBCurveRefList = new List<Rhino.Geometry.Curve>();
            FormDefinePart.UnrollCtCurveRefList = new List<Rhino.Geometry.Curve>();
            FormDefinePart.UnrollMrCurveRefList = new List<Rhino.Geometry.Curve>();

            this.Enabled = false;
            var prevSObjs = RhinoDoc.ActiveDoc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Curve);
            // Curves locked by the surface workflow are unlocked so they can be picked.
            foreach (var prevObj in prevSObjs)            
                RhinoDoc.ActiveDoc.Objects.Unlock(prevObj.Id, false);            

            RhinoDoc.ActiveDoc.Views.Redraw();

            GetObject go = new GetObject();
            go.SetCommandPrompt("Select unrolled bounding curve");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            go.SubObjectSelect = false;
            Rhino.Input.GetResult res = go.Get();
            // Cancelling the first pick keeps the lists empty, so no unroll data is written.
            if (res != Rhino.Input.GetResult.Object)
            {
                this.Enabled = true;
                return;
            }
            FormDefinePart.UnrollBCurveRefList.Add(go.Object(0).Curve());

            go = new GetObject();
            go.SetCommandPrompt("Select unrolled cutout(s)");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            go.SubObjectSelect = false;
            // At least one curve and no upper limit; the result is not checked, so a cancelled
            // pick simply adds whatever go.Objects returns.
            res = go.GetMultiple(1, 0);
            foreach (var objref in go.Objects())
                FormDefinePart.UnrollCtCurveRefList.Add(objref.Curve());

            go = new GetObject();
            go.SetCommandPrompt("Select unrolled marker(s)");
            go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
            go.SubObjectSelect = false;
            res = go.GetMultiple(1, 0);
            foreach (var objref in go.Objects())
                FormDefinePart.UnrollMrCurveRefList.Add(objref.Curve());


            this.Enabled = true;
            this.BringToFront();
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes designer components when disposing explicitly, then the base form.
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
        /// Designer layout. Worth noting: KeyPreview enables the keyboard shortcuts, tbPosition is
        /// read-only so the position comes only from code, rbThrow1 starts checked, the unroll
        /// button starts hidden until Load shows it for surfaces, and the constructor later
        /// overrides the start position and icon. Create and Skip carry DialogResult.Yes, which
        /// closes the form only when it is shown modally.
        /// </summary>
        public void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDefinePart));
            this.pictureBox1 = new PictureBox();
            this.btnSkip = new Button();
            this.cbAutoDefCrvOri = new CheckBox();
            this.cbSymmetric = new CheckBox();
            this.ActiveProjectValue = new Label();
            this.btnUnrollData = new Button();
            this.gbThrow = new GroupBox();
            this.cbLockThrow = new CheckBox();
            this.rbThrow1 = new RadioButton();
            this.rbThrow2 = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.cbLockType = new CheckBox();
            this.lblBlock = new Label();
            this.lblPosition = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbPosition = new TextBox();
            this.label3 = new Label();
            this.lblBlockName = new Label();
            this.cbType = new ComboBox();
            this.cbThickness = new ComboBox();
            this.cbMaterial = new ComboBox();
            this.lblActiveProject = new Label();
            this.btnCreate = new Button();
            this.pbInfo = new PictureBox();
            this.cbUnrollNeutralAxis = new CheckBox();
            this.label4 = new Label();
            this.tbCustomName = new TextBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbThrow.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.steeler_logo_04;
            this.pictureBox1.Location = new Point(217, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(163, 74);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // btnSkip
            // 
            this.btnSkip.DialogResult = DialogResult.Yes;
            this.btnSkip.Location = new Point(255, 368);
            this.btnSkip.Margin = new Padding(2);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new Size(42, 24);
            this.btnSkip.TabIndex = 25;
            this.btnSkip.Text = "&Skip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new EventHandler(this.btnSkip_Click);
            // 
            // cbAutoDefCrvOri
            // 
            this.cbAutoDefCrvOri.AutoSize = true;
            this.cbAutoDefCrvOri.Location = new Point(5, 227);
            this.cbAutoDefCrvOri.Name = "cbAutoDefCrvOri";
            this.cbAutoDefCrvOri.Size = new Size(164, 17);
            this.cbAutoDefCrvOri.TabIndex = 24;
            this.cbAutoDefCrvOri.Text = "Auto Define Curve Originated";
            this.cbAutoDefCrvOri.UseVisualStyleBackColor = true;
            this.cbAutoDefCrvOri.CheckedChanged += new EventHandler(this.cbAutoDefCrvOri_CheckedChanged);
            // 
            // cbSymmetric
            // 
            this.cbSymmetric.AutoSize = true;
            this.cbSymmetric.Location = new Point(269, 253);
            this.cbSymmetric.Name = "cbSymmetric";
            this.cbSymmetric.Size = new Size(74, 17);
            this.cbSymmetric.TabIndex = 23;
            this.cbSymmetric.Text = "Symmetric";
            this.cbSymmetric.UseVisualStyleBackColor = true;
            // 
            // ActiveProjectValue
            // 
            this.ActiveProjectValue.AutoSize = true;
            this.ActiveProjectValue.BackColor = Color.Gainsboro;
            this.ActiveProjectValue.Font = new Font("Microsoft Sans Serif", 16.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ActiveProjectValue.ForeColor = SystemColors.InfoText;
            this.ActiveProjectValue.Location = new Point(189, 108);
            this.ActiveProjectValue.Margin = new Padding(2, 0, 2, 0);
            this.ActiveProjectValue.Name = "ActiveProjectValue";
            this.ActiveProjectValue.Size = new Size(20, 26);
            this.ActiveProjectValue.TabIndex = 22;
            this.ActiveProjectValue.Text = "-";
            this.ActiveProjectValue.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnUnrollData
            // 
            this.btnUnrollData.Location = new Point(265, 279);
            this.btnUnrollData.Margin = new Padding(2);
            this.btnUnrollData.Name = "btnUnrollData";
            this.btnUnrollData.Size = new Size(105, 24);
            this.btnUnrollData.TabIndex = 21;
            this.btnUnrollData.Text = "Select Unroll Data";
            this.btnUnrollData.UseVisualStyleBackColor = true;
            this.btnUnrollData.Visible = false;
            this.btnUnrollData.Click += new EventHandler(this.selectUnrollData);
            // 
            // gbThrow
            // 
            this.gbThrow.Controls.Add(this.cbLockThrow);
            this.gbThrow.Controls.Add(this.rbThrow1);
            this.gbThrow.Controls.Add(this.rbThrow2);
            this.gbThrow.Location = new Point(265, 146);
            this.gbThrow.Margin = new Padding(2);
            this.gbThrow.Name = "gbThrow";
            this.gbThrow.Padding = new Padding(2);
            this.gbThrow.Size = new Size(105, 102);
            this.gbThrow.TabIndex = 20;
            this.gbThrow.TabStop = false;
            this.gbThrow.Text = "Throw";
            // 
            // cbLockThrow
            // 
            this.cbLockThrow.AutoSize = true;
            this.cbLockThrow.Location = new Point(5, 71);
            this.cbLockThrow.Name = "cbLockThrow";
            this.cbLockThrow.Size = new Size(83, 17);
            this.cbLockThrow.TabIndex = 25;
            this.cbLockThrow.Text = "Lock Throw";
            this.cbLockThrow.UseVisualStyleBackColor = true;
            // 
            // rbThrow1
            // 
            this.rbThrow1.AutoSize = true;
            this.rbThrow1.Checked = true;
            this.rbThrow1.Location = new Point(4, 24);
            this.rbThrow1.Margin = new Padding(2);
            this.rbThrow1.Name = "rbThrow1";
            this.rbThrow1.Size = new Size(61, 17);
            this.rbThrow1.TabIndex = 9;
            this.rbThrow1.TabStop = true;
            this.rbThrow1.Text = "Throw1";
            this.rbThrow1.UseVisualStyleBackColor = true;
            this.rbThrow1.CheckedChanged += new EventHandler(this.rbThrow1_CheckedChanged);
            // 
            // rbThrow2
            // 
            this.rbThrow2.AutoSize = true;
            this.rbThrow2.Location = new Point(4, 47);
            this.rbThrow2.Margin = new Padding(2);
            this.rbThrow2.Name = "rbThrow2";
            this.rbThrow2.Size = new Size(61, 17);
            this.rbThrow2.TabIndex = 10;
            this.rbThrow2.Text = "Throw2";
            this.rbThrow2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbCustomName);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbLockType);
            this.groupBox1.Controls.Add(this.cbAutoDefCrvOri);
            this.groupBox1.Controls.Add(this.lblBlock);
            this.groupBox1.Controls.Add(this.lblPosition);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbPosition);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblBlockName);
            this.groupBox1.Controls.Add(this.cbType);
            this.groupBox1.Controls.Add(this.cbThickness);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Location = new Point(26, 141);
            this.groupBox1.Margin = new Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(2);
            this.groupBox1.Size = new Size(224, 251);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Properties";
            // 
            // cbLockType
            // 
            this.cbLockType.AutoSize = true;
            this.cbLockType.Location = new Point(112, 97);
            this.cbLockType.Name = "cbLockType";
            this.cbLockType.Size = new Size(77, 17);
            this.cbLockType.TabIndex = 6;
            this.cbLockType.Text = "Lock Type";
            this.cbLockType.UseVisualStyleBackColor = true;
            // 
            // lblBlock
            // 
            this.lblBlock.AutoSize = true;
            this.lblBlock.Location = new Point(109, 125);
            this.lblBlock.Margin = new Padding(2, 0, 2, 0);
            this.lblBlock.Name = "lblBlock";
            this.lblBlock.Size = new Size(10, 13);
            this.lblBlock.TabIndex = 5;
            this.lblBlock.Text = "-";
            // 
            // lblPosition
            // 
            this.lblPosition.AutoSize = true;
            this.lblPosition.Location = new Point(16, 156);
            this.lblPosition.Margin = new Padding(2, 0, 2, 0);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new Size(59, 13);
            this.lblPosition.TabIndex = 4;
            this.lblPosition.Text = "Position(Fr)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 24);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Material";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(16, 50);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Thickness";
            // 
            // tbPosition
            // 
            this.tbPosition.Location = new Point(112, 152);
            this.tbPosition.Margin = new Padding(2);
            this.tbPosition.Name = "tbPosition";
            this.tbPosition.ReadOnly = true;
            this.tbPosition.Size = new Size(92, 20);
            this.tbPosition.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 76);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(31, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Type";
            // 
            // lblBlockName
            // 
            this.lblBlockName.AutoSize = true;
            this.lblBlockName.Location = new Point(16, 125);
            this.lblBlockName.Margin = new Padding(2, 0, 2, 0);
            this.lblBlockName.Name = "lblBlockName";
            this.lblBlockName.Size = new Size(34, 13);
            this.lblBlockName.TabIndex = 1;
            this.lblBlockName.Text = "Block";
            // 
            // cbType
            // 
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new Point(112, 70);
            this.cbType.Margin = new Padding(2);
            this.cbType.Name = "cbType";
            this.cbType.Size = new Size(92, 21);
            this.cbType.TabIndex = 2;
            // 
            // cbThickness
            // 
            this.cbThickness.FormattingEnabled = true;
            this.cbThickness.Location = new Point(112, 43);
            this.cbThickness.Margin = new Padding(2);
            this.cbThickness.Name = "cbThickness";
            this.cbThickness.Size = new Size(92, 21);
            this.cbThickness.TabIndex = 2;
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new Point(112, 16);
            this.cbMaterial.Margin = new Padding(2);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new Size(92, 21);
            this.cbMaterial.TabIndex = 2;
            // 
            // lblActiveProject
            // 
            this.lblActiveProject.AutoSize = true;
            this.lblActiveProject.Location = new Point(25, 118);
            this.lblActiveProject.Margin = new Padding(2, 0, 2, 0);
            this.lblActiveProject.Name = "lblActiveProject";
            this.lblActiveProject.Size = new Size(76, 13);
            this.lblActiveProject.TabIndex = 19;
            this.lblActiveProject.Text = "Active Project:";
            // 
            // btnCreate
            // 
            this.btnCreate.DialogResult = DialogResult.Yes;
            this.btnCreate.Location = new Point(301, 368);
            this.btnCreate.Margin = new Padding(2);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new Size(69, 24);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "&Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Cursor = Cursors.Hand;
            this.pbInfo.Image = Properties.Resources.info_logo;
            this.pbInfo.Location = new Point(26, 23);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new Size(32, 32);
            this.pbInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 26;
            this.pbInfo.TabStop = false;
            this.pbInfo.Click += new EventHandler(this.pbInfo_Click);
            this.pbInfo.MouseHover += new EventHandler(this.pbInfo_MouseHover);
            // 
            // cbUnrollNeutralAxis
            // 
            this.cbUnrollNeutralAxis.AutoSize = true;
            this.cbUnrollNeutralAxis.Location = new Point(265, 309);
            this.cbUnrollNeutralAxis.Name = "cbUnrollNeutralAxis";
            this.cbUnrollNeutralAxis.Size = new Size(112, 17);
            this.cbUnrollNeutralAxis.TabIndex = 27;
            this.cbUnrollNeutralAxis.Text = "Unroll Neutral Axis";
            this.cbUnrollNeutralAxis.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(16, 179);
            this.label4.Name = "label4";
            this.label4.Size = new Size(73, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Custom Name";
            // 
            // tbCustomName
            // 
            this.tbCustomName.Location = new Point(112, 176);
            this.tbCustomName.Margin = new Padding(2);
            this.tbCustomName.Name = "tbCustomName";
            this.tbCustomName.Size = new Size(92, 20);
            this.tbCustomName.TabIndex = 26;
            // 
            // FormDefinePart
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(393, 403);
            this.Controls.Add(this.cbUnrollNeutralAxis);
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.cbSymmetric);
            this.Controls.Add(this.ActiveProjectValue);
            this.Controls.Add(this.btnUnrollData);
            this.Controls.Add(this.gbThrow);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblActiveProject);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDefinePart";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Define Part";
            this.FormClosing += new FormClosingEventHandler(this.DefinePartForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormDefinePart_FormClosed);
            this.Load += new EventHandler(this.DefinePart_Load);
            this.KeyDown += new KeyEventHandler(this.DefinePartForm_KeyDown);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbThrow.ResumeLayout(false);
            this.gbThrow.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
