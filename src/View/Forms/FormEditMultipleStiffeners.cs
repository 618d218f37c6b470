/*
 * Loads the selected stiffener records by their ids and fills each field with the value they all
 * share, or "varies" where they differ. On update, any field left at "varies" is passed through,
 * so each record keeps its own value. The repository update runs first. Only when it succeeds are
 * the Rhino objects rebuilt, with the delete listener switched off. Both handlers read the
 * stiffeners list, so Load must have run before Update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;

namespace TalnoLor.View.Forms
{
    /// <summary>
    /// Edits profile, material, end cuts and extensions of several stiffeners / faceplates at once
    /// (repoStiffener.UpdateMultiple) and rebuilds them. A field left at "varies" keeps each stiffener's own value.
    /// </summary>
    public partial class FormEditMultipleStiffeners : Form
    {
        /// <summary>
        /// Serves as the first item in every combobox and as the marker passed to UpdateMultiple
        /// for a field that should keep its current value.
        /// </summary>
        private const string varies = "varies";
        private readonly ObjRef[] stiffenerRefs;
        /// <summary>
        /// Filled in Load and passed by ref to UpdateMultiple, so the rebuild loop works on
        /// whatever list that call leaves here.
        /// </summary>
        private List<csStiffener> stiffeners = new List<csStiffener>();
        private List<nsMaterial> materials = new List<nsMaterial>();

        public FormEditMultipleStiffeners(ObjRef[] _stiffenerRefs)
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;
            stiffenerRefs = _stiffenerRefs ?? new ObjRef[0];
        }

        private void FormEditMultipleStiffeners_Load(object sender, EventArgs e)
        {
            List<string> ids = csStiffenerHandler.getStiffenerIds(stiffenerRefs).Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
            // Null when no usable ids remain, so the next check covers both "nothing selected" and
            // "no matching records".
            stiffeners = ids.Count == 0 ? null : repoStiffener.getFromIds(ids);
            if (stiffeners == null || stiffeners.Count == 0)
            {
                csLogger.showMB("Selected stiffener(s) not found in database!");
                Close();
                return;
            }

            lblCountValue.Text = stiffeners.Count.ToString();

            // Faceplates (FB wider than high) and stiffeners take different profiles.
            int faceplateCount = stiffeners.Count(r => csStiffenerEditer.IsFaceplate(r.profile));
            var profileTypes = csFormHandler.GetFilteredProfileType(repoProfileType.GetRecords());
            List<string> profiles;
            // For example, with three selected and one faceplate, faceplateCount is 1 and neither
            // branch matches. The list stays empty and the profile combobox is disabled on
            // "varies", so a mixed selection cannot change profile.
            if (faceplateCount == stiffeners.Count)
                profiles = profileTypes.Where(r => csStiffenerEditer.IsFaceplate(r.Name)).Select(r => r.Name).ToList();
            else if (faceplateCount == 0)
                profiles = profileTypes.Where(r => !csStiffenerEditer.IsFaceplate(r.Name)).Select(r => r.Name).ToList();
            else
                profiles = new List<string>();
            // Passing null for an empty list keeps the combobox on "varies" instead of appending a
            // shared profile.
            fillCombobox(cbProfile, profiles, profiles.Count == 0 ? null : commonValue(r => r.profile));
            cbProfile.Enabled = profiles.Count != 0;

            materials = repoMaterial.getAll();
            if (Settings.Default.FilterMaterialLibrary)
            {
                materials = materials.Where(r => Settings.Default.FilterMaterialLibraryList.Contains(r.Name)).ToList();
                // Loading continues after this message; the combobox then holds "varies" plus any
                // shared material name.
                if (materials.Count == 0) csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
            }
            fillCombobox(cbMaterial, materials.Select(r => r.Name).ToList(), commonValue(r => r.Material));

            var cutTypes = csFormHandler.GetFilteredEndTypes(repoStiffenerEndType.GetObjects(false)).Select(r => r.Name).ToList();
            fillCombobox(cbStartCut, cutTypes, commonValue(r => r.startCut));
            fillCombobox(cbEndCut, cutTypes, commonValue(r => r.endCut));

            // Uses invariant formatting so the text round-trips through extensionIsValid.
            // Extensions of 10 and 20 give a null commonValue, which shows as "varies".
            tbStartExtension.Text = commonValue(r => r.startExt.ToString(CultureInfo.InvariantCulture)) ?? varies;
            tbEndExtension.Text = commonValue(r => r.endExt.ToString(CultureInfo.InvariantCulture)) ?? varies;
        }

        /// <summary>
        /// "varies" is always index 0. A current value missing from items, such as a filtered-out
        /// material, is appended so it can still be selected, and a null current selects index 0.
        /// </summary>
        private static void fillCombobox(ComboBox cb, List<string> items, string current)
        {
            cb.Items.Clear();
            cb.Items.Add(varies);
            foreach (string item in items)
                cb.Items.Add(item);

            if (current != null && !cb.Items.Contains(current))
                cb.Items.Add(current);

            int idx = current == null ? -1 : cb.Items.IndexOf(current);
            cb.SelectedIndex = idx < 0 ? 0 : idx;
        }

        // The value shared by all selected stiffeners, or null when it differs.
        private string commonValue(Func<csStiffener, string> getter)
        {
            var values = stiffeners.Select(getter).Distinct().ToList();
            // A single selected stiffener yields one distinct value, so its own values are shown
            // rather than "varies".
            return values.Count == 1 ? values[0] : null;
        }

        /// <summary>
        /// Accepts "varies" case-sensitively after trimming. Otherwise the text is re-emitted in
        /// invariant form, so " 5.0 " becomes "5". "5,0" fails because NumberStyles.Float allows no
        /// thousands separator.
        /// </summary>
        private static bool extensionIsValid(string text, string fieldName, out string value)
        {
            value = text.Trim();
            if (value == varies) return true;

            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double ext))
            {
                csLogger.showMB("Please enter a valid " + fieldName + " value (or '" + varies + "')!");
                return false;
            }
            value = ext.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (!extensionIsValid(tbStartExtension.Text, "start extension", out string startExt)) return;
            if (!extensionIsValid(tbEndExtension.Text, "end extension", out string endExt)) return;

            int materialID = -1;
            string materialName = null;
            // Picking the material the stiffeners already share is not a change, so materialID
            // stays -1.
            if (cbMaterial.Text != varies && cbMaterial.Text != commonValue(r => r.Material))
            {
                var material = materials.FirstOrDefault(r => r.Name == cbMaterial.Text);
                if (material == null)
                {
                    csLogger.showMB("Please select a valid material!");
                    return;
                }
                materialID = material.ID;
                materialName = material.Name;
            }

            // Profile and cut fields are compared only with "varies", so reselecting an existing
            // profile still counts as a change.
            if (cbProfile.Text == varies && cbStartCut.Text == varies && cbEndCut.Text == varies &&
                startExt == varies && endExt == varies && materialID == -1)
            {
                csLogger.showMB("Please choose a value to change!");
                return;
            }

            try
            {
                // If this throws, the method returns before any rebuild and the form stays open.
                repoStiffener.UpdateMultiple(ref stiffeners, cbProfile.Text, cbStartCut.Text, cbEndCut.Text, startExt, endExt, materialID, materialName);
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to update the stiffeners!\n" + ex.Message);
                return;
            }

            // Cleared before the loop because UpdateCutParts runs once after all stiffeners are
            // edited.
            csStiffenerEditer.cutPartIds = new List<string>();
            // Re-enabled after the try/catch, so the listener is restored even when a rebuild
            // throws.
            csEventHandler.setDeleteListener(false);
            try
            {
                foreach (csStiffener stiffener in stiffeners)
                {
                    string stId = stiffener.recID.ToString();
                    // Drops any cached cutout record for this stiffener id before it is rebuilt.
                    if (CmdAddStiffenerCutout.stiffenerRecs.ContainsKey(stId))
                        CmdAddStiffenerCutout.stiffenerRecs.Remove(stId);

                    // A stiffener with no document object is passed Guid.Empty.
                    Guid docId = stiffener.docObj == null ? Guid.Empty : stiffener.docObj.Id;
                    csStiffenerEditer.editStiffener(docId, stiffener);
                }

                csStiffenerEditer.UpdateCutParts();
            }
            catch (Exception ex)
            {
                // A rebuild failure is only logged; the redraw, the count message and Close still
                // follow.
                csLogger.errLog("Stiffener update failed: " + ex.Message);
            }
            csEventHandler.setDeleteListener(true);

            RhinoDoc.ActiveDoc.Views.Redraw();
            csLogger.log(stiffeners.Count + " stiffener(s) updated.");
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
