/*
 * Collects a new project's name, shipyard and main dimensions, builds its frame table from
 * user-entered frame sequences, and on confirmation stores the project row, its frames and the
 * active-project settings. Each sequence is kept as a text row in lvSequence, and UpdateFrameList
 * regenerates every lvFrame row from all sequence rows at once; GetFrameObjects later parses
 * lvFrame back into csFrame objects for saving. In sister mode the constructor stores the source
 * project ID, Load copies that project's dimensions and frames, and the dimension and frame
 * controls are disabled. The direction and first-frame controls refuse changes while any sequence
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using TalnoLor.Logic.Objects;
using TalnoLor.Logic.Extensions;
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Handlers;

namespace TalnoLor
{
    public partial class FormCreateProject : Form
    {
        /// <summary>
        /// Result of the dialog: stays -1 unless a project is created, because Load resets it each
        /// time the form opens.
        /// </summary>
        internal static int newProjID = -1;
        /// <summary>
        /// Static, so the value passed to the constructor is what Load reads; -1 means a normal,
        /// non-sister project.
        /// </summary>
        internal static int createSisterOf = -1;
        internal static string newProjName = "";

        public FormCreateProject(int _createSisterOf = -1)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            createSisterOf = _createSisterOf;
        }
        private void label6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Validates first, then inserts the project, then its frames, then the settings. Frames
        /// are created only after SaveChanges has produced the project ID they are tied to.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!tbFieldsFilled()) return;

            int projId = -1;

            using (steelerEntities db = new steelerEntities())
            {
                // Names only have to be unique within the current company; the same name under
                // another company is allowed.
                var details = db.ProjectList.Where(r => r.ProjectName == tbProjectname.Text & r.CompanyID == csDbConfig.companyCodeID).FirstOrDefault();
                if (details != null)
                {
                    csLogger.showMB("There is already a project with name '" + tbProjectname.Text + "'!");
                    return;
                }

                var result = db.ProjectList.Add(new ProjectList
                {
                    ProjectName = tbProjectname.Text,
                    Shipyard = tbShipyard.Text,
                    Lenght = Double.Parse(tbLength.Text, CultureInfo.InvariantCulture),
                    Beam = Double.Parse(tbBeam.Text, CultureInfo.InvariantCulture),
                    Draught = Double.Parse(tbDraught.Text, CultureInfo.InvariantCulture),
                    Mastori = Double.Parse(tbMastori.Text, CultureInfo.InvariantCulture),
                    HullNumber = null,
                    Number = null,
                    CompanyID = csDbConfig.companyCodeID,
                    CreateDate = DateTime.Now
                });

                // The new row's ID is read only after SaveChanges, which is when the database
                // supplies it.
                db.SaveChanges();
                projId = result.ID;
            }

            List<csFrame> frameObjs = GetFrameObjects();

            repoFrame.Create(frameObjs, projId);
            saveProperties(projId, frameObjs);

            newProjID = projId;
            newProjName = tbProjectname.Text;

            // Clears other forms' cached lists before the success message and Close, so later
            // dialogs start empty for the new project.
            resetFormCaches();

            csLiveInfoTextConduitHandler.UpdateLiveInfoText();
            csLogger.showMB("Project created and selected successfully!");
            Close();
        }

        /// <summary>
        /// Reads the displayed frame table rather than the sequences, so it saves exactly what the
        /// user sees, including frames copied in sister mode.
        /// </summary>
        private List<csFrame> GetFrameObjects()
        {
            List<csFrame> frameObjs = new List<csFrame>();

            for (int i = 0; i < lvFrame.Items.Count; i++)
            {
                // Removes the "FR" prefix that UpdateFrameList and loadFrames add to each number;
                // for example "FR12" becomes "12" before ToNum.
                var num = lvFrame.Items[i].SubItems[0].Text.Replace("FR", "").ToNum();

                var pos = lvFrame.Items[i].SubItems[1].Text.ToNum();

                frameObjs.Add(new csFrame() { NumberV2 = num, Position = pos });
            }

            return frameObjs;
        }

        private void saveProperties(int projId, List<csFrame> frameObjs)
        {
            Properties.Settings.Default.activeproject = tbProjectname.Text;
            Properties.Settings.Default.activeProjectId = projId;
            // A blank or whitespace shipyard is stored as "-" so the setting is never empty.
            Properties.Settings.Default.activeProjectShipyard = string.IsNullOrWhiteSpace(tbShipyard.Text) ? "-" : tbShipyard.Text;
            // A new project has no block yet, so the block name and ID are reset to their
            // unselected values.
            Properties.Settings.Default.activeBlock = "Not Selected";
            Properties.Settings.Default.activeBlockID = -1;
            Properties.Settings.Default.mastori = Double.Parse(tbMastori.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.projectLength = Double.Parse(tbLength.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.projectBeam = Double.Parse(tbBeam.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.framePositions = csFramePositionHandler.getFramePositionsString(frameObjs);

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Replaces static lists and counters held by other forms with empty ones, so nothing they
        /// held for the previously active project is carried over.
        /// </summary>
        private void resetFormCaches()
        {
            FormDefinePart.formMaterials = new List<string>();
            FormDefinePart.formThicknesses = new List<string>();

            EditPart.formBlockCount = 0;
            EditPart.formTypes = new List<string>();

            FormDefineSymmetry.formBlockCount = 0;
            FormDefineSymmetry.formMaterials = new List<string>();
            FormDefineSymmetry.formThicknesses = new List<string>();

            CmdDefinePart.formTypeList = new List<string>();
        }

        /// <summary>
        /// Checks run in a fixed order and only the first failure is reported, so the user fixes
        /// one field at a time.
        /// </summary>
        private bool tbFieldsFilled()
        {
            if (tbProjectname.Text == "")
            {
                csLogger.showMB("Please enter project name !");
                return false;
            }
            else if (tbLength.Text == "")
            {
                csLogger.showMB("Please enter length !");
                return false;
            }
            else if (tbBeam.Text == "")
            {
                csLogger.showMB("Please enter beam !");
                return false;
            }
            else if (tbDraught.Text == "")
            {
                csLogger.showMB("Please enter draught !");
                return false;
            }
            else if (tbMastori.Text == "")
            {
                csLogger.showMB("Please enter midship !");
                return false;
            }
            else if (Regex.Matches(tbLength.Text, "[a-zA-Z]").Count > 0)
            {
                csLogger.showMB("Please delete letter(s) from length field!");
                return false;
            }
            else if (Regex.Matches(tbBeam.Text, "[a-zA-Z]").Count > 0)
            {
                csLogger.showMB("Please delete letter(s) from beam field!");
                return false;
            }
            else if (Regex.Matches(tbDraught.Text, "[a-zA-Z]").Count > 0)
            {
                csLogger.showMB("Please delete letter(s) from draught field!");
                return false;
            }
            else if (Regex.Matches(tbMastori.Text, "[a-zA-Z]").Count > 0)
            {
                csLogger.showMB("Please delete letter(s) from midship field!");
                return false;
            }
            else if (lvFrame.Items.Count == 0)
            {
                csLogger.showMB("Please add frame positions for the project!");
                return false;
            }
            else
            {
                double midshipValue, parsedValue;
                // Uses the same invariant culture and thousands-separator styles as the later
                // Double.Parse calls, so "1,500" passes here and parses to 1500 there.
                // Short-circuit evaluation means midshipValue is only read after all four parses
                // succeed.
                if (!Double.TryParse(tbLength.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue)
                    || !Double.TryParse(tbBeam.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue)
                    || !Double.TryParse(tbDraught.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedValue)
                    || !Double.TryParse(tbMastori.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out midshipValue))
                {
                    csLogger.showMB("Please enter valid numbers in length, beam, draught and midship fields!");
                    return false;
                }
                // Midship is in millimetres, so a small value such as 50 is likely a metre figure;
                // the user must confirm it or go back.
                if (midshipValue < 100)
                {
                    var result = csLogger.ask($"Midship field's metric is mm. Do you want to enter Midship value as { midshipValue } mm?");
                    if (result != DialogResult.Yes) return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Clears the static results first so a dialog closed without creating a project reports -1
        /// and an empty name.
        /// </summary>
        private void CreateProjectForm_Load(object sender, EventArgs e)
        {
            newProjID = -1;
            newProjName = "";

            if (createSisterOf != -1)
            {
                arrangeFormForSisterProject();
                var refProject = repoProject.GetRecord(createSisterOf);

                loadFields(refProject);
                loadFrames(refProject);
            }
        }

        /// <summary>
        /// Copies the source project's frames directly into lvFrame; no sequence rows are created,
        /// so the frame table cannot be rebuilt or edited here.
        /// </summary>
        private void loadFrames(ProjectList refProject)
        {
            List<SteelerFrame> refFrmList = repoFrame.GetRecords(refProject.ID);
            lvFrame.Items.Clear();

            foreach (var frame in refFrmList)
            {
                // Prefers NumberV2 and falls back to the older Number field when NumberV2 is null.
                var number = frame.NumberV2 == null ? frame.Number : (double)frame.NumberV2;
                lvFrame.Items.Add(new ListViewItem(new string[] { "FR" + number.ToStr(), frame.Position.ToString(CultureInfo.InvariantCulture) }));
            }

            var lastItem = refFrmList.Last();
            // Sets the next sequence start to the last copied frame number, using the same
            // NumberV2-then-Number choice as above.
            tbFRSeqStart.Text = lastItem.NumberV2 == null ? lastItem.Number.ToStr() : lastItem.NumberV2.Value.ToStr();
            tbFRSeqEnd.Text = "";
            tbFRSeqSpacing.Text = "";
        }

        private void loadFields(ProjectList refProject)
        {
            tbLength.Text = refProject.Lenght.ToString(CultureInfo.InvariantCulture);
            tbBeam.Text = refProject.Beam.ToString(CultureInfo.InvariantCulture);
            tbDraught.Text = refProject.Draught.ToString(CultureInfo.InvariantCulture);
            tbMastori.Text = refProject.Mastori.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Locks the dimensions and the whole frame management group so the sister project keeps
        /// the source project's hull data.
        /// </summary>
        private void arrangeFormForSisterProject()
        {
            this.Text = "Create Sister Project of '" + Properties.Settings.Default.activeproject + "'";
            groupBox1.Enabled = false;
            tbLength.Enabled = false;
            tbBeam.Enabled = false;
            tbDraught.Enabled = false;
            tbMastori.Enabled = false;
        }

        private void cbShipyard_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the user manual in an external browser process.
        /// </summary>
        private void pbInfo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.vendor.example/books/steeler-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip ToolTip1 = new System.Windows.Forms.ToolTip();
            ToolTip1.SetToolTip(this.pbInfo, "User Manual");
        }

        /// <summary>
        /// After a valid sequence is added, its end becomes the next sequence's start, so sequences
        /// chain without gaps.
        /// </summary>
        private void btnAddFRSeq_Click(object sender, EventArgs e)
        {
            var frameSeq = GetFrameSequenceObject();
            if (!frameSeq.isValid) return;

            lvSequence.Items.Add(new ListViewItem(new string[] {
                frameSeq.startFrameNumber.ToStr(),
                frameSeq.endFrameNumber.ToStr(),
                frameSeq.spacing.ToStr(),
                frameSeq.Step.ToStr()
            }));

            UpdateFrameList();

            tbFRSeqStart.Text = tbFRSeqEnd.Text;
            tbFRSeqEnd.Text = "";
            tbFRSeqSpacing.Text = "";
        }

        /// <summary>
        /// Regenerates the full frame list from every sequence row, carrying the running position
        /// from one sequence to the next.
        /// </summary>
        private void UpdateFrameList()
        {
            var startPos = tbFirstFRPosition.Text.ToNum();

            lvFrame.Items.Clear();
            for (int i = 0; i < lvSequence.Items.Count; i++)
            {
                var seqStart = lvSequence.Items[i].SubItems[0].Text.ToNum();
                var seqEnd = lvSequence.Items[i].SubItems[1].Text.ToNum();
                var seqSpacing = lvSequence.Items[i].SubItems[2].Text.ToNum();
                var seqStep = lvSequence.Items[i].SubItems[3].Text.ToNum();

                // The spacing column always holds the entered value, and negative position
                // direction is applied only here, at generation time.
                if (rbFrPositionIncNeg.Checked) seqSpacing = -seqSpacing;

                double j = 0;
                // Number of steps between start and end. Convert.ToInt32 rounds to nearest even
                // rather than truncating: start 0, end 5, step 2 gives 2.5, which becomes 2.
                int count = Convert.ToInt32(Math.Abs(seqEnd - seqStart) / seqStep);

                var iterFRNum = seqStart;
                // Sequences after the first begin one step past their start, because that start
                // frame was already emitted as the previous sequence's last frame.
                if (i != 0)
                {
                    j = 1;
                    if (rbFrNumIncPos.Checked)
                    {
                        iterFRNum += seqStep;
                    }
                    else
                    {
                        iterFRNum -= seqStep;
                    }
                }

                // Worked example with first position 0 and positive directions: sequence 0 to 3,
                // spacing 600, step 1 gives count 3 and FR0 at 0, FR1 at 600, FR2 at 1200, FR3 at
                // 1800. A following sequence 3 to 5, spacing 700 starts at j 1 and gives FR4 at
                // 2500 and FR5 at 3200.
                while (j <= count)
                {
                    lvFrame.Items.Add(new ListViewItem(new string[] { "FR" + iterFRNum.ToStr(), (startPos + seqSpacing * j).ToStr() }));

                    if (rbFrNumIncPos.Checked)
                    {
                        iterFRNum += seqStep;
                    }
                    else
                    {
                        iterFRNum -= seqStep;
                    }

                    j++;
                }


                // Moves the base position to this sequence's last frame, which is the position j 0
                // would have in the next sequence.
                startPos += seqSpacing * count;
            }
        }

        /// <summary>
        /// Returns the freshly constructed object, without isValid set to true, on any failure,
        /// after showing a message; callers must check isValid before using the values.
        /// </summary>
        private csFrameSequence GetFrameSequenceObject()
        {
            csFrameSequence frmSeqObj = new csFrameSequence();

            double startNum;
            try
            {
                startNum = tbFRSeqStart.Text.ToNum();

                if (double.IsNaN(startNum))
                {
                    csLogger.showMB("Please enter valid frame start number for the sequence!");
                    return frmSeqObj;
                }
            }
            catch
            {
                csLogger.showMB("Please enter valid frame start number for the sequence!");
                return frmSeqObj;
            }

            double endNum;
            try
            {
                endNum = tbFRSeqEnd.Text.ToNum();

                if (double.IsNaN(endNum))
                {
                    csLogger.showMB("Please enter valid frame end number for the sequence!");
                    return frmSeqObj;
                }
            }
            catch
            {
                csLogger.showMB("Please enter valid frame end number for the sequence!");
                return frmSeqObj;
            }

            double step;
            try
            {
                step = tbFrameNumberStep.Text.ToNum();

                // Zero is refused because UpdateFrameList divides the frame range by the step.
                if (double.IsNaN(step) || step == 0)
                {
                    csLogger.showMB("Please enter valid frame number step for the sequence!");
                    return frmSeqObj;
                }
            }
            catch
            {
                csLogger.showMB("Please enter valid frame number step for the sequence!");
                return frmSeqObj;
            }

            double spacing;
            try
            {
                // Spacing is parsed with invariant Double.Parse, so an empty or non-numeric field
                // goes to the catch and is reported.
                spacing = Double.Parse(tbFRSeqSpacing.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.showMB("Please enter valid frame spacing value for the sequence!");
                return frmSeqObj;
            }

            // End must lie strictly in the chosen numbering direction: with positive numbering,
            // start 10 and end 10 is rejected, and so is end 8.
            if (rbFrNumIncPos.Checked)
            {
                if (endNum <= startNum)
                {
                    csLogger.showMB("Since positive incrementation selected for the frame numbers, End frame number must be greater than start frame number!");
                    return frmSeqObj;
                }
            }
            else
            {
                if (endNum >= startNum)
                {
                    csLogger.showMB("Since negative incrementation selected for the frame numbers, End frame number must be lesser than start frame number!");
                    return frmSeqObj;
                }
            }


            frmSeqObj = new csFrameSequence()
            {
                isValid = true,
                startFrameNumber = startNum,
                endFrameNumber = endNum,
                spacing = spacing,
                Step = step,
            };


            return frmSeqObj;
        }

        /// <summary>
        /// Clears both lists and restarts the next sequence at the first frame number.
        /// </summary>
        private void btnCleanSeqs_Click(object sender, EventArgs e)
        {
            lvFrame.Items.Clear();
            lvSequence.Items.Clear();

            tbFRSeqStart.Text = tbFirstFRNum.Text;
        }

        /// <summary>
        /// While sequences exist the first frame number is locked: the text is put back to the
        /// first sequence's start.
        /// </summary>
        private void tbFirstFRNum_TextChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.showMB("Please clean sequences first!");
                // The handler is detached while the old text is restored so that assignment does
                // not raise this event again.
                tbFirstFRNum.TextChanged -= tbFirstFRNum_TextChanged;
                // The first sequence's start column holds the first frame number, so restoring
                // from it puts the field back to the value the sequences were built from.
                tbFirstFRNum.Text = lvSequence.Items[0].SubItems[0].Text;
                tbFirstFRNum.TextChanged += tbFirstFRNum_TextChanged;
            }
            else
            {
                // With no sequences, the next sequence simply starts at the new first frame
                // number.
                tbFRSeqStart.Text = tbFirstFRNum.Text;
            }
        }

        /// <summary>
        /// Changing numbering direction would invalidate existing sequences, so the change is
        /// undone and the other radio button is set to match.
        /// </summary>
        private void rbFrNumIncPos_CheckedChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.showMB("Please clean sequences first!");
                rbFrNumIncPos.CheckedChanged -= rbFrNumIncPos_CheckedChanged;
                rbFrNumIncPos.Checked = !rbFrNumIncPos.Checked;
                rbFrNumIncNeg.Checked = !rbFrNumIncPos.Checked;
                rbFrNumIncPos.CheckedChanged += rbFrNumIncPos_CheckedChanged;
            }
        }

        /// <summary>
        /// Same guard for the position direction, which UpdateFrameList applies to every sequence's
        /// spacing.
        /// </summary>
        private void rbFrPositionIncPos_CheckedChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.showMB("Please clean sequences first!");
                rbFrPositionIncPos.CheckedChanged -= rbFrPositionIncPos_CheckedChanged;
                rbFrPositionIncPos.Checked = !rbFrPositionIncPos.Checked;
                rbFrPositionIncNeg.Checked = !rbFrPositionIncPos.Checked;
                rbFrPositionIncPos.CheckedChanged += rbFrPositionIncPos_CheckedChanged;
            }
        }

        /// <summary>
        /// The first position is restored from the first frame's position column, which
        /// UpdateFrameList wrote from this field.
        /// </summary>
        private void tbFirstFRPosition_TextChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.showMB("Please clean sequences first!");
                tbFirstFRPosition.TextChanged -= tbFirstFRPosition_TextChanged;
                tbFirstFRPosition.Text = lvFrame.Items[0].SubItems[1].Text;
                tbFirstFRPosition.TextChanged += tbFirstFRPosition_TextChanged;
            }
        }

        /// <summary>
        /// Removes only the most recent sequence and rebuilds the frames from those left.
        /// </summary>
        private void btnCleanLast_Click(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count == 0) return;

            lvSequence.Items.RemoveAt(lvSequence.Items.Count - 1);
            UpdateFrameList();

            // The next start falls back to the first frame number when nothing is left, otherwise
            // to the end column of the new last sequence.
            if (lvSequence.Items.Count == 0)
                tbFRSeqStart.Text = tbFirstFRNum.Text;
            else
                tbFRSeqStart.Text = lvSequence.Items[lvSequence.Items.Count -1].SubItems[1].Text;
            tbFRSeqEnd.Text = "";
            tbFRSeqSpacing.Text = "";
        }
    }
}
