using System;
using System.Drawing;
using System.Windows.Forms;
using TalnoLor.Logic.Handlers;
using TalnoLor.View.Forms;

namespace TalnoLor
{
    /// <summary>
    /// Frame generator launcher (nsAddFrame, nsAddFrames): opens one of the frame generator dialogs.
    /// The launcher closes when a generator is opened; only one generator runs at a time.
    /// </summary>
    public partial class FormAddFrames : Form
    {
        public FormAddFrames()
        {
            InitializeComponent();
            Icon = global::TalnoLor.Properties.Resources.valvivellcon;
        }

        private void FormAddFrames_Load(object sender, EventArgs e)
        {
            // Center the window on the monitor the cursor is on.
            var ps = Screen.PrimaryScreen;
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.IntersectsWith(new Rectangle(Cursor.Position, new Size(10, 10))))
                {
                    ps = s;
                    break;
                }
            }
            Location = new Point(((ps.Bounds.Width - PreferredSize.Width) / 2) + ps.Bounds.X,
                                 ((ps.Bounds.Height - PreferredSize.Height) / 2) + ps.Bounds.Y);
            WindowState = FormWindowState.Normal;
            BringToFront();
            Focus();
        }

        /// <summary>
        /// Shows the generator dialog made by <paramref name="create"/> unless a dialog of that name is open already.
        /// </summary>
        private void openFrameForm(string formName, Func<Form> create)
        {
            csFormHandler.CheckOpenForm(formName, out bool isOpen);
            if (!isOpen)
            {
                Form form = create();
                form.BringToFront();
                form.Show();
            }
            Close();
        }

        private void btnType1_Click(object sender, EventArgs e)
        {
            openFrameForm("FormType1Frame", () => new FormType1Frame());
        }

        private void btnType2_Click(object sender, EventArgs e)
        {
            openFrameForm("FormType2Frame", () => new FormType2Frame());
        }

        private void btnType4_Click(object sender, EventArgs e)
        {
            openFrameForm("FormType4Frame", () => new FormType4Frame());
        }

        private void btnType5_Click(object sender, EventArgs e)
        {
            openFrameForm("FormType5Frame", () => new FormType5Frame());
        }

        private void btnType6_Click(object sender, EventArgs e)
        {
            openFrameForm("FormType6Frame", () => new FormType6Frame());
        }

        private void btnNSurfaceOpen_Click(object sender, EventArgs e)
        {
            openFrameForm("FormNSurfaceOpenFrame", () => new FormNSurfaceOpenFrame());
        }

        private void btnNSurfaceClosed_Click(object sender, EventArgs e)
        {
            openFrameForm("FormNSurfaceClosedFrame", () => new FormNSurfaceClosedFrame());
        }

        private void btnBulkhead_Click(object sender, EventArgs e)
        {
            openFrameForm("FormAddBulkhead", () => new FormAddBulkhead());
        }
    }
}
