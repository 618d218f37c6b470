/*
 * Dialog for listing, adding, deleting and activating the blocks of the active project. loadBlocks
 * fills the blocks list and the list box together, so a list box index is also an index into
 * blocks. The active block is kept in the user settings as a name and an ID, with -1 for none; it
 * is saved at once and shown in the live info text. Adding and deleting each open their own
 * steelerEntities context and reload the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public partial class FormBlockManager : Form
    {
        /// <summary>
        /// Kept in the same order as the lbBlocks items; getSelectedBlock relies on this.
        /// </summary>
        private List<nsBlock> blocks = new List<nsBlock>();

        public FormBlockManager()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormBlockManager_Load(object sender, EventArgs e)
        {
            // Without an active project there are no blocks to show, so the dialog closes at once.
            if (Properties.Settings.Default.activeProjectId == -1)
            {
                csLogger.showMB("Please select a project first!");
                Close();
                return;
            }

            lblProjectValue.Text = Properties.Settings.Default.activeproject;
            loadBlocks();
        }

        private void loadBlocks()
        {
            try
            {
                blocks = repoBlock.getProjectBlocks(Properties.Settings.Default.activeProjectId);
            }
            catch (Exception ex)
            {
                // On a read failure the list is shown empty rather than keeping the blocks from
                // the last load.
                csLogger.err("Failed to read the blocks from the database!\n" + ex.Message);
                blocks = new List<nsBlock>();
            }

            lbBlocks.Items.Clear();
            foreach (var block in blocks)
            {
                lbBlocks.Items.Add(block.Name);
                // The active block is preselected when it belongs to this project.
                if (block.ID == Properties.Settings.Default.activeBlockID)
                    lbBlocks.SelectedIndex = lbBlocks.Items.Count - 1;
            }

            lblActiveBlockValue.Text = Properties.Settings.Default.activeBlockID == -1 ? "Not Selected" : Properties.Settings.Default.activeBlock;
        }

        private nsBlock getSelectedBlock()
        {
            // Returns null when nothing is selected or the index is beyond the loaded blocks.
            if (lbBlocks.SelectedIndex < 0 || lbBlocks.SelectedIndex >= blocks.Count)
                return null;
            return blocks[lbBlocks.SelectedIndex];
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = tbBlockName.Text.Trim();
            if (name == "")
            {
                csLogger.showMB("Please enter block name!");
                return;
            }

            int projectId = Properties.Settings.Default.activeProjectId;
            int newId;
            using (steelerEntities db = new steelerEntities())
            {
                // Block names must be unique within the project, and this is checked before the
                // insert.
                if (db.nsBlock.Any(r => r.ProjectID == projectId && r.Name == name))
                {
                    csLogger.showMB("There is already a block with name '" + name + "' in this project!");
                    return;
                }

                var rec = db.nsBlock.Add(new nsBlock { Name = name, ProjectID = projectId });
                db.SaveChanges();
                // SaveChanges fills in the new record's ID, which is used below to select the
                // block after the reload.
                newId = rec.ID;
            }

            tbBlockName.Text = "";
            loadBlocks();

            // Selecting the new block overrides the preselection of the active block made by
            // loadBlocks.
            for (int i = 0; i < blocks.Count; i++)
                if (blocks[i].ID == newId)
                    lbBlocks.SelectedIndex = i;

            // first block of the project becomes the active one
            if (Properties.Settings.Default.activeBlockID == -1)
                setActiveBlock(getSelectedBlock());
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            var block = getSelectedBlock();
            if (block == null)
            {
                csLogger.showMB("Please select a block!");
                return;
            }

            int projectId = Properties.Settings.Default.activeProjectId;
            using (steelerEntities db = new steelerEntities())
            {
                // Parts refer to a block by its name in BlockNo, and profiles by its ID; either
                // kind of reference prevents the delete.
                bool hasParts = db.PartList.Any(r => r.ProjectID == projectId && r.BlockNo == block.Name);
                bool hasProfiles = db.Profile.Any(r => r.BlockID == block.ID);
                if (hasParts || hasProfiles)
                {
                    csLogger.showMB("Block '" + block.Name + "' has defined parts or profiles, it can not be deleted!");
                    return;
                }

                if (csLogger.ask("Block '" + block.Name + "' will be deleted. Do you want to continue?") != DialogResult.Yes)
                    return;

                var rec = db.nsBlock.FirstOrDefault(r => r.ID == block.ID);
                // The record may already be gone from the database, in which case nothing is
                // removed.
                if (rec != null)
                {
                    db.nsBlock.Remove(rec);
                    db.SaveChanges();
                }
            }

            // Deleting the active block also clears the stored active block and refreshes the live
            // info text.
            if (Properties.Settings.Default.activeBlockID == block.ID)
            {
                Properties.Settings.Default.activeBlock = "Not Selected";
                Properties.Settings.Default.activeBlockID = -1;
                Properties.Settings.Default.Save();
                csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            }

            loadBlocks();
        }

        private void btnSetActive_Click(object sender, EventArgs e)
        {
            var block = getSelectedBlock();
            if (block == null)
            {
                csLogger.showMB("Please select a block!");
                return;
            }

            // Activating a block also closes the dialog.
            setActiveBlock(block);
            Close();
        }

        private void lbBlocks_DoubleClick(object sender, EventArgs e)
        {
            btnSetActive_Click(sender, e);
        }

        private void tbBlockName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnAdd_Click(sender, e);
                // Stops the Enter key from being processed further by the text box after the add.
                e.SuppressKeyPress = true;
            }
        }

        private void setActiveBlock(nsBlock block)
        {
            // A null block, as from an empty selection, changes nothing.
            if (block == null) return;

            Properties.Settings.Default.activeBlock = block.Name;
            Properties.Settings.Default.activeBlockID = block.ID;
            Properties.Settings.Default.Save();

            lblActiveBlockValue.Text = block.Name;
            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            csLogger.log("Active block: " + block.Name);
        }
    }
}
