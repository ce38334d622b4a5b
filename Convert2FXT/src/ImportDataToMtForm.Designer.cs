namespace Convert2FXT
{
  partial class ImportDataToMtForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.lbFolderInfo = new System.Windows.Forms.Label();
      this.btnStartConvert = new System.Windows.Forms.Button();
      this.lbStartDate = new System.Windows.Forms.Label();
      this.lbEndDate = new System.Windows.Forms.Label();
      this.lbSymbol = new System.Windows.Forms.Label();
      this.ssStatus = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.lbSymbolInfo = new System.Windows.Forms.Label();
      this.lbEndDateInfo = new System.Windows.Forms.Label();
      this.lbStartDateInfo = new System.Windows.Forms.Label();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.lbDataTypeInfo = new System.Windows.Forms.Label();
      this.lbDataType = new System.Windows.Forms.Label();
      this.gbDataFileInfo = new System.Windows.Forms.GroupBox();
      this.lbInputFileInfo = new System.Windows.Forms.Label();
      this.lbInvalidFileInfo = new System.Windows.Forms.Label();
      this.btnLoadFile = new System.Windows.Forms.Button();
      this.tbInputFile = new System.Windows.Forms.TextBox();
      this.gbMtInfo = new System.Windows.Forms.GroupBox();
      this.cbSymbolsForTest = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.mtFoldersUc1 = new ForexTesterSoftware.Lib.UserControls.MtFoldersUc();
      this.lbMtInfo = new System.Windows.Forms.Label();
      this.rbUseRealVolume = new System.Windows.Forms.RadioButton();
      this.rbUseRealSpread = new System.Windows.Forms.RadioButton();
      this.ssStatus.SuspendLayout();
      this.gbDataFileInfo.SuspendLayout();
      this.gbMtInfo.SuspendLayout();
      this.SuspendLayout();
      // 
      // openFileDialog1
      // 
      this.openFileDialog1.Filter = "Zip files|*.zip|Text files|*.txt|All files|*.*";
      // 
      // lbFolderInfo
      // 
      this.lbFolderInfo.AutoSize = true;
      this.lbFolderInfo.Location = new System.Drawing.Point(4, 22);
      this.lbFolderInfo.Name = "lbFolderInfo";
      this.lbFolderInfo.Size = new System.Drawing.Size(64, 13);
      this.lbFolderInfo.TabIndex = 2;
      this.lbFolderInfo.Text = "MT4 Folder:";
      // 
      // btnStartConvert
      // 
      this.btnStartConvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStartConvert.Location = new System.Drawing.Point(12, 257);
      this.btnStartConvert.Name = "btnStartConvert";
      this.btnStartConvert.Size = new System.Drawing.Size(392, 23);
      this.btnStartConvert.TabIndex = 4;
      this.btnStartConvert.Text = "Start import";
      this.btnStartConvert.UseVisualStyleBackColor = true;
      this.btnStartConvert.Click += new System.EventHandler(this.BtnStartConvertClick);
      // 
      // lbStartDate
      // 
      this.lbStartDate.AutoSize = true;
      this.lbStartDate.Location = new System.Drawing.Point(62, 53);
      this.lbStartDate.Name = "lbStartDate";
      this.lbStartDate.Size = new System.Drawing.Size(10, 13);
      this.lbStartDate.TabIndex = 7;
      this.lbStartDate.Text = ".";
      // 
      // lbEndDate
      // 
      this.lbEndDate.AutoSize = true;
      this.lbEndDate.Location = new System.Drawing.Point(62, 67);
      this.lbEndDate.Name = "lbEndDate";
      this.lbEndDate.Size = new System.Drawing.Size(10, 13);
      this.lbEndDate.TabIndex = 8;
      this.lbEndDate.Text = ".";
      // 
      // lbSymbol
      // 
      this.lbSymbol.AutoSize = true;
      this.lbSymbol.Location = new System.Drawing.Point(252, 53);
      this.lbSymbol.Name = "lbSymbol";
      this.lbSymbol.Size = new System.Drawing.Size(10, 13);
      this.lbSymbol.TabIndex = 11;
      this.lbSymbol.Text = ".";
      this.lbSymbol.TextChanged += new System.EventHandler(this.LbSymbolTextChanged);
      // 
      // ssStatus
      // 
      this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      this.ssStatus.Location = new System.Drawing.Point(0, 317);
      this.ssStatus.Name = "ssStatus";
      this.ssStatus.Size = new System.Drawing.Size(411, 22);
      this.ssStatus.TabIndex = 14;
      this.ssStatus.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(16, 17);
      this.toolStripStatusLabel1.Text = "   ";
      // 
      // lbSymbolInfo
      // 
      this.lbSymbolInfo.AutoSize = true;
      this.lbSymbolInfo.Location = new System.Drawing.Point(196, 53);
      this.lbSymbolInfo.Name = "lbSymbolInfo";
      this.lbSymbolInfo.Size = new System.Drawing.Size(41, 13);
      this.lbSymbolInfo.TabIndex = 19;
      this.lbSymbolInfo.Text = "Symbol";
      // 
      // lbEndDateInfo
      // 
      this.lbEndDateInfo.AutoSize = true;
      this.lbEndDateInfo.Location = new System.Drawing.Point(6, 67);
      this.lbEndDateInfo.Name = "lbEndDateInfo";
      this.lbEndDateInfo.Size = new System.Drawing.Size(50, 13);
      this.lbEndDateInfo.TabIndex = 18;
      this.lbEndDateInfo.Text = "End date";
      // 
      // lbStartDateInfo
      // 
      this.lbStartDateInfo.AutoSize = true;
      this.lbStartDateInfo.Location = new System.Drawing.Point(6, 53);
      this.lbStartDateInfo.Name = "lbStartDateInfo";
      this.lbStartDateInfo.Size = new System.Drawing.Size(53, 13);
      this.lbStartDateInfo.TabIndex = 17;
      this.lbStartDateInfo.Text = "Start date";
      // 
      // progressBar1
      // 
      this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar1.Location = new System.Drawing.Point(12, 287);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Size = new System.Drawing.Size(392, 23);
      this.progressBar1.Step = 1;
      this.progressBar1.TabIndex = 21;
      // 
      // lbDataTypeInfo
      // 
      this.lbDataTypeInfo.AutoSize = true;
      this.lbDataTypeInfo.Location = new System.Drawing.Point(196, 67);
      this.lbDataTypeInfo.Name = "lbDataTypeInfo";
      this.lbDataTypeInfo.Size = new System.Drawing.Size(53, 13);
      this.lbDataTypeInfo.TabIndex = 23;
      this.lbDataTypeInfo.Text = "Data type";
      // 
      // lbDataType
      // 
      this.lbDataType.AutoSize = true;
      this.lbDataType.Location = new System.Drawing.Point(252, 67);
      this.lbDataType.Name = "lbDataType";
      this.lbDataType.Size = new System.Drawing.Size(10, 13);
      this.lbDataType.TabIndex = 22;
      this.lbDataType.Text = ".";
      // 
      // gbDataFileInfo
      // 
      this.gbDataFileInfo.Controls.Add(this.lbInputFileInfo);
      this.gbDataFileInfo.Controls.Add(this.lbInvalidFileInfo);
      this.gbDataFileInfo.Controls.Add(this.btnLoadFile);
      this.gbDataFileInfo.Controls.Add(this.tbInputFile);
      this.gbDataFileInfo.Controls.Add(this.lbStartDateInfo);
      this.gbDataFileInfo.Controls.Add(this.lbDataTypeInfo);
      this.gbDataFileInfo.Controls.Add(this.lbStartDate);
      this.gbDataFileInfo.Controls.Add(this.lbDataType);
      this.gbDataFileInfo.Controls.Add(this.lbEndDate);
      this.gbDataFileInfo.Controls.Add(this.lbSymbol);
      this.gbDataFileInfo.Controls.Add(this.lbSymbolInfo);
      this.gbDataFileInfo.Controls.Add(this.lbEndDateInfo);
      this.gbDataFileInfo.Location = new System.Drawing.Point(12, 3);
      this.gbDataFileInfo.Name = "gbDataFileInfo";
      this.gbDataFileInfo.Size = new System.Drawing.Size(392, 88);
      this.gbDataFileInfo.TabIndex = 24;
      this.gbDataFileInfo.TabStop = false;
      this.gbDataFileInfo.Text = "Data file info";
      // 
      // lbInputFileInfo
      // 
      this.lbInputFileInfo.AutoSize = true;
      this.lbInputFileInfo.Location = new System.Drawing.Point(5, 16);
      this.lbInputFileInfo.Name = "lbInputFileInfo";
      this.lbInputFileInfo.Size = new System.Drawing.Size(53, 13);
      this.lbInputFileInfo.TabIndex = 24;
      this.lbInputFileInfo.Text = "Input file: ";
      // 
      // lbInvalidFileInfo
      // 
      this.lbInvalidFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lbInvalidFileInfo.AutoSize = true;
      this.lbInvalidFileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lbInvalidFileInfo.ForeColor = System.Drawing.Color.Red;
      this.lbInvalidFileInfo.Location = new System.Drawing.Point(175, 36);
      this.lbInvalidFileInfo.Name = "lbInvalidFileInfo";
      this.lbInvalidFileInfo.Size = new System.Drawing.Size(66, 13);
      this.lbInvalidFileInfo.TabIndex = 26;
      this.lbInvalidFileInfo.Text = "Invalid file";
      this.lbInvalidFileInfo.Visible = false;
      // 
      // btnLoadFile
      // 
      this.btnLoadFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnLoadFile.Location = new System.Drawing.Point(365, 13);
      this.btnLoadFile.Name = "btnLoadFile";
      this.btnLoadFile.Size = new System.Drawing.Size(24, 20);
      this.btnLoadFile.TabIndex = 27;
      this.btnLoadFile.Text = "···";
      this.btnLoadFile.UseVisualStyleBackColor = true;
      this.btnLoadFile.Click += new System.EventHandler(this.BtnLoadFileClick);
      // 
      // tbInputFile
      // 
      this.tbInputFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbInputFile.Location = new System.Drawing.Point(58, 13);
      this.tbInputFile.Name = "tbInputFile";
      this.tbInputFile.Size = new System.Drawing.Size(304, 20);
      this.tbInputFile.TabIndex = 25;
      this.tbInputFile.TextChanged += new System.EventHandler(this.TbInputFileTextChanged);
      // 
      // gbMtInfo
      // 
      this.gbMtInfo.Controls.Add(this.cbSymbolsForTest);
      this.gbMtInfo.Controls.Add(this.label1);
      this.gbMtInfo.Controls.Add(this.mtFoldersUc1);
      this.gbMtInfo.Controls.Add(this.lbMtInfo);
      this.gbMtInfo.Controls.Add(this.rbUseRealVolume);
      this.gbMtInfo.Controls.Add(this.rbUseRealSpread);
      this.gbMtInfo.Controls.Add(this.lbFolderInfo);
      this.gbMtInfo.Location = new System.Drawing.Point(12, 97);
      this.gbMtInfo.Name = "gbMtInfo";
      this.gbMtInfo.Size = new System.Drawing.Size(392, 155);
      this.gbMtInfo.TabIndex = 25;
      this.gbMtInfo.TabStop = false;
      this.gbMtInfo.Text = "Metatrader info";
      // 
      // cbSymbolsForTest
      // 
      this.cbSymbolsForTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbSymbolsForTest.Location = new System.Drawing.Point(68, 59);
      this.cbSymbolsForTest.Name = "cbSymbolsForTest";
      this.cbSymbolsForTest.Size = new System.Drawing.Size(318, 21);
      this.cbSymbolsForTest.TabIndex = 25;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(24, 62);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(44, 13);
      this.label1.TabIndex = 26;
      this.label1.Text = "Symbol:";
      // 
      // mtFoldersUc1
      // 
      this.mtFoldersUc1.LabelText = "Invalid folder";
      this.mtFoldersUc1.Location = new System.Drawing.Point(64, 15);
      this.mtFoldersUc1.Name = "mtFoldersUc1";
      this.mtFoldersUc1.Size = new System.Drawing.Size(324, 49);
      this.mtFoldersUc1.TabIndex = 24;
      this.mtFoldersUc1.MtFolderValidChanged += new ForexTesterSoftware.Lib.UserControls.MtFoldersUc.MtFolderValidChangedDelegate(this.MtFoldersUc1MtFolderValidChanged);
      // 
      // lbMtInfo
      // 
      this.lbMtInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lbMtInfo.Location = new System.Drawing.Point(6, 88);
      this.lbMtInfo.Name = "lbMtInfo";
      this.lbMtInfo.Size = new System.Drawing.Size(377, 30);
      this.lbMtInfo.TabIndex = 23;
      this.lbMtInfo.Text = "lbMtInfo";
      // 
      // rbUseRealVolume
      // 
      this.rbUseRealVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.rbUseRealVolume.AutoSize = true;
      this.rbUseRealVolume.Location = new System.Drawing.Point(196, 128);
      this.rbUseRealVolume.Name = "rbUseRealVolume";
      this.rbUseRealVolume.Size = new System.Drawing.Size(101, 17);
      this.rbUseRealVolume.TabIndex = 22;
      this.rbUseRealVolume.Text = "Use real volume";
      this.rbUseRealVolume.UseVisualStyleBackColor = true;
      this.rbUseRealVolume.CheckedChanged += new System.EventHandler(this.RbUseRealSpreadCheckedChanged);
      // 
      // rbUseRealSpread
      // 
      this.rbUseRealSpread.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.rbUseRealSpread.AutoSize = true;
      this.rbUseRealSpread.Checked = true;
      this.rbUseRealSpread.Location = new System.Drawing.Point(25, 128);
      this.rbUseRealSpread.Name = "rbUseRealSpread";
      this.rbUseRealSpread.Size = new System.Drawing.Size(99, 17);
      this.rbUseRealSpread.TabIndex = 21;
      this.rbUseRealSpread.TabStop = true;
      this.rbUseRealSpread.Text = "Use real spread";
      this.rbUseRealSpread.UseVisualStyleBackColor = true;
      this.rbUseRealSpread.CheckedChanged += new System.EventHandler(this.RbUseRealSpreadCheckedChanged);
      // 
      // ImportDataToMtForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(411, 339);
      this.Controls.Add(this.gbMtInfo);
      this.Controls.Add(this.gbDataFileInfo);
      this.Controls.Add(this.progressBar1);
      this.Controls.Add(this.ssStatus);
      this.Controls.Add(this.btnStartConvert);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "ImportDataToMtForm";
      this.Text = "Import to MT4";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportDataToMt_FormClosing);
      this.Load += new System.EventHandler(this.Form1_Load);
      this.Shown += new System.EventHandler(this.ImportDataToMtForm_Shown);
      this.ssStatus.ResumeLayout(false);
      this.ssStatus.PerformLayout();
      this.gbDataFileInfo.ResumeLayout(false);
      this.gbDataFileInfo.PerformLayout();
      this.gbMtInfo.ResumeLayout(false);
      this.gbMtInfo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private System.Windows.Forms.Label lbFolderInfo;
    private System.Windows.Forms.Button btnStartConvert;
    private System.Windows.Forms.Label lbStartDate;
    private System.Windows.Forms.Label lbEndDate;
    private System.Windows.Forms.Label lbSymbol;
    private System.Windows.Forms.StatusStrip ssStatus;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.Label lbSymbolInfo;
    private System.Windows.Forms.Label lbEndDateInfo;
    private System.Windows.Forms.Label lbStartDateInfo;
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.Label lbDataTypeInfo;
    private System.Windows.Forms.Label lbDataType;
    private System.Windows.Forms.GroupBox gbDataFileInfo;
    private System.Windows.Forms.Label lbInputFileInfo;
    private System.Windows.Forms.Label lbInvalidFileInfo;
    private System.Windows.Forms.Button btnLoadFile;
    private System.Windows.Forms.TextBox tbInputFile;
    private System.Windows.Forms.GroupBox gbMtInfo;
    private System.Windows.Forms.Label lbMtInfo;
    private System.Windows.Forms.RadioButton rbUseRealVolume;
    private System.Windows.Forms.RadioButton rbUseRealSpread;
    private ForexTesterSoftware.Lib.UserControls.MtFoldersUc mtFoldersUc1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cbSymbolsForTest;
  }
}
