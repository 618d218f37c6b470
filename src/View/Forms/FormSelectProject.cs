/*
 * Lists the company's projects, preselects the active one, and on Select makes the chosen project
 * active through setActiveProject. That method copies the project into the persisted settings,
 * clears the active block and resets the form caches only when the project ID changes, saves, and
 * then refreshes the live info text. It is internal and static, so other code can switch projects
 * without opening the form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public partial class FormSelectProject : Form
    {
        private List<ProjectList> projects = new List<ProjectList>();

        public FormSelectProject()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormSelectProject_Load(object sender, EventArgs e)
        {
            // An ID of -1 in the settings means no project is active.
            lblActiveProjectValue.Text = Properties.Settings.Default.activeProjectId == -1 ? "Not Selected" : Properties.Settings.Default.activeproject;

            try
            {
                // If the read fails, the error is logged and an empty list is used, which leads to
                // the "no project" message below.
                projects = repoProject.GetRecordsOfCompany();
            }
            catch (Exception ex)
            {
                csLogger.err("Failed to read the projects from the database!\n" + ex.Message);
                projects = new List<ProjectList>();
            }

            lvProjects.Items.Clear();
            foreach (var project in projects)
            {
                // Columns are name, shipyard ("-" when blank) and creation date as yyyy-MM-dd in
                // invariant culture (empty when missing).
                var item = new ListViewItem(new string[]
                {
                    project.ProjectName,
                    string.IsNullOrWhiteSpace(project.Shipyard) ? "-" : project.Shipyard,
                    project.CreateDate.HasValue ? project.CreateDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : ""
                });
                // The project object is kept on the row, so Select can use it without querying the
                // database again.
                item.Tag = project;
                lvProjects.Items.Add(item);

                // Every row whose ID equals the stored active ID is marked selected, so the
                // current project is preselected.
                if (project.ID == Properties.Settings.Default.activeProjectId)
                    item.Selected = true;
            }

            if (projects.Count == 0)
                csLogger.showMB("There is no project of your company yet. Please create a project first (nsCreateProject)!");
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvProjects.SelectedItems.Count == 0)
            {
                csLogger.showMB("Please select a project!");
                return;
            }

            // Every row has its Tag set when the list is filled, so the cast gives the row's
            // project.
            var project = lvProjects.SelectedItems[0].Tag as ProjectList;
            setActiveProject(project);

            csLogger.log("Active project: " + project.ProjectName);
            Close();
        }

        private void lvProjects_DoubleClick(object sender, EventArgs e)
        {
            btnSelect_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The project must not be null, because its fields are read directly. projectChanged is
        /// computed before the ID is overwritten. Every other project field is refreshed even when
        /// the same project is chosen again. Frame positions are read from the repository on each
        /// call.
        /// </summary>
        internal static void setActiveProject(ProjectList project)
        {
            var settings = Properties.Settings.Default;
            bool projectChanged = settings.activeProjectId != project.ID;

            settings.activeproject = project.ProjectName;
            settings.activeProjectId = project.ID;
            settings.activeProjectShipyard = string.IsNullOrWhiteSpace(project.Shipyard) ? "-" : project.Shipyard;
            settings.mastori = project.Mastori;
            settings.projectLength = project.Lenght;
            settings.projectBeam = project.Beam;
            settings.framespacing = project.FrameSpacing;
            settings.framePositions = repoFrame.GetPositionString(project.ID);

            // Only a different project ID clears the active block to "Not Selected"/-1 and resets
            // the form caches. Choosing the same project again keeps the active block.
            if (projectChanged)
            {
                settings.activeBlock = "Not Selected";
                settings.activeBlockID = -1;
                csFormHandler.ResetCaches();
            }

            settings.Save();

            // Runs after the settings are updated, so the live info text shows the new project.
            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
        }
    }
}
