using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ForexTesterSoftware.Lib.UserControls
{
    /// <summary>
    /// Where the user gives the MetaTrader 4 folder: a text box, and a label shown while the folder holds no
    /// terminal.exe.
    /// </summary>
    public class MtFoldersUc : UserControl
    {
        public delegate void MtFolderValidChangedDelegate(bool isMtFolderValid);
        public event MtFolderValidChangedDelegate MtFolderValidChanged;

        private readonly TextBox tbFolder;
        private readonly Label lbInvalidFolder;

        public MtFoldersUc()
        {
            tbFolder = new TextBox { Dock = DockStyle.Top };
            lbInvalidFolder = new Label { Dock = DockStyle.Top, ForeColor = System.Drawing.Color.Red };
            tbFolder.TextChanged += TbFolderTextChanged;
            Controls.Add(lbInvalidFolder);
            Controls.Add(tbFolder);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return tbFolder.Text; }
            set { tbFolder.Text = value; }
        }

        public string SelectedMtFolder
        {
            get { return tbFolder.Text; }
        }

        public bool IsMtFolderValid
        {
            get
            {
                string folder = SelectedMtFolder.Trim();
                return folder.Length > 0 && File.Exists(Path.Combine(folder, "terminal.exe"));
            }
        }

        public string LabelText
        {
            get { return lbInvalidFolder.Text; }
            set { lbInvalidFolder.Text = value; }
        }

        private void TbFolderTextChanged(object sender, EventArgs e)
        {
            bool valid = IsMtFolderValid;
            lbInvalidFolder.Visible = !valid;
            MtFolderValidChangedDelegate handler = MtFolderValidChanged;
            if (handler != null) handler(valid);
        }
    }
}
