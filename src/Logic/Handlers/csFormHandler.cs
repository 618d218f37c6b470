/*
 * Static helpers for the Windows Forms dialogs. They create labels, check boxes and text boxes
 * with change handlers attached, and bring an already open form forward, centered on the screen
 * under the cursor. They also paint group boxes by hand, close the profile and stiffener editing
 * forms, and filter end types, materials and profile types by name lists from the saved settings.
 * State is shared outside the class: Settings.Default supplies the filters and the active project
 * and block, and static fields on other forms are reset or replaced here.
 */
using TalnoLor.DataAccessLayer;
using TalnoLor.Logic.Objects;
using TalnoLor.Properties;
using TalnoLor.View.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace TalnoLor.Logic.Handlers
{
    class csFormHandler
    {
        /// <summary>
        /// Adds an auto-sized label to the form's top-level controls; no event handler is attached.
        /// </summary>
        internal static void AddLabel(string name, string text, Point point, Form form)
        {
            var newLabel = new Label();
            newLabel.AutoSize = true;
            newLabel.Location = point;
            newLabel.Name = name;
            newLabel.Text = text;
            form.Controls.Add(newLabel);
        }

        /// <summary>
        /// Checked is set before the handler is subscribed, so applying the initial state does not
        /// raise CheckedChanged. Right-to-left layout is the default, which places the box on the
        /// right of its text.
        /// </summary>
        internal static void AddCheckBox(string name, string text, Point point, Form form, EventHandler handler, bool isChecked = false, bool isRightToLeft = true)
        {
            var newcheckBox = new CheckBox();
            newcheckBox.RightToLeft = isRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            newcheckBox.AutoSize = true;
            newcheckBox.Location = point;
            newcheckBox.Name = name;
            newcheckBox.Text = text;
            newcheckBox.Checked = isChecked;
            form.Controls.Add(newcheckBox);
            newcheckBox.CheckedChanged += handler;
        }
        
        /// <summary>
        /// Same steps as the Form overload, but the check box is added to a tab page.
        /// </summary>
        internal static void AddCheckBox(string name, string text, Point point, TabPage form, EventHandler handler, bool isChecked = false, bool isRightToLeft = true)
        {
            var newcheckBox = new CheckBox();
            newcheckBox.RightToLeft = isRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            newcheckBox.AutoSize = true;
            newcheckBox.Location = point;
            newcheckBox.Name = name;
            newcheckBox.Text = text;
            newcheckBox.Checked = isChecked;
            form.Controls.Add(newcheckBox);
            newcheckBox.CheckedChanged += handler;
        }

        /// <summary>
        /// The value is written with the invariant culture, so 2.5 shows as "2.5" even where the
        /// local decimal separator is a comma. TextChanged is subscribed only after Text is set, so
        /// the initial value does not call the handler.
        /// </summary>
        internal static void AddTextbox(string name, double val, int width, int height, System.Drawing.Point point, Form form, EventHandler handler)
        {
            var newTextBox = new TextBox();
            newTextBox.Location = point;
            newTextBox.Name = name;
            newTextBox.Text = val.ToString(CultureInfo.InvariantCulture);
            newTextBox.Size = new Size(width, height);
            form.Controls.Add(newTextBox);
            newTextBox.TextChanged += handler;
        }

        /// <summary>
        /// Tab page counterpart of the Form overload above, with the same culture and handler
        /// order.
        /// </summary>
        internal static void AddTextbox(string name, double val, int width, int height, System.Drawing.Point point, TabPage form, EventHandler handler)
        {
            var newTextBox = new TextBox();
            newTextBox.Location = point;
            newTextBox.Name = name;
            newTextBox.Text = val.ToString(CultureInfo.InvariantCulture);
            newTextBox.Size = new Size(width, height);
            form.Controls.Add(newTextBox);
            newTextBox.TextChanged += handler;
        }

        /// <summary>
        /// Sets doReturn to true only when a form with this name is open and not disposed, after
        /// bringing that form forward, so callers can skip creating a second instance. When no such
        /// form exists, nothing changes and doReturn stays false.
        /// </summary>
        internal static void CheckOpenForm(string formName, out bool doReturn)
        {
            doReturn = false;
            if (Application.OpenForms[formName] != null && !Application.OpenForms[formName].IsDisposed) // under Mono a form closed in its Load stays listed
            {
                Screen mypoint = Screen.PrimaryScreen;

                // Picks the first screen whose bounds intersect a 10 by 10 square at the cursor;
                // if none does, the primary screen is kept.
                foreach (Screen screen in Screen.AllScreens)
                    if (screen.Bounds.IntersectsWith(new System.Drawing.Rectangle(Cursor.Position, new System.Drawing.Size(10, 10))))
                    {
                        mypoint = screen;
                        break;
                    }

                // Centers using the form's preferred size: on a screen at X 1920 with width 1920
                // and a preferred width of 800, x is 1920 + (1920 - 800) / 2 = 2480.
                int x_form = mypoint.Bounds.X + (mypoint.Bounds.Width - Application.OpenForms[formName].PreferredSize.Width) / 2;
                int y_form = mypoint.Bounds.Y + (mypoint.Bounds.Height - Application.OpenForms[formName].PreferredSize.Height) / 2;
                Application.OpenForms[formName].Location = new Point(x_form, y_form);

                // Restores a minimized form, and sets TopMost so it stays above other windows
                // after this call.
                Application.OpenForms[formName].WindowState = FormWindowState.Normal;
                Application.OpenForms[formName].BringToFront();
                Application.OpenForms[formName].TopMost = true;
                Application.OpenForms[formName].Focus();
                doReturn = true;
                return;
            }

        }

        /// <summary>
        /// Paints a group box caption and a one-pixel border in the given colors; does nothing when
        /// box is null.
        /// </summary>
        internal static void DrawGroupBox(GroupBox box, System.Drawing.Graphics g, Color textColor, Color borderColor, Color backColor)
        {
            if (box != null)
            {
                // The whole surface of g is first cleared to backColor, so anything painted on it
                // earlier is replaced.
                Brush textBrush = new SolidBrush(textColor);
                Brush borderBrush = new SolidBrush(borderColor);
                Pen borderPen = new Pen(borderBrush);
                // The caption size sets both the border's vertical offset and the gap in its top
                // edge. The top line runs from the left edge to Padding.Left, then again from
                // Padding.Left plus the text width to the right edge.
                SizeF strSize = g.MeasureString(box.Text, box.Font);
                // The rectangle starts half a caption height down, so the top edge passes through
                // the caption's middle; for a 14 pixel caption it starts at Y 7. Width and height
                // lose one so the right and bottom lines fall inside the client area.
                Rectangle rect = new Rectangle(box.ClientRectangle.X,
                                               box.ClientRectangle.Y + (int)(strSize.Height / 2),
                                               box.ClientRectangle.Width - 1,
                                               box.ClientRectangle.Height - (int)(strSize.Height / 2) - 1);

                // Clear text and border
                g.Clear(backColor);

                // Draw text
                g.DrawString(box.Text, box.Font, textBrush, box.Padding.Left, 0);

                // Drawing Border
                //Left
                g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Y + rect.Height));
                //Right
                g.DrawLine(borderPen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width,
                                                                           rect.Y + rect.Height));
                //Bottom
                g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width,
                                                                   rect.Y + rect.Height));
                //Top1
                g.DrawLine(borderPen, new Point(rect.X, rect.Y), new Point(rect.X + box.Padding.Left, rect.Y));
                //Top2
                g.DrawLine(borderPen, new Point(rect.X + box.Padding.Left + (int)(strSize.Width), rect.Y), new Point(rect.X + rect.Width, rect.Y));
            }
        }

        /// <summary>
        /// Closes every open instance of four forms, matched by Name. Each name is checked first
        /// and handled in its own try with an empty catch, so an error in one group does not stop
        /// the others.
        /// </summary>
        internal static void CloseProfileRelatedForms()
        {
            if (Application.OpenForms["FormPlaceStiffeners"] != null)
            {
                try
                {
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        if (Application.OpenForms[i].Name == "FormPlaceStiffeners")
                            Application.OpenForms[i].Close();
                    }

                    // After the stiffener placement forms are closed, a new instance is stored in
                    // CmdAddStiffeners.form.
                    CmdAddStiffeners.form = new FormPlaceStiffeners();
                }
                catch
                {
                }
            }
            if (Application.OpenForms["FormEditStiffener"] != null)
            {
                try
                {
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        if (Application.OpenForms[i].Name == "FormEditStiffener")
                            Application.OpenForms[i].Close();
                    }
                }
                catch
                {
                }
            }
            if (Application.OpenForms["FormAddProfile"] != null)
            {
                try
                {
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        if (Application.OpenForms[i].Name == "FormAddProfile")
                            Application.OpenForms[i].Close();
                    }
                }
                catch
                {
                }
            }
            if (Application.OpenForms["FormEditProfile"] != null)
            {
                try
                {
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        if (Application.OpenForms[i].Name == "FormEditProfile")
                            Application.OpenForms[i].Close();
                    }
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// When filtering is off, this returns a new copy of endTypes. When filtering is on and
        /// nothing matches, it returns endTypes itself rather than an empty list.
        /// </summary>
        internal static List<csStiffenerEndType> GetFilteredEndTypes(List<csStiffenerEndType> endTypes)
        {
            var returnObject = new List<csStiffenerEndType>(endTypes);
            if (Settings.Default.FilterEndTypeLibrary)
            {
                if (Settings.Default.FilterEndTypeLibraryType == "All")
                {
                    // Names are matched against a comma-terminated list: the setting "A,B,"
                    // becomes ",A,B,", which contains ",B," but not ",AB,".
                    returnObject = endTypes.Where(r => ("," + Settings.Default.FilterEndTypeLibraryList).Contains("," + r.Name + ",")).ToList();
                    if (returnObject.Count == 0)
                        returnObject = endTypes;
                }
                else
                {
                    // Otherwise the filter comes from a combined list in which each project and
                    // block pair keeps its names between #project_block_Start# and
                    // #project_block_End# markers.
                    var filterEndTypes = Settings.Default.FilterEndTypeLibraryProjBlockList;
                    var project = Settings.Default.activeproject;
                    var block = Settings.Default.activeBlock;
                    // Taking the last piece after the start marker, then the first piece before
                    // the end marker, extracts the active pair's section: for P and B,
                    // "#P_B_Start#:X:Y:#P_B_End#" yields ":X:Y:".
                    filterEndTypes = filterEndTypes.Split(new string[] { "#" + project + "_" + block + "_Start#" }, StringSplitOptions.None).Last();
                    filterEndTypes = filterEndTypes.Split(new string[] { "#" + project + "_" + block + "_End#" }, StringSplitOptions.None).First();
                    // Without a start marker the splits return the whole setting, so the section
                    // is cleared. An empty section matches nothing, and the unfiltered list is
                    // used.
                    if (!Settings.Default.FilterEndTypeLibraryProjBlockList.Contains("#" + project + "_" + block + "_Start#")) filterEndTypes = "";

                    // Here names are colon-delimited: ":" + ":X:Y:" gives "::X:Y:", which contains
                    // ":X:" and ":Y:".
                    returnObject = endTypes.Where(r => (":" + filterEndTypes).Contains(":" + r.Name + ":")).ToList();
                    if (returnObject.Count == 0)
                        returnObject = endTypes;
                }
            }
            return returnObject;
        }

        /// <summary>
        /// Binds the combo box to all materials, optionally filtered by the comma-terminated
        /// material list, and selects the entry whose ID equals materialID.
        /// </summary>
        internal static void LoadMaterialComboboxAndApplyCache(ref ComboBox cbMaterial, int materialID) 
        {
            List<nsMaterial> materials = repoMaterial.getAll();

            if (Settings.Default.FilterMaterialLibrary)
            {
                materials = materials.Where(r => ("," + Settings.Default.FilterMaterialLibraryList).Contains("," + r.Name + ",")).ToList();
                // An empty filtered list only triggers a message; the combo box is still bound to
                // it and has no items.
                if (materials.Count == 0)
                    csLogger.showMB("Please add a material to filtered list or uncheck material filter in the Library Manager!");
            }
           
            cbMaterial.DataSource = materials;
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";

            // Items are nsMaterial objects because the box is bound to the material list. The
            // first matching ID is selected and the method returns; with no match, the selection
            // made by binding is left as is.
            for (int i = 0; i < cbMaterial.Items.Count; i++)
            {
                if ((cbMaterial.Items[i] as nsMaterial).ID == materialID)
                {
                    cbMaterial.SelectedIndex = i;
                    return;
                }
            }

        }

        /// <summary>
        /// Replaces the static thickness and material string lists on the part and symmetry forms
        /// with new empty lists.
        /// </summary>
        internal static void ResetCaches()
        {
            FormDefinePart.formThicknesses = new List<string>();
            FormDefinePart.formMaterials = new List<string>();
            FormDefineSymmetry.formMaterials = new List<string>();
            FormDefineSymmetry.formThicknesses = new List<string>();
        }

        internal static List<ProfileTypes> GetFilteredProfileType(List<ProfileTypes> profileTypes)
        {
            // unsupported profiles
            profileTypes = profileTypes.Where(r => !r.Type.Contains("Round Pipe") & !r.Type.Contains("U Profile")).ToList();
            // This filter is a plain substring test: a type is kept when its Name appears anywhere
            // in the setting string, with no separators checked. If nothing remains, a message is
            // shown and the empty list is returned.
            if (Settings.Default.FilterProfileLibrary)
            {
                profileTypes = profileTypes.Where(r => Settings.Default.FilterProfileLibraryList.Contains(r.Name)).ToList();
                if (profileTypes.Count == 0)
                    csLogger.showMB("Please add a profile type to filtered list or uncheck profile filter!");
            }
            return profileTypes;
        }

        internal static void ShowEndCutList()
        {
            // ShowDialog is modal, so this call returns only after the image form is closed.
            var formImage = new FormImage();
            formImage.TopMost = true;
            formImage.BringToFront();
            formImage.ShowDialog();
        }

        internal static void WarnIfRhinoIsNotEnglish()
        {
            // Converts Rhino's language identifier to a culture so its name can be tested; names
            // such as en-US or en-GB start with "en".
            var rhinoLanguageID = Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier;
            var rhinoLanguage = new CultureInfo(rhinoLanguageID);
            var rhinoLanguageName = rhinoLanguage.Name;

            // For any other language a message is shown, then a plain Exception is thrown, so the
            // calling code stops unless it catches it.
            if (!rhinoLanguageName.StartsWith("en"))
            {
                csLogger.showMB("TalnoLor uses english command scripts for unrolling, Please change Rhino's language to english!");
                throw new Exception();
            }
        }
    }
}
