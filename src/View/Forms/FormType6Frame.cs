/*
 * Lets the user pick reference surfaces and flatbars in the Rhino document, enter the frame
 * dimensions, preview the resulting frame curves and then generate the frames. The selected
 * ObjRefs live in fields that the preview and the create path both read, and refPartsSelected
 * gates both on the four surface sets being present. Every watched textbox restarts a short timer,
 * and its tick rebuilds the preview through getType6FormData and CmdAddFrame.getType6CurvesAtPos.
 * Form values persist between sessions in a "~"-separated settings string of "type6_key_value"
 * entries, read on load and rewritten just before generation.
 */
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using System.Windows.Forms;
using static TalnoLor.Logic.Extensions.StringExtensions;
using static TalnoLor.Logic.Handlers.csFormHandler;
using TalnoLor.Logic.Handlers;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using System.Collections.Generic;
using System.Drawing;
using static TalnoLor.Logic.Handlers.csFramePositionHandler;
using System.Globalization;
using static TalnoLor.Properties.Settings;

namespace TalnoLor.View.Forms
{
    public partial class FormType6Frame : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reference selections from btnSelectRefParts_Click; all stay null until picked, and the
        /// two flatbar refs are not required by refPartsSelected, so the preview tolerates them
        /// being null.
        /// </summary>
        Rhino.DocObjects.ObjRef[] ASideRefs = null;
        Rhino.DocObjects.ObjRef[] BSideRefs = null;
        Rhino.DocObjects.ObjRef[] girderARefs = null;
        Rhino.DocObjects.ObjRef[] girderBRefs = null;
        Rhino.DocObjects.ObjRef fbARef = null;
        ObjRef fbBRef = null;

        /// <summary>
        /// Debounce timer for the preview: it fires once, 200 ms after the last input change.
        /// </summary>
        Timer selectionChangedTimer;

        public FormType6Frame()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;

            // This is the WinForms timer, so Tick runs on the UI thread and may touch controls and
            // the document directly.
            selectionChangedTimer = new Timer();
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }

        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick one-shot; the next input change starts it again.
            selectionChangedTimer.Stop();
            UpdateConduit();
        }

        private void FormType6Frame_Load(object sender, EventArgs e)
        {
            // Clears any selections so a reopened form never previews with stale references.
            resetRefPartCache();
            loadMaterialsAndBlocks();
            cbDefine.Checked = Properties.Settings.Default.type6Define;
            //set cache from settings
            var cache = Properties.Settings.Default.typeFormCache;
            // Each entry looks like "type6_A_100": part 1 is the key and part 2 the value; entries
            // for other frame types are skipped by the "type6" check.
            var types = cache.Split("~".ToArray());
            foreach (var t in types)
            {
                if (t.Contains("type6"))
                {
                    var key = t.Split("_".ToArray())[1];
                    var val = t.Split("_".ToArray())[2];
                    setFormValueFromCache(key, val);
                }
            }
        }

        private void resetRefPartCache()
        {
            ASideRefs = null;
            BSideRefs = null;
            girderARefs = null;
            girderBRefs = null;
            fbARef = null;
            fbBRef = null;
        }

        /// <summary>
        /// Keys not listed here are ignored; setting a watched textbox also fires
        /// formInputsChanged, which schedules a preview that returns early until parts are
        /// selected.
        /// </summary>
        private void setFormValueFromCache(string key, string val)
        {
            switch (key)
            {
                case "startPos":
                    tbStartPos.Text = val;
                    break;

                case "frameSpace":
                    tbFrameSpace.Text = val;
                    break;

                case "frameNum":
                    tbFrameNum.Text = val;
                    break;

                case "A":
                    tbA.Text = val;
                    break;

                case "B":
                    tbB.Text = val;
                    break;

                case "D1":
                    tbD1.Text = val;
                    break;

                case "D2":
                    tbD2.Text = val;
                    break;

                case "R1":
                    tbR1.Text = val;
                    break;

                case "R2":
                    tbR2.Text = val;
                    break;

                case "R3":
                    tbR3.Text = val;
                    break;

                case "partThickness":
                    tbThickness.Text = val;
                    break;

                case "addFlatbarToFrames":
                    // The value was written by bool.ToString(), so it is "True" or "False".
                    cbPlaceFB.Checked = Convert.ToBoolean(val);
                    break;

                case "fbType":
                    tbFBType.Text = val;
                    break;
            }
        }

        private void loadMaterialsAndBlocks()
        {
            csFormHandler.LoadMaterialComboboxAndApplyCache(ref cbMaterial, TalnoLor.Properties.Settings.Default.type6FormMaterialID);
        }

        /// <summary>
        /// Steps run in order: require references, parse inputs, hide the preview, persist the
        /// values, generate, close. A parse failure returns before the cache is touched.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (!refPartsSelected())
            {
                csLogger.showMB("Please select reference parts!");
                return;
            }
            //get data from input
            CmdAddFrame.Type6Data data;
            try
            {
                data = getType6FormData();
            }
            catch
            {
                csLogger.showMB("Please enter valid input values!");
                return;
            }
            csFrameConduitHandler.DisableConduit();

            //update cache
            updateCache();

            //generate type6 frames
            var isTransversal = rbTransversal.Checked;
            CmdAddFrame.genType6(ASideRefs, BSideRefs, girderARefs, girderBRefs, fbARef, fbBRef, data, isTransversal);

            //close the form
            Close();
        }

        /// <summary>
        /// Any bad field makes a Convert or Parse call throw; both callers rely on that exception
        /// to reject the input.
        /// </summary>
        private CmdAddFrame.Type6Data getType6FormData()
        {
            // A zero spacing is rejected explicitly because the preview loop steps by frameSpace
            // and would never advance.
            if (Convert.ToInt32(tbFrameSpace.Text) == 0)
                throw new Exception();
            // In transversal mode the text is a "FrameNumber+Distance" string handed to
            // CmdAddFrame.getStartPosition; in longitudinal mode it is a plain integer Y position.
            int startPos;
            if (rbTransversal.Checked)
            {
                startPos = CmdAddFrame.getStartPosition(tbStartPos.Text);
            }
            else
                startPos = Convert.ToInt32(tbStartPos.Text, CultureInfo.InvariantCulture);

            // A, B and R1 to R3 go through InchToMM before ParseThickness, while thickness skips
            // the conversion and D1 and D2 are parsed as plain invariant-culture doubles.
            return new CmdAddFrame.Type6Data
            {
                startPos = startPos,
                frameNum = Convert.ToInt32(tbFrameNum.Text),
                frameSpace = Convert.ToInt32(tbFrameSpace.Text),
                A = tbA.Text.InchToMM().ParseThickness(),
                B = tbB.Text.InchToMM().ParseThickness(),
                D1 = double.Parse(tbD1.Text, CultureInfo.InvariantCulture),
                D2 = double.Parse(tbD2.Text, CultureInfo.InvariantCulture),
                R1 = tbR1.Text.InchToMM().ParseThickness(),
                R2 = tbR2.Text.InchToMM().ParseThickness(),
                R3 = tbR3.Text.InchToMM().ParseThickness(),
                RGirderFBA = tbR3.Text.InchToMM().ParseThickness(),
                RGirderFBB = tbR3.Text.InchToMM().ParseThickness(),
                partThickness = tbThickness.Text.ParseThickness(),
                addFlatbarToFrames = cbPlaceFB.Checked,
                fbType = tbFBType.Text,
                material = cbMaterial.Text,
                define = cbDefine.Checked
            };
        }

        /// <summary>
        /// Only the four surface sets are checked; the flatbars may be absent.
        /// </summary>
        private bool refPartsSelected()
        {
            if (ASideRefs == null)
                return false;
            else if (BSideRefs == null)
                return false;
            else if (girderARefs == null)
                return false;
            else if (girderBRefs == null)
                return false;
            return true;
        }

        /// <summary>
        /// Restarting on every keystroke means typing "1500" rebuilds the preview once, 200 ms
        /// after the last digit.
        /// </summary>
        private void formInputsChanged(object sender, EventArgs e)
        {
            selectionChangedTimer.Stop();
            selectionChangedTimer.Start();
        }

        /// <summary>
        /// Every failure is swallowed, so invalid input simply leaves the preview as it last was.
        /// </summary>
        private void UpdateConduit()
        {
            try
            {
                if (!refPartsSelected()) return;
                var data = getType6FormData();
                var doc = RhinoDoc.ActiveDoc;
                double offset = 0.1;
                var startPos = data.startPos;
                var frameNum = data.frameNum;
                var frameSpace = data.frameSpace;

                var fbABrep = fbARef?.Brep();
                var fbBBrep = fbBRef?.Brep();

                // Each picked surface is cast to BrepFace and duplicated as its own brep; a ref
                // that is not a BrepFace makes the cast yield null and the whole preview is
                // abandoned.
                var ASideSurfaces = ASideRefs.Select(r => r.Surface()).ToArray();
                var BSideSurfaces = BSideRefs.Select(r => r.Surface()).ToArray();
                var girderASurfaces = girderARefs.Select(r => r.Surface()).ToArray();
                var girderBSurfaces = girderBRefs.Select(r => r.Surface()).ToArray();

                var ASideDuperatedBreps = ASideSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                var BSideDuperatedBreps = BSideSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                var girderASideDuperatedBreps = girderASurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();
                var girderBSideDuperatedBreps = girderBSurfaces.Select(r => (r as BrepFace).DuplicateFace(true)).ToArray();

                List<Guid> doneList = new List<Guid>();
                var doneCurveDict = new Dictionary<Guid, Curve>();

                // Passed by ref so the count accumulates across all positions in the loop.
                int matchCount = 0;
                var isTransversal = rbTransversal.Checked;

                List<Curve> cList = new List<Curve>();
                // Visits frameNum positions spaced frameSpace apart: start 0, spacing 500 and
                // quantity 10 give 0, 500, … 4500. A negative spacing or zero quantity produces no
                // iterations and an empty preview.
                for (int i = startPos; i < startPos + frameNum * frameSpace; i += frameSpace)
                {
                    // A failure at one position drops only that frame's curves; the remaining
                    // positions still render.
                    try
                    {
                        var r = CmdAddFrame.getType6CurvesAtPos(i, offset, ref matchCount, ASideDuperatedBreps, BSideDuperatedBreps, girderASideDuperatedBreps, girderBSideDuperatedBreps, fbABrep, fbBBrep, data, doc, isTransversal);
                        var curvs = r.Item1;
                        var startPosCurve = r.Item2;
                        cList.AddRange(curvs);
                    }
                    catch { }
                }
                // Replaces the displayed curves with this pass's full list.
                csFrameConduitHandler.UpdateConduit(cList);
            }
            catch { }
        }

        private void btnSelectRefParts_Click(object sender, EventArgs e)
        {
            // Clearing first means that cancelling part-way leaves refPartsSelected false instead
            // of mixing old and new picks.
            resetRefPartCache();

            //select girder A
            var result = RhinoGet.GetMultipleObjects("Select A Side Girder Surface(s)", false,
                ObjectType.Surface, out girderARefs);
            if (result != Result.Success)
            {
                csLogger.log("Frame generation failed!");
                return;
            }
            // Prompts for the A side surfaces; an Offset typed there lands in tbA.
            getSideSurface("A", tbA);

            //--- flatbar A
            RhinoObject fbObj = csFrameHandler.GetFaceplateObject(girderARefs);
            // When a faceplate is found from the girder surfaces it is used directly; otherwise
            // the user picks the flatbar as a curve.
            if (fbObj != null)
            {
                fbARef = new ObjRef(fbObj.Id);
            }
            else
                result = RhinoGet.GetOneObject("Select A Side Flatbar", false,
                ObjectType.Curve, out fbARef);

            //----select girder B
            result = RhinoGet.GetMultipleObjects("Select B Side Girder Surface(s)", false,
                ObjectType.Surface, out girderBRefs);
            if (result != Result.Success)
            {
                csLogger.log("Frame generation failed!");
                return;
            }
            getSideSurface("B", tbB);

            //--- flatbar B
            fbObj = csFrameHandler.GetFaceplateObject(girderBRefs);
            if (fbObj != null)
            {
                fbBRef = new ObjRef(fbObj.Id);
            }
            else
                result = RhinoGet.GetOneObject("Select B Side Flatbar", false,
                ObjectType.Curve, out fbBRef);

            // Schedules a preview now that the references are set.
            formInputsChanged(null, null);
        }

        /// <summary>
        /// Loops until surfaces are picked or the prompt ends some other way; typed numbers and the
        /// Offset option update tb and re-prompt.
        /// </summary>
        private void getSideSurface(string sideName, TextBox tb)
        {
            while (true)
            {
                //select side surfaces
                Rhino.Input.Custom.GetObject go = new Rhino.Input.Custom.GetObject();
                go.SetCommandPrompt("Select " + sideName + " Side Surface(s)");
                go.AcceptNumber(true, false);
                go.AcceptNothing(false);
                go.GeometryFilter = ObjectType.Surface;
                go.AddOption("Offset", tb.Text);
                // At least one surface, with no upper limit.
                GetResult res = go.GetMultiple(1, 0);
                if (res == GetResult.Object)
                {
                    if (sideName == "A")
                        ASideRefs = go.Objects();
                    else
                        BSideRefs = go.Objects();
                    break;
                }
                if (res == GetResult.Number)
                {
                    // Writing tb.Text fires formInputsChanged for tbA and tbB, so the preview
                    // follows the new offset.
                    tb.Text = go.Number().ToString(CultureInfo.InvariantCulture);
                    continue;
                }
                if (res == GetResult.Option)
                {
                    // Seeds the number prompt with the current textbox value so the user edits
                    // rather than retypes it.
                    double v = double.Parse(tb.Text, CultureInfo.InvariantCulture);
                    RhinoGet.GetNumber(sideName + " Side Offset", false, ref v);
                    tb.Text = v.ToString(CultureInfo.InvariantCulture);
                    continue;
                }
                else
                {
                    // Cancel or any other result leaves the side's refs null, which keeps
                    // refPartsSelected false.
                    csLogger.log("Frame generation failed!");
                    break;
                }
            }
        }

        /// <summary>
        /// Persists the material and define flag, then either rewrites the existing type6 entries
        /// or appends a full set.
        /// </summary>
        private void updateCache()
        {
            //set global default cache settings
            Default.type6FormMaterialID = Convert.ToInt32(cbMaterial.SelectedValue);
            Default.type6Define = cbDefine.Checked;
            Default.Save();
            //set this type in cache manager
            var cache = Default.typeFormCache;
            var types = cache.Split("~".ToArray());
            // When type6 entries exist, entries of other types are copied unchanged and each type6
            // entry is rebuilt with getCacheKeyValue, so only keys already stored are refreshed;
            // "type6_A_100" becomes "type6_A_" plus the current tbA text.
            if (FormType1Frame.typeExists(types, "type6"))
            {
                var replacedCache = "";
                foreach (var t in types)
                {
                    if (!t.Contains("type6"))
                    {
                        replacedCache = replacedCache + "~" + t;
                        continue;
                    }
                    var key = t.Split("_".ToArray())[1];
                    var val = getCacheKeyValue(key);
                    replacedCache = replacedCache + "~" + "type6_" + key + "_" + val;
                }
                Default.typeFormCache = replacedCache;
                Default.Save();
            }
            else
            {
                addTypeToCache(cache);
            }
        }

        /// <summary>
        /// Used the first time type6 is cached; writes one entry per key read back by
        /// setFormValueFromCache.
        /// </summary>
        private void addTypeToCache(string cache)
        {
            cache = cache + "~" + "type6_startPos_" + tbStartPos.Text;
            cache = cache + "~" + "type6_frameSpace_" + tbFrameSpace.Text;
            cache = cache + "~" + "type6_frameNum_" + tbFrameNum.Text;
            cache = cache + "~" + "type6_A_" + tbA.Text;
            cache = cache + "~" + "type6_B_" + tbB.Text;
            cache = cache + "~" + "type6_D1_" + tbD1.Text;
            cache = cache + "~" + "type6_D2_" + tbD2.Text;
            cache = cache + "~" + "type6_R1_" + tbR1.Text;
            cache = cache + "~" + "type6_R2_" + tbR2.Text;
            cache = cache + "~" + "type6_R3_" + tbR3.Text;
            cache = cache + "~" + "type6_partThickness_" + tbThickness.Text;
            cache = cache + "~" + "type6_addFlatbarToFrames_" + cbPlaceFB.Checked.ToString();
            cache = cache + "~" + "type6_fbType_" + tbFBType.Text;
            Default.typeFormCache = cache;
            Default.Save();
        }

        /// <summary>
        /// Mirror of setFormValueFromCache; an unknown key yields an empty string.
        /// </summary>
        private string getCacheKeyValue(string key)
        {
            string o = "";
            switch (key)
            {
                case "startPos":
                    o = tbStartPos.Text;
                    break;
                case "frameSpace":
                    o = tbFrameSpace.Text;
                    break;
                case "frameNum":
                    o = tbFrameNum.Text;
                    break;
                case "A":
                    o = tbA.Text;
                    break;
                case "B":
                    o = tbB.Text;
                    break;
                case "D1":
                    o = tbD1.Text;
                    break;
                case "D2":
                    o = tbD2.Text;
                    break;
                case "R1":
                    o = tbR1.Text;
                    break;
                case "R2":
                    o = tbR2.Text;
                    break;
                case "R3":
                    o = tbR3.Text;
                    break;
                case "partThickness":
                    o = tbThickness.Text;
                    break;
                case "addFlatbarToFrames":
                    o = cbPlaceFB.Checked.ToString();
                    break;
                case "fbType":
                    o = tbFBType.Text;
                    break;
            }
            return o;
        }

        /// <summary>
        /// Runs on every close, including the one after Create, so the preview never outlives the
        /// form.
        /// </summary>
        private void FormType6Frame_FormClosing(object sender, FormClosingEventArgs e)
        {
            csFrameConduitHandler.DisableConduit();
            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void pbInfo_Click_1(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        /// <summary>
        /// Fires both when transversal is checked and when it is cleared, so switching either way
        /// lands here.
        /// </summary>
        private void rbTransversal_CheckedChanged(object sender, EventArgs e)
        {
            //update UI
            tbStartPos.Text = "0";
            if (rbTransversal.Checked)
                lblPosDesc.Text = "FrameNumber+Distance";
            else
                lblPosDesc.Text = "Y Axis Position";

            //update conduit
            formInputsChanged(null, null);
        }

        private void cbPlaceFB_CheckedChanged(object sender, EventArgs e)
        {
            // The flatbar type can only be edited while flatbars are to be placed.
            tbFBType.Enabled = cbPlaceFB.Checked;
        }

        private void btnStartPosPt_Click(object sender, EventArgs e)
        {
            GetPoint go = new GetPoint();
            go.SetCommandPrompt("Select start position point");
            go.AcceptNothing(false);
            GetResult res = go.Get();
            if (res == GetResult.Point)
            {
                var p = go.Point();
                // Transversal uses the point's X through GetPositionString to produce a
                // frame-number string; longitudinal uses Y. Convert.ToInt32 rounds to nearest, so
                // Y = 1234.6 gives "1235".
                if (rbTransversal.Checked)
                    tbStartPos.Text = GetPositionString(Convert.ToInt32(p.X));
                else
                    tbStartPos.Text = Convert.ToInt32(p.Y).ToString();
            }
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip toolTip = new ToolTip();

            // Attaches the "User Manual" hint to the info picture.
            toolTip.SetToolTip(this.pbInfo, "User Manual");
        }
    }
}
