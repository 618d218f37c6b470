/*
 * Shows the stiffener summary from CmdGetStiffenerInfo in a grid, and can copy it to the clipboard
 * or draw it into the active Rhino document as a grouped table of lines and text. The dictionary
 * is filled once on form load and reused by the import button, so import relies on Load having
 * run. Import draws a header row, then one row per entry, each 45 units below the last. addText
 * passes each text's Guid back through a shared field that AddTableRow reads right after every
 * call.
 */
using TalnoLor.Logic;
using Rhino;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalnoLor
{
    public partial class FormGetStiffenerInfo : Form
    {
        /// <summary>
        /// Filled in FormGetStiffenerInfo_Load and null until then.
        /// </summary>
        Dictionary<string, CmdGetStiffenerInfo.stiffenerInfo> stiffenerLengths;
        /// <summary>
        /// Guid of the last text added by addText. AddTableRow reads it immediately after each
        /// call, so the call and the read must stay in that order.
        /// </summary>
        Guid globalTextGuid;
        public FormGetStiffenerInfo()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormGetStiffenerInfo_Load(object sender, EventArgs e)
        {
            stiffenerLengths = CmdGetStiffenerInfo.getStiffenerInfo();
            foreach (var kvp in stiffenerLengths)
            {
                // Cloning the grid's first row yields a row that already has the three columns.
                // Length is divided by 1000 and shown with at most one decimal, e.g. 12345 becomes
                // "12.3" and 2000 becomes "2".
                DataGridViewRow row = (DataGridViewRow)dgv.Rows[0].Clone();
                row.Cells[0].Value = kvp.Value.profileType;
                row.Cells[1].Value = kvp.Value.material;
                row.Cells[2].Value = (kvp.Value.length / 1000.0).ToString("0.#");
                dgv.Rows.Add(row);
            }
        }

        private void dgv_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            dgv.SelectAll();
            // Every cell is selected so the clipboard gets the whole table; the grid's copy mode
            // leaves header text out.
            DataObject dataObj = dgv.GetClipboardContent();
            Clipboard.SetDataObject(dataObj, true);
            csLogger.showMB("Table copied to clipboard!");
        }

        private void button2_Click(object sender, EventArgs e)
        {
            var doc = RhinoDoc.ActiveDoc;
            int yOffset = 0;
            List<Guid> tableGuids = new List<Guid>();
            (yOffset, tableGuids) = AddTableRow("Type", "Material", "Length (m)", yOffset, tableGuids);
            foreach (KeyValuePair<string, CmdGetStiffenerInfo.stiffenerInfo> kv in stiffenerLengths)
            {
                (yOffset, tableGuids) = AddTableRow(kv.Value.profileType, kv.Value.material, (kv.Value.length / 1000.0).ToString("0.#"), yOffset, tableGuids);
                
            }
            
            // All lines and texts of the table are grouped so they move as one.
            doc.Groups.Add(tableGuids);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Draws one row whose top edge is at yOffset: two horizontal lines, four vertical borders
        /// and three texts, nine Guids appended to tableGuids. Columns are 4, 4 and 2 units of 100
        /// wide, so the borders sit at x = 0, 400, 800 and 1000. It returns yOffset - 45 as the
        /// next row's top; the header at 0 yields -45, and the first data row then spans -45 to
        /// -90.
        /// </summary>
        private (int yOffset, List<Guid> tableGuids) AddTableRow(string s1, string s2, string s3, int yOffset, List<Guid> tableGuids)
        {
            var doc = RhinoDoc.ActiveDoc;
            int textHeight = 20;
            int padding = 10;
            int rowHeight = 45;
            int columnWidth = 100;
            int columnCount1 = 4;
            int columnCount2 = 4;
            int columnCount3 = 2;
            int columnCount = columnCount1 + columnCount2 + columnCount3;

            Rhino.Geometry.Line Hline1 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, (yOffset), 0), new Rhino.Geometry.Point3d(columnCount * columnWidth, (yOffset), 0));
            tableGuids.Add(doc.Objects.AddLine(Hline1));
            Rhino.Geometry.Line Hline2 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, yOffset - rowHeight, 0), new Rhino.Geometry.Point3d(columnCount * columnWidth, (yOffset - rowHeight), 0));
            tableGuids.Add(doc.Objects.AddLine(Hline2));

            Rhino.Geometry.Line Vline1 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, yOffset, 0), new Rhino.Geometry.Point3d(0, yOffset - rowHeight, 0));
            tableGuids.Add(doc.Objects.AddLine(Vline1));
            Rhino.Geometry.Line Vline2 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(columnWidth * columnCount1, yOffset, 0), new Rhino.Geometry.Point3d(columnWidth * columnCount1, (yOffset - rowHeight), 0));
            tableGuids.Add(doc.Objects.AddLine(Vline2));
            Rhino.Geometry.Line Vline3 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(columnWidth * (columnCount1 + columnCount2), yOffset, 0), new Rhino.Geometry.Point3d(columnWidth * (columnCount1 + columnCount2), (yOffset - rowHeight), 0));
            tableGuids.Add(doc.Objects.AddLine(Vline3));
            Rhino.Geometry.Line Vline4 = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(columnWidth*columnCount, yOffset, 0), new Rhino.Geometry.Point3d(columnWidth * columnCount, (yOffset - rowHeight), 0));
            tableGuids.Add(doc.Objects.AddLine(Vline4));

            // Each text sits at the crossing of the row's lower line with its cell's left border,
            // moved up and right by the padding. For the header the first text lands at (10, -35).
            addText(s1, Hline2, Vline1, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            addText(s2, Hline2, Vline2, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            addText(s3, Hline2, Vline3, textHeight, padding);
            tableGuids.Add(globalTextGuid);
            return (yOffset - rowHeight, tableGuids);
        }

        Rhino.Geometry.TextEntity addText(string text, Rhino.Geometry.Line h1, Rhino.Geometry.Line v1, int textHeight, int padding)
        {
            double rc_h1, rc_v1;
            Rhino.Geometry.Intersect.Intersection.LineLine(h1, v1, out rc_h1, out rc_v1);
            Rhino.Geometry.Point3d intPt = h1.PointAt(rc_h1);
            intPt.X += padding;
            intPt.Y += padding;
            // h1 runs along +X and v1 runs downward, so negating v1 gives +Y and the text plane is
            // the world XY plane moved to the padded corner.
            Rhino.Geometry.Plane pl = new Rhino.Geometry.Plane(intPt, h1.Direction, -v1.Direction);
            Guid textGuid = RhinoDoc.ActiveDoc.Objects.AddText(text, pl, textHeight, "Arial", false, false, Rhino.Geometry.TextJustification.BottomLeft);
            globalTextGuid = textGuid;
            Rhino.DocObjects.RhinoObject rhObj = RhinoDoc.ActiveDoc.Objects.FindId(textGuid);
            // Colour and plot colour are taken from the object and set to black, so the text
            // ignores its layer colour. CommitChanges stores the edited attributes.
            rhObj.Attributes.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
            rhObj.Attributes.ObjectColor = System.Drawing.Color.Black;
            rhObj.Attributes.PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject;
            rhObj.Attributes.PlotColor = System.Drawing.Color.Black;
            rhObj.CommitChanges();
            return rhObj.Geometry as Rhino.Geometry.TextEntity;
        }

        private void pbInfo_Click(object sender, EventArgs e)
        {
            // Opens the user manual address in an external browser process when the info icon is
            // clicked.
            System.Diagnostics.Process.Start("chrome.exe", "https://docs.example/books/user-manual");
        }

        private void pbInfo_MouseHover(object sender, EventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.pbInfo, "User Manual");
        }
    }
}
