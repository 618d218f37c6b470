/*
 * Takes two parallel lists from the caller: profiles[i] is the profile of stiffeners[i]. It shows
 * the distinct profiles and, on Select, selects every stiffener whose profile is chosen. Selecting
 * does not close the window, so the user can make several selections before pressing Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    /// <summary>
    /// Select stiffeners by profile: lists the profiles of the document's defined stiffeners (given by nsSelStiffeners)
    /// and selects the stiffeners of the chosen profile(s).
    /// </summary>
    public partial class FormSelStiffeners : Form
    {
        private readonly List<RhinoObject> stiffeners;
        private readonly List<string> profiles;

        public FormSelStiffeners(List<RhinoObject> _stiffeners, List<string> _profiles)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            // Null lists become empty, and null profiles become "Not Defined", so they can be
            // listed and matched like any other label.
            stiffeners = _stiffeners ?? new List<RhinoObject>();
            profiles = (_profiles ?? new List<string>()).Select(r => r ?? "Not Defined").ToList();
        }

        private void FormSelStiffeners_Load(object sender, EventArgs e)
        {
            lbProfile.Items.Clear();
            // Duplicates are dropped before the entries are added, and turning on Sorted then
            // orders them.
            foreach (string profile in profiles.Distinct())
                lbProfile.Items.Add(profile);
            lbProfile.Sorted = true;

            // Counts the stiffeners passed in, not the distinct profiles.
            lblCount.Text = stiffeners.Count + " stiffener(s)";
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lbProfile.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select profile(s)!");
                return;
            }

            var selProfiles = new HashSet<string>(lbProfile.SelectedItems.Cast<object>().Select(r => r.ToString()));
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();

            int count = 0;
            // The loop stops at the shorter list, so lists of different lengths do not throw. For
            // example, with 5 stiffeners and 4 profiles the fifth stiffener can never be selected.
            for (int i = 0; i < stiffeners.Count && i < profiles.Count; i++)
            {
                if (!selProfiles.Contains(profiles[i])) continue;
                if (doc.Objects.Select(stiffeners[i].Id, true, true)) count++;
            }

            doc.Views.Redraw();
            // There is no Close here, unlike the other selection forms, so the window stays open
            // for the next selection.
            csLogger.log(count + " stiffener(s) selected.");
        }

        private void lbProfile_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
