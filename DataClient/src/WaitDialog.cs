using System.Drawing;
using System.Windows.Forms;

namespace DataClient
{
    /// <summary>
    /// Shown modal while the broker list loads; whoever shows it closes it.
    /// </summary>
    public class WaitDialog : Form
    {
        public WaitDialog()
        {
            var lbWait = new Label { Text = "Please wait", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(lbWait);
            ClientSize = new Size(200, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Connecting";
        }
    }
}
