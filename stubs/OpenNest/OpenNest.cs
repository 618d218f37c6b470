// Stand-in for OpenNest, the outside nesting program (served by no registry), written from TalnoLor's call
// (csOpenNestHandler): it receives the parts and lists them in its window; it nests nothing.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OpenNest
{
    /// <summary>A part handed to the nesting program: its name, how many are wanted, and its closed loops (outline first, then holes).</summary>
    public class Drawing
    {
        public Drawing(string name, int quantity, List<PointF[]> loops)
        {
            Name = name;
            Quantity = quantity;
            Loops = loops;
        }

        public string Name { get; }
        public int Quantity { get; }
        public List<PointF[]> Loops { get; }
    }

    /// <summary>The nesting program's window: the parts it received, one a row.</summary>
    public class MainForm : Form
    {
        private readonly ListView lvDrawings = new ListView { Name = "lvDrawings", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public MainForm()
        {
            Text = "OpenNest";
            Size = new Size(480, 360);
            lvDrawings.Columns.Add("Part", 240);
            lvDrawings.Columns.Add("Quantity", 80);
            lvDrawings.Columns.Add("Loops", 80);
            Controls.Add(lvDrawings);
        }

        public void AddDrawing(Drawing drawing) =>
            lvDrawings.Items.Add(new ListViewItem(new[] { drawing.Name, drawing.Quantity.ToString(), drawing.Loops.Count.ToString() }) { Tag = drawing });
    }
}
