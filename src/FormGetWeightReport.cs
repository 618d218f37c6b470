/*
 * Fills a weight report window. On load it reads the active project name from settings, gets
 * per-part weight data from CmdGetWeightReport.getWeightInfo, writes one grid row per part and the
 * overall totals, and then selects every Brep in the document that has no matching entry. Centres
 * are shown in metres by dividing each moment sum by weight and by 1000, and the numeric columns
 * sort by value rather than by text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace TalnoLor
{
    public partial class FormGetWeightReport : Form
    {
        List<CmdGetWeightReport.WeightInfo> weightInfos;

        public FormGetWeightReport()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormGetWeightReport_Load(object sender, EventArgs e)
        {
            lblProjectName.Text = Properties.Settings.Default.activeproject;

            weightInfos = CmdGetWeightReport.getWeightInfo();
            loadDgv(weightInfos);
            loadTotalVals(weightInfos);

            checkNotDefinedPart(weightInfos);
        }

        private void checkNotDefinedPart(List<CmdGetWeightReport.WeightInfo> weightInfos)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<RhinoObject> brepList = doc.Objects.FindByObjectType(ObjectType.Brep).ToList();
            List<RhinoObject> notDefinedBrepList = new List<RhinoObject>();
            foreach (RhinoObject rhinoObject in brepList)
            {
                // A Brep counts as defined only when some WeightInfo carries its object Id.
                var wi = weightInfos.
                    Where(r => r.guid == rhinoObject.Id).FirstOrDefault();
                if (wi == null)
                {
                    notDefinedBrepList.Add(rhinoObject);
                }
            }

            if (notDefinedBrepList.Count != 0)
            {
                // Clearing the selection first leaves only the undefined Breps selected, so the
                // user can find them.
                doc.Objects.UnselectAll();
                foreach (RhinoObject nd in notDefinedBrepList)
                    doc.Objects.Select(nd.Id, true, true);
                doc.Views.Redraw();
                csLogger.showMB("Selected object(s) are not defined!");
            }
        }

        private void loadTotalVals(List<CmdGetWeightReport.WeightInfo> weightInfos)
        {
            // Total totals
            double wkg = 0;
            double lcgm = 0; double tcgm = 0; double vcgm = 0;
            foreach (var wi in weightInfos)
            {
                // Moments are summed, not averaged, so the total centre is the weight-weighted
                // mean. Parts of 10 kg at 2 m and 30 kg at 4 m give (20000 + 120000) / 40 / 1000 =
                // 3.5 m.
                wkg += wi.weightKg;
                lcgm += wi.LCGM;
                tcgm += wi.TCGM;
                vcgm += wi.VCGM;
            }

            lblWeight.Text = wkg.ToString("0.#");
            lblLCG.Text = (lcgm / wkg / 1000).ToString("0.#");
            lblTCG.Text = (tcgm / wkg / 1000).ToString("0.#");
            lblVCG.Text = (vcgm / wkg / 1000).ToString("0.#");
        }

        private void loadDgv(List<CmdGetWeightReport.WeightInfo> weightInfos)
        {
            foreach (var wi in weightInfos)
            {
                // Cloning row 0 gives a row with the grid's column layout. The "0.#" format keeps
                // at most one decimal, so 2.46 shows as 2.5.
                DataGridViewRow row = (DataGridViewRow)dgv.Rows[0].Clone();
                row.Cells[0].Value = wi.partid;
                row.Cells[1].Value = wi.material;
                row.Cells[2].Value = wi.weightKg.ToString("0.#");
                row.Cells[3].Value = (wi.LCGM / wi.weightKg / 1000).ToString("0.#");
                row.Cells[4].Value = (wi.TCGM / wi.weightKg / 1000).ToString("0.#");
                row.Cells[5].Value = (wi.VCGM / wi.weightKg / 1000).ToString("0.#");
                dgv.Rows.Add(row);
            }
        }

        private void btnCopyTable_Click(object sender, EventArgs e)
        {

            dgv.SelectAll();
            DataObject dataObj = dgv.GetClipboardContent();
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(dataObj, true);

            csLogger.showMB("Table copied to clipboard!");
        }

        private void dgv_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Columns 2 to 5 hold formatted numbers as text, and parsing them makes 10.5 sort
            // after 9 instead of before it. Other columns keep the default text comparison.
            if (new int[] { 2, 3, 4, 5 }.Contains(e.Column.Index))
            {
                e.SortResult = double.Parse(e.CellValue1.ToString()).CompareTo(double.Parse(e.CellValue2.ToString()));
                e.Handled = true;
            }
        }
    }
}
