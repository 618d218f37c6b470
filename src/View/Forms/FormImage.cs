/*
 * Shows the end cut types picture in a fixed window with the application icon.
 */
namespace TalnoLor.View.Forms {
    public partial class FormImage : System.Windows.Forms.Form {
        public FormImage() {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }
    }
}
