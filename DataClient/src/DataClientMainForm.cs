/*
 * Drives a Windows Forms window where the user connects with a stored key, picks a broker, symbol,
 * date range and minute or tick data, starts downloads through a Processor, and manages the
 * downloaded zip files listed in a grid. Connecting fetches the broker list on a BackgroundWorker
 * while a modal WaitDialog blocks. The combo boxes are filled in the same order as
 * Processor.BrokerList and each broker's SymbolList, so their indexes can be used on those lists
 * directly. Processor reports back through the Log and ShowFileInfo callbacks and the
 * FileDownloadingStateChanged event; each grid row keeps a FileNameInfo in its Tag, and its State
 * sets the row's text and colour. After most user actions and download events ChangeMode
 * recomputes a ProgramMode, which sets the status label, enables or disables btnDownload, and
 * locks the option group while any row is Downloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AppInput;
using ClientCommon;
using Convert2FXT;
using DataClient.Properties;

namespace DataClient
{
    public class DataClientMainForm : Form
    {
        /// <summary>
        /// Created in InitControls with this form's Log and ShowFileInfo as callbacks. Its
        /// BrokerList is the list that the cbxBroker and cbxSymbol indexes point into.
        /// </summary>
        private Processor _processor;
        /// <summary>
        /// Modal wait dialog shown by Connect. BwRunWorkerCompleted closes it, which lets Connect's
        /// ShowDialog return and dispose it.
        /// </summary>
        private WaitDialog _wd;
        /// <summary>
        /// Created anew on each Connect to run GetBrokersInfo off the UI thread, and disposed once
        /// the wait dialog closes.
        /// </summary>
        private BackgroundWorker _backWorker;
        /// <summary>
        /// The output folder is fixed first because that step only reads and writes Settings and
        /// shows no message when firstRun is set, so it needs no controls. The controls are then
        /// built, and InitControls wires them, which needs them to exist.
        /// </summary>
        public DataClientMainForm()
        {
            SetDefaultOutputFolder(true);
            InitializeComponent();
            InitControls();
        }
        /// <summary>
        /// Ensures Settings.Default.OutputDir names an existing folder. If it does not, the code
        /// falls back to a Downloads folder under the startup path, creates that folder if needed,
        /// and saves it as the new setting. A message naming the old and new folders appears only
        /// when an old path was set and firstRun is false, as when CheckParams later finds the
        /// folder gone.
        /// </summary>
        private void SetDefaultOutputFolder(bool firstRun = false)
        {
            var folder = Settings.Default.OutputDir;
            if (!Directory.Exists(folder))
            {
                folder = Path.Combine(Application.StartupPath, "Downloads");
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // With an empty old setting there is nothing to report, so the switch is silent.
                if (!string.IsNullOrEmpty(Settings.Default.OutputDir))
                {
                    if(!firstRun) MessageBox.Show(string.Format(Constants.MessageOutputDirWasChangedStringFormat, Settings.Default.OutputDir, folder));
                }
                Settings.Default.OutputDir = folder;
                Settings.Default.Save();
                
            }
        }

        /// <summary>
        /// Both pickers are capped at yesterday, and the end date starts there. The dates stay
        /// disabled until a broker list arrives in BwRunWorkerCompleted. The file grid is filled
        /// from the output folder. With a stored key the mode is computed at once; with none, the
        /// Activate dialog opens first and then connects.
        /// </summary>
        public void InitControls()
        {
            dateStartPicker.MaxDate = DateTime.Today.AddDays(-1);
            dateEndPicker.MaxDate = dateStartPicker.MaxDate;
            dateEndPicker.Value = dateEndPicker.MaxDate;
            btnDownload.Enabled = false;
            gpbDates.Enabled = false;
            // The subscription is made before any download can start, so every state change
            // reaches the grid.
            _processor = new Processor(Log, ShowFileInfo);
            _processor.FileDownloadingStateChanged += _processor_FileDownloadingStateChanged;
            rbMinuteData.Checked = true;
            RefreshFileTable();
            if (Settings.Default.Key.Length > 0)
            {
                ChangeMode();
            }
            else
            {
                Activate();
            }
        }

        /// <summary>
        /// Handles the Processor's state event. It finds or adds the row for filePath, stores the
        /// new state in the row's FileNameInfo, and repaints the State cell and colour. It then
        /// recomputes the mode, so the last row leaving Downloading unlocks the options.
        /// </summary>
        private void _processor_FileDownloadingStateChanged(string filePath, FileDownloadingState fileDownloadingState, string message = "")
        {
            var row = GetFileRow(filePath);
            var rowTag = ExtractRowTag(row);
            rowTag.State = fileDownloadingState;
            UpdateRowState(row);
            ChangeMode();
        }

        /// <summary>
        /// Shows msg in the status strip. The characters of Environment.NewLine are stripped from
        /// both ends first, then other surrounding whitespace; "  Done\r\n" becomes "  Done" and
        /// then "Done".
        /// </summary>
        public void Log(string msg)
        {
            InvokeInUI(() => tsslStatus.Text = msg.Trim(Environment.NewLine.ToCharArray()).Trim());
        }



        /// <summary>
        /// Routed through InvokeInUI so cells can be filled from download callbacks.
        /// </summary>
        public void SetDataGridCellValue(DataGridViewCell cell, object value)
        {
            InvokeInUI(() => cell.Value = value);
        }
        /// <summary>
        /// Returns the FileNameInfo kept in a row's Tag, or null for a row without one. A Tag of
        /// another type would throw on the cast.
        /// </summary>
        private FileNameInfo ExtractRowTag(DataGridViewRow row)
        {
            if (row.Tag != null)
            {
                return (FileNameInfo)row.Tag;
            }
            return null;
        }
        /// <summary>
        /// Light yellow for Downloading, light green for Downloaded, and light red for anything
        /// else, including Error. Rows without a Tag keep their colour.
        /// </summary>
        public void SetRowColor(DataGridViewRow row)
        {
            var dataFileInfo = ExtractRowTag(row);
            if (dataFileInfo != null)
            {
                Color color;
                switch (dataFileInfo.State)
                {
                    case FileDownloadingState.Downloading:
                        color = Color.FromArgb(255, 255, 192);
                        break;
                    case FileDownloadingState.Downloaded:
                        color = Color.FromArgb(192, 250, 192);
                        break;
                    default:
                        color = Color.FromArgb(250, 192, 192);
                        break;
                }
                InvokeInUI(() => row.DefaultCellStyle.BackColor = color);
            }
        }
        /// <summary>
        /// When no row matches filename, one is added in the Downloading state, so a state event
        /// for a file not yet listed creates its row.
        /// </summary>
        private DataGridViewRow GetFileRow(string filename)
        {
            var row = FindRow(filename);
            if (row == null)
            {
                row = AddRow(filename, FileDownloadingState.Downloading);
            }
            return row;
        }
        /// <summary>
        /// Linear scan comparing each row's FilePath to filename with ordinal, case-sensitive
        /// equality; the first match wins. A null or empty filename never matches, so GetFileRow
        /// then adds a new row.
        /// </summary>
        private DataGridViewRow FindRow(string filename)
        {
            foreach (DataGridViewRow row in dgvFiles.Rows)
            {
                var dataFileInfo = ExtractRowTag(row);
                if (dataFileInfo != null && !string.IsNullOrEmpty(filename))
                {
                    if (dataFileInfo.FilePath == filename)
                    {
                        return row;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Finds or adds the row for dataFileInfo.FilePath and marks it Error whatever state it
        /// held before. It then refreshes the row and the mode, and shows dataFileInfo.State in the
        /// status strip.
        /// </summary>
        public void ShowFileInfo(DataFileInfo dataFileInfo)
        {
            var row = GetFileRow(dataFileInfo.FilePath);
            ExtractRowTag(row).State = FileDownloadingState.Error;
            UpdateRowState(row);
            ChangeMode();
            Log(dataFileInfo.State);
        }
        /// <summary>
        /// Runs on the worker thread. An exception thrown here reaches BwRunWorkerCompleted in
        /// e.Error instead of escaping.
        /// </summary>
        private void BwDoWork(object sender, DoWorkEventArgs e)
        {
            _processor.GetBrokersInfo();
        }

        /// <summary>
        /// Runs on the UI thread after GetBrokersInfo returns or fails. The broker combo is rebuilt
        /// in BrokerList order so its indexes match the list. On failure the status shows the
        /// error, but the dates and the Connect button, now labelled Refresh, are enabled in either
        /// case. Closing the wait dialog returns control to Connect.
        /// </summary>
        private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cbxBroker.Items.Clear();
            foreach (var b in _processor.BrokerList)
            {
                cbxBroker.Items.Add(b.Name);
            }
            Log(e.Error == null ? "Connected" : "ERROR : " + e.Error.Message);
            btnConnect.Text = "Refresh";
            gpbDates.Enabled = true;
            btnConnect.Enabled = true;
            _wd.Close();
        }
        /// <summary>
        /// Starts a broker fetch and blocks in a modal wait dialog until the fetch ends. Both
        /// combos are cleared first, so no old broker or symbol index can reach DownloadAction
        /// while BrokerList is refreshed. The key is copied from settings so the fetch uses the
        /// current one. The catch only sees exceptions thrown while starting the worker or showing
        /// the dialog; fetch errors come back through e.Error.
        /// </summary>
        private void Connect()
        {
            Application.DoEvents();
            btnConnect.Enabled = false;
            btnDownload.Enabled = false;
            Log("");
            btnConnect.Enabled = false;
            Log("Connecting...");
            _processor.UsrKey = Settings.Default.Key;
            cbxSymbol.Items.Clear();
            cbxBroker.Items.Clear();
            _wd = new WaitDialog();
            try
            {
                _backWorker = new BackgroundWorker();
                _backWorker.DoWork += BwDoWork;
                _backWorker.RunWorkerAsync("Please wait");
                _backWorker.RunWorkerCompleted += BwRunWorkerCompleted;
                // Blocks until BwRunWorkerCompleted calls _wd.Close, so the disposals below happen
                // only after the worker has finished.
                _wd.ShowDialog();
                _wd.Dispose();
                _backWorker.Dispose();
            }
            catch (Exception ex)
            {
                Log("ERROR : " + ex.Message);
            }
        }

        /// <summary>
        /// From another thread, Invoke blocks until handler has run. Values the handler assigns to
        /// captured locals, such as the row index in AddRow, are therefore set when this returns.
        /// On the UI thread the handler runs directly.
        /// </summary>
        private void InvokeInUI(Action handler)
        {
            if (InvokeRequired)
            {
                Invoke(handler);
            }
            else
            {
                handler();
            }
        }

        /// <summary>
        /// The combo indexes are used straight as indexes into BrokerList and the broker's
        /// SymbolList, which works because both combos are filled in list order. Nothing happens
        /// when either combo has no selection. The dates, both data-type flags and the
        /// SplitDateRange setting go to the Processor unchanged.
        /// </summary>
        private void DownloadAction()
        {
            Log("");
            var indexBroker = cbxBroker.SelectedIndex;
            var indexSymbol = cbxSymbol.SelectedIndex;
            var outputDirectory = Settings.Default.OutputDir;
            if (indexBroker > -1 && indexSymbol > -1)
            {
                var broker = _processor.BrokerList[indexBroker];
                var symbol = broker.SymbolList[indexSymbol];
                _processor.DownloadDateRangeFile(outputDirectory, dateStartPicker.Value, dateEndPicker.Value, broker, symbol, rbTickData.Checked, rbMinuteData.Checked, Settings.Default.SplitDateRange);
            }
        }

        /// <summary>
        /// Ok paints the state label green and enables btnDownload; Error paints it red and
        /// disables it.
        /// </summary>
        enum LabelMessageType
        {
            Error,
            Ok
        }
        /// <summary>
        /// Maps a ProgramMode to the state label text and colour, and to btnDownload's enabled
        /// state through SetLabelStatus. The ready, finished and downloading modes also set the
        /// status strip text. Only Downloading disables OptionGroupBox; btnDownload sits inside it,
        /// so the button cannot be clicked then even though SetLabelStatus enables it.
        /// </summary>
        private void SetMode(ProgramMode programMode)
        {
            InvokeInUI(() =>
                           {
                               switch (programMode)
                               {
                                   case ProgramMode.AllReady:
                                       SetLabelStatus(LabelMessageType.Ok, Constants.LabelReadyToDownLoad);
                                       tsslStatus.Text = Constants.StateReadyToDownLoad;
                                       OptionGroupBox.Enabled = true;
                                       break;
                                   case ProgramMode.Downloaded:
                                       SetLabelStatus(LabelMessageType.Ok, Constants.LabelDownloadedFinished);
                                       tsslStatus.Text = Constants.StateDownloadedFinished;
                                       OptionGroupBox.Enabled = true;
                                       break;
                                   case ProgramMode.Downloading:
                                       SetLabelStatus(LabelMessageType.Ok, Constants.LabelDownLoading);
                                       tsslStatus.Text = Constants.StateDownLoading;
                                       OptionGroupBox.Enabled = false;
                                       break;
                                   case ProgramMode.PreparingDataParamsSettingKeyAndOutputDirectory:
                                       SetLabelStatus(LabelMessageType.Error, Constants.LabelNotSettedKeyOrDir);
                                       OptionGroupBox.Enabled = true;
                                       break;
                                   case ProgramMode.PreparingDataParamsChoosingBroker:
                                       SetLabelStatus(LabelMessageType.Error, Constants.LabelChooseBroker);
                                       OptionGroupBox.Enabled = true;
                                       break;
                                   case ProgramMode.PreparingDataParamsChoosingSymbol:
                                       SetLabelStatus(LabelMessageType.Error, Constants.LabelChooseSymbol);
                                       OptionGroupBox.Enabled = true;
                                       break;
                                   case ProgramMode.PreparingDataParamsChoosingDataType:
                                       SetLabelStatus(LabelMessageType.Error, Constants.LabelChooseDataType);
                                       OptionGroupBox.Enabled = true;
                                       break;
                               }
                           }
     );
        }
        /// <summary>
        /// Picks the first match: any row still Downloading, then a missing key or folder, then no
        /// broker, no symbol, and finally the data type. For example, with a key set and a broker
        /// chosen but no symbol, the result is PreparingDataParamsChoosingSymbol, which paints the
        /// label red and disables btnDownload. The selection handlers call this at their end, so it
        /// decides btnDownload.Enabled after them.
        /// </summary>
        private void ChangeMode()
        {
           InvokeInUI(() =>
                                {
                    // CheckParams runs only when nothing is downloading. As a side effect it can
                    // move the output folder to the default and show a message.
                    if (DonloadingFiles)
                        SetMode(ProgramMode.Downloading);
                    else if (!CheckParams())
                        SetMode(ProgramMode.PreparingDataParamsSettingKeyAndOutputDirectory);
                    else if (cbxBroker.SelectedIndex < 0)
                        SetMode(ProgramMode.PreparingDataParamsChoosingBroker);
                    else if (cbxSymbol.SelectedIndex < 0)
                        SetMode(ProgramMode.PreparingDataParamsChoosingSymbol);
                    else if (rbMinuteData.Checked || rbTickData.Checked)
                        SetMode(ProgramMode.AllReady);
                    else
                        SetMode(ProgramMode.PreparingDataParamsChoosingDataType);
                }
                );
        }

        /// <summary>
        /// True when a key is stored. If the output folder no longer exists, it is first reset to
        /// the default through SetDefaultOutputFolder, with a message. Any exception, for instance
        /// from an unusable path in the setting, gives false.
        /// </summary>
        public bool CheckParams()
        {
            try
            {
                var dirInfo = new DirectoryInfo(Settings.Default.OutputDir);
                if (!dirInfo.Exists) SetDefaultOutputFolder();
                return Settings.Default.Key.Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The button is disabled before DownloadAction, so it stays off until a later ChangeMode
        /// enables it again.
        /// </summary>
        private void BtnDownloadClick(object sender, EventArgs e)
        {
            if (CheckParams())
            {
                btnDownload.Enabled = false;
                DownloadAction();
            }
            else
            {
                MessageBox.Show("You should set output directory in Options form");
            }
        }

        private void BtnConnectClick(object sender, EventArgs e)
        {
            Connect();
        }

        /// <summary>
        /// Rebuilds the symbol combo from the chosen broker's SymbolList in list order, which keeps
        /// symbol indexes valid for DownloadAction and CbxSymbolSelectedIndexChanged. After
        /// clearing, no symbol is selected, so the mode becomes choosing a symbol.
        /// </summary>
        private void CbxBrokerSelectedIndexChanged(object sender, EventArgs e)
        {
            var indexBroker = cbxBroker.SelectedIndex;

            cbxSymbol.Items.Clear();
            if (indexBroker > -1)
            {
                var broker = _processor.BrokerList[indexBroker];
                foreach (var s in broker.SymbolList)
                {
                    cbxSymbol.Items.Add(s.Code);
                }
            }
            ChangeMode();
        }

        /// <summary>
        /// Both pickers take the chosen symbol's BeginDate to EndDate range, replacing the
        /// yesterday limit from InitControls. A symbol without tick data disables the tick option
        /// and forces minute data; those Checked changes also fire RadioButtonCheckedChanged.
        /// </summary>
        private void CbxSymbolSelectedIndexChanged(object sender, EventArgs e)
        {
            var indexBroker = cbxBroker.SelectedIndex;
            var indexSymbol = cbxSymbol.SelectedIndex;
            btnDownload.Enabled = false;
            if (indexBroker > -1 && indexSymbol > -1)
            {
                var symbol = _processor.BrokerList[indexBroker].SymbolList[indexSymbol];
                // Each MaxDate is lifted first, so a BeginDate after the previous symbol's EndDate
                // is not refused as a MinDate above MaxDate.
                dateStartPicker.MaxDate = DateTimePicker.MaximumDateTime;
                dateStartPicker.MinDate = symbol.BeginDate;
                dateStartPicker.MaxDate = symbol.EndDate;
                dateEndPicker.MaxDate = DateTimePicker.MaximumDateTime;
                // The end picker takes the same bounds as the start picker.
                dateEndPicker.MinDate = dateStartPicker.MinDate;
                dateEndPicker.MaxDate = dateStartPicker.MaxDate;
                if (symbol.AllowTick)
                {
                    rbTickData.Enabled = true;
                }
                else
                {
                    rbTickData.Enabled = false;
                    rbTickData.Checked = false;
                    rbMinuteData.Checked = true;
                }
                if (rbMinuteData.Checked || rbTickData.Checked)
                {
                    btnDownload.Enabled = true;
                }
            }
            ChangeMode();
        }

        /// <summary>
        /// Shared by both data-type radio buttons. Download is enabled only when a type, a broker
        /// and a symbol are all chosen, and then ChangeMode sets the final state.
        /// </summary>
        private void RadioButtonCheckedChanged(object sender, EventArgs e)
        {
            if ((rbMinuteData.Checked || rbTickData.Checked) && cbxBroker.SelectedIndex>-1 && cbxSymbol.SelectedIndex>-1)
            {
                btnDownload.Enabled = true;
            }
            else
            {
                btnDownload.Enabled = false;
            }
            ChangeMode();
        }
 
        private void LtdClientMainFormFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The folder is read before the dialog so a change can be detected afterwards.
        /// Subscription info and mode are refreshed because the dialog may have changed the
        /// settings.
        /// </summary>
        private void BtnOptionsClick(object sender, EventArgs e)
        {
            var outputDir = Settings.Default.OutputDir;
            using (Options frmOptions = new Options())
            {
                frmOptions.ShowDialog();
            }
            UpdateSettingsByServiceType();
            ChangeMode();
            // Rows of another output folder are dropped, so the new folder's files are listed.
            if (outputDir != Settings.Default.OutputDir) dgvFiles.Rows.Clear();
            RefreshFileTable();
        }

        /// <summary>
        /// Shows the about dialog modally, owned by this form.
        /// </summary>
        private void BtnAboutClick(object sender, EventArgs e)
        {
            using (AboutBox frmAbout = new AboutBox())
            {
                frmAbout.ShowDialog(this);
            }
        }

        /// <summary>
        /// Shows the activation dialog modally. Afterwards it reloads subscription info with the
        /// stored key, reconnects to rebuild the broker list, and recomputes the mode.
        /// </summary>
        private void Activate()
        {
            using (Activate frmActivate = new Activate())
            {
                frmActivate.ShowDialog();
            }
            UpdateSettingsByServiceType();
            Connect();
            ChangeMode();
        }
        private void BtnActivateClick(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// When the form first appears, subscription info is loaded and the broker list is fetched.
        /// </summary>
        private void LtdClientMainFormShown(object sender, EventArgs e)
        {
            UpdateSettingsByServiceType();
            Connect();
        }

        /// <summary>
        /// Copies the stored key to the Processor and shows the text from GetAdditionalInfo in the
        /// toolbar. Any failure shows a message and leaves the previous toolbar text.
        /// </summary>
        private void UpdateSettingsByServiceType()
        {
            _processor.UsrKey = Settings.Default.Key;
            try
            {
                txtUsrLvl.Text = _processor.GetAdditionalInfo();
            }
            catch (Exception)
            {
                MessageBox.Show("Could not connect to the server");
            }

        }

        /// <summary>
        /// Keeps start no later than end by moving the end date. With start on the 10th and end on
        /// the 5th, leaving the start picker sets end to the 10th.
        /// </summary>
        private void DateStartPickerLeave(object sender, EventArgs e)
        {
            if (dateEndPicker.Value < dateStartPicker.Value)
            {
                dateEndPicker.Value = dateStartPicker.Value;
            }
            ChangeMode();
        }

        /// <summary>
        /// Here the start date moves instead, so the same 10th and 5th case sets start to the 5th.
        /// </summary>
        private void DateEndPickerLeave(object sender, EventArgs e)
        {
            if (dateEndPicker.Value < dateStartPicker.Value)
            {
                dateStartPicker.Value = dateEndPicker.Value;
            }
            ChangeMode();
        }
        /// <summary>
        /// Looks up a grid column by the Name set in InitializeComponent, such as "State" or
        /// "OpenFile"; a null name gives -1. The name must match an existing column, since
        /// Columns[name] yields null for an unknown name and reading Index then throws.
        /// </summary>
        private int GetColumnIndex(string columnName)
        {
            if (dgvFiles !=null)
            {
                if (dgvFiles.Columns != null)
                {
                    if (columnName != null)
                    {
                        return dgvFiles.Columns[columnName].Index;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Header clicks (row -1) are ignored. The path comes from the row's Tag, which AddRow sets
        /// on every row it creates. A click in a text column matches none of the four button
        /// indexes and does nothing.
        /// </summary>
        private void DgvFilesCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var indexOpenFile = GetColumnIndex("OpenFile");
            var indexOpenFolder = GetColumnIndex("OpenFolder");
            var indexImportToMt = GetColumnIndex("ImportToMt");
            var indexDeleteFile = GetColumnIndex("DeleteFile");
            var filePath = ((FileNameInfo)dgvFiles.Rows[e.RowIndex].Tag).FilePath;
            if (e.ColumnIndex == indexOpenFile)  OpenFileFromTable(filePath);
            if (e.ColumnIndex == indexOpenFolder) OpenFolderFromTable(filePath);
            if (e.ColumnIndex == indexImportToMt) ImportDataToMt(filePath);
            if (e.ColumnIndex == indexDeleteFile) DeleteFileFromTable(filePath);
        }
        /// <summary>
        /// Opens ImportDataToMtForm modally for the file and returns when it closes.
        /// </summary>
        private static void ImportDataToMt(string filePath)
        {
            using (var frm = new ImportDataToMtForm(filePath))
            {
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// After the delete, the table is refreshed; because the table has rows, RefreshFileTable
        /// drops the row whose file is gone. A failed delete is logged and its row stays.
        /// </summary>
        private void DeleteFileFromTable(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                Log("ERROR: " + e.Message);
            }
            RefreshFileTable();
        }

        /// <summary>
        /// Sets the label text and colour on the UI thread and, as a side effect, the enabled state
        /// of btnDownload.
        /// </summary>
        private void SetLabelStatus(LabelMessageType labelMessageType, string message)
        {
            InvokeInUI(() =>
                           {
                               if (labelMessageType == LabelMessageType.Ok)
                               {
                                   lbStateMessage.ForeColor = Color.Green;
                                   btnDownload.Enabled = true;
                               }
                               else if (labelMessageType == LabelMessageType.Error)
                               {
                                   lbStateMessage.ForeColor = Color.Red;
                                   btnDownload.Enabled = false;
                               }
                               lbStateMessage.Text = message;
                           }
                );
        }
        /// <summary>
        /// When rows exist, only rows whose files have vanished are removed, so files added to the
        /// folder later are not picked up. An empty table is filled from the folder instead.
        /// </summary>
        private void RefreshFileTable()
        {

            if (dgvFiles.Rows.Count > 0)
            {
                RemoveRowsOfMissingFiles();
            }
            else
            {
                PopulateTableByFilesInDir();
            }
        }

        /// <summary>
        /// Заполняем таблицу файлами в папке OutputDir
        /// Файлы берутся с маской: [0-9]+.zip
        /// </summary>
        private void PopulateTableByFilesInDir()
        { 
            // An empty folder setting lists nothing. A folder that is set but missing shows a
            // message instead of a listing.
            if (!string.IsNullOrEmpty(Settings.Default.OutputDir))
            {
                if (Directory.Exists(Settings.Default.OutputDir))
                {
                    // Directory.GetFiles returns full paths from the top level only, so subfolders
                    // are not scanned and each row's FilePath is absolute.
                    var files = Directory.GetFiles(Settings.Default.OutputDir);
                    foreach (var file in files)
                    {
                        // Only names ending in digits and ".zip" are listed.
                        if (!string.IsNullOrEmpty(Regex.Match(file, @"[0-9]+\.zip$").Value))
                        {
                            // Matching files are listed as Downloaded. For example, "rates123.zip"
                            // passes, while "data.zip" and "x7.ZIP" do not, since the match is
                            // case-sensitive.
                            AddRow(file, FileDownloadingState.Downloaded);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Constants.MessageCheckOutputFolder);
                }
            }
        }
        /// <summary>
        /// Удаляем строки из таблицы файлов, файлы которых были удалены
        /// </summary>
        private void RemoveRowsOfMissingFiles()
        {
            // Rows are collected first and removed afterwards, because removing from dgvFiles.Rows
            // inside the foreach would change the collection being enumerated.
            var removedRows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in dgvFiles.Rows)
            {
                // Only rows with a non-empty FilePath are checked; rows without a Tag or a path
                // are kept.
                if (row.Tag != null)
                    if (((FileNameInfo)row.Tag).FilePath != null)
                        if (((FileNameInfo)row.Tag).FilePath.Length > 0)
                            if (!File.Exists(((FileNameInfo)row.Tag).FilePath))
                                removedRows.Add(row);
            }
            foreach (var row in removedRows)
            {
                InvokeInUI(() => dgvFiles.Rows.Remove(row));
            }
        }
        /// <summary>
        /// Null or empty becomes "Unknown" for display.
        /// </summary>
        private string GetNormilizeCellValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "Unknown";
            return value;
        }
        /// <summary>
        /// Turns one date part of a file name into a short date string in the current culture,
        /// using FxtConverter.DatetimeParse with "000000" as its second argument. Null or empty
        /// input gives an empty string. A parse failure is rethrown as a plain Exception naming the
        /// input, which GetDataFileInfo catches.
        /// </summary>
        private string GetTextDateFromPartOfFileName(string dateTimeInString)
        {
            string result = "";
            if (!string.IsNullOrEmpty(dateTimeInString))
            {
                try
                {
                    var date = FxtConverter.DatetimeParse(dateTimeInString, "000000");
                    result = date.ToShortDateString();
                }
                catch (Exception)
                {
                    throw new Exception("Can`t get date from " + dateTimeInString);
                }
            }
            return result;
        }
        /// <summary>
        /// Text for the State column. Any value outside the three handled states throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetFileDownloadStateText(FileDownloadingState fileDownloadingState)
        {
            switch (fileDownloadingState)
            {
                case FileDownloadingState.Downloading:
                    return "Downloading";
                case FileDownloadingState.Downloaded:
                    return "Downloaded";
                case FileDownloadingState.Error:
                    return "Error";
                default:
                    throw new ArgumentOutOfRangeException("fileDownloadingState");
            }
        }
        /// <summary>
        /// Splits the file name on "__" into broker, symbol, type, start date and final date, in
        /// that order. The extension stays on the last part, so "B__S__T__d1__d2.zip" gives "B",
        /// "S", "T", "d1" and "d2.zip". With fewer than five parts or an unparsable date, fields
        /// already read keep their values, the rest show "Unknown", and the state becomes Error.
        /// For example, "123.zip" gives broker "123.zip" and "Unknown" for the rest. FilePath is
        /// set first, so it survives any failure.
        /// </summary>
        private FileNameInfo GetDataFileInfo(string file, FileDownloadingState fileDownloadingState)
        {
            var result = new FileNameInfo();
            try
            {
                result.FilePath = file;
                string filename = Path.GetFileName(file);
                var parts = filename.Split(new[] { "__" }, StringSplitOptions.None);
                result.Broker = parts[0];
                result.Symbol = parts[1];
                result.Type = parts[2];
                result.StartDate = GetTextDateFromPartOfFileName(parts[3]);
                result.FinalDate = GetTextDateFromPartOfFileName(parts[4]);
                result.State = fileDownloadingState;
            }
            catch (Exception)
            {
                result.Broker = GetNormilizeCellValue(result.Broker);
                result.Symbol = GetNormilizeCellValue(result.Symbol);
                result.Type = GetNormilizeCellValue(result.Type);
                result.StartDate = GetNormilizeCellValue(result.StartDate);
                result.FinalDate = GetNormilizeCellValue(result.FinalDate);
                result.State = FileDownloadingState.Error;
            }
            return result;
        }
        /// <summary>
        /// Writes the five parsed fields into the row's cells by column name, each through
        /// InvokeInUI.
        /// </summary>
        private void FillFilenameInfo(FileNameInfo fileNameInfo, int rowIndex)
        {
            SetDataGridCellValue(dgvFiles[GetColumnIndex("Broker"), rowIndex], fileNameInfo.Broker);
            SetDataGridCellValue(dgvFiles[GetColumnIndex("Symbol"), rowIndex], fileNameInfo.Symbol);
            SetDataGridCellValue(dgvFiles[GetColumnIndex("Type"), rowIndex], fileNameInfo.Type);
            SetDataGridCellValue(dgvFiles[GetColumnIndex("StartDate"), rowIndex], fileNameInfo.StartDate);
            SetDataGridCellValue(dgvFiles[GetColumnIndex("FinalDate"), rowIndex], fileNameInfo.FinalDate);
        }
        /// <summary>
        /// Индикация состояния скачивания файла в DataGridViewRow
        /// </summary>
        private bool DonloadingFiles
        {
            // True as soon as any row's FileNameInfo is in the Downloading state. Rows without a
            // Tag are skipped, and an empty grid gives false.
            get
            {
                foreach (DataGridViewRow row in dgvFiles.Rows)
                {
                    var dataFileInfo = ExtractRowTag(row);
                    if (dataFileInfo != null)
                    {
                        if (dataFileInfo.State == FileDownloadingState.Downloading)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Refreshes the State text and background colour from the row's Tag; rows without one are
        /// left unchanged.
        /// </summary>
        private void UpdateRowState(DataGridViewRow row)
        {
            var dataFileInfo = ExtractRowTag(row);
            if (dataFileInfo != null)
            {
                SetDataGridCellValue(row.Cells[GetColumnIndex("State")], GetFileDownloadStateText(dataFileInfo.State));
                SetRowColor(row);
            }
        }
        /// <summary>
        /// Parses the name, fills the cells, stores the FileNameInfo as the row's Tag, and sets its
        /// State text and colour. GetFileRow passes Downloading and the folder scan passes
        /// Downloaded, but a name that cannot be parsed ends up in Error whatever was passed.
        /// </summary>
        private DataGridViewRow AddRow(string filename, FileDownloadingState state)
        {
            // FillFilenameInfo and the Tag lookup below use the index of the row added here, so
            // downloads that add rows at the same time each fill their own row.
            var index = 0;
            // Rows.Add returns the new row's index, and the blocking Invoke assigns it before it
            // is used below.
            InvokeInUI(() => index = dgvFiles.Rows.Add());
            var filenameInfo = GetDataFileInfo(filename, state);
            FillFilenameInfo(filenameInfo, index);
            var row = dgvFiles.Rows[index];
            // The Tag is set only after the cells are filled. Until then ExtractRowTag returns
            // null for this row, so FindRow and DonloadingFiles skip it.
            InvokeInUI(() => row.Tag = filenameInfo);
            UpdateRowState(row);
            return row;
        }
        /// <summary>
        /// Открываем папку где находится файл. (F)
        /// Выделяем таргет файл.
        /// </summary>
        private static void OpenFolderFromTable(string filePath)
        {
            // Opens Explorer with the file selected, quoting the path so spaces survive. Nothing
            // happens if the file no longer exists.
            if (File.Exists(filePath)) Process.Start("explorer.exe", "/select,\"" + filePath + "\""); 
        }
        /// <summary>
        /// Открываем файл соответствующей программой установленной в винде
        /// </summary>
        private static void OpenFileFromTable(string filePath)
        {
            // Nothing happens if the file no longer exists.
            if(File.Exists(filePath))Process.Start(filePath); /* open the file with the application registered in Windows for such type of file*/
        }

        /// <summary>
        /// Disposes the designer components when disposing is true, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, option group, date pickers, radio buttons and file grid, and wires
        /// their events to the handlers above. It also sets the column Names that GetColumnIndex
        /// looks up.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataClientMainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnConnect = new System.Windows.Forms.ToolStripButton();
            this.btnOptions = new System.Windows.Forms.ToolStripButton();
            this.btnActivate = new System.Windows.Forms.ToolStripButton();
            this.btnAbout = new System.Windows.Forms.ToolStripButton();
            this.txtUsrLvl = new System.Windows.Forms.ToolStripLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.OptionGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxBroker = new System.Windows.Forms.ComboBox();
            this.cbxSymbol = new System.Windows.Forms.ComboBox();
            this.lblBroker = new System.Windows.Forms.Label();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lbStateMessage = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbTickData = new System.Windows.Forms.RadioButton();
            this.rbMinuteData = new System.Windows.Forms.RadioButton();
            this.gpbDates = new System.Windows.Forms.GroupBox();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.dateEndPicker = new System.Windows.Forms.DateTimePicker();
            this.dateStartPicker = new System.Windows.Forms.DateTimePicker();
            this.btnDownload = new System.Windows.Forms.Button();
            this.dgvFiles = new System.Windows.Forms.DataGridView();
            this.Broker = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Symbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinalDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OpenFile = new System.Windows.Forms.DataGridViewButtonColumn();
            this.OpenFolder = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ImportToMt = new System.Windows.Forms.DataGridViewButtonColumn();
            this.DeleteFile = new System.Windows.Forms.DataGridViewButtonColumn();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.OptionGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gpbDates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnConnect,
            this.btnOptions,
            this.btnActivate,
            this.btnAbout,
            this.txtUsrLvl});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(645, 25);
            this.toolStrip1.TabIndex = 16;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnConnect
            // 
            this.btnConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnConnect.Image")));
            this.btnConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(72, 22);
            this.btnConnect.Text = "Connect";
            this.btnConnect.Click += new System.EventHandler(this.BtnConnectClick);
            // 
            // btnOptions
            // 
            this.btnOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnOptions.Image")));
            this.btnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(69, 22);
            this.btnOptions.Text = "Options";
            this.btnOptions.Click += new System.EventHandler(this.BtnOptionsClick);
            // 
            // btnActivate
            // 
            this.btnActivate.Image = ((System.Drawing.Image)(resources.GetObject("btnActivate.Image")));
            this.btnActivate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(70, 22);
            this.btnActivate.Text = "Activate";
            this.btnActivate.Click += new System.EventHandler(this.BtnActivateClick);
            // 
            // btnAbout
            // 
            this.btnAbout.Image = ((System.Drawing.Image)(resources.GetObject("btnAbout.Image")));
            this.btnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(60, 22);
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.BtnAboutClick);
            // 
            // txtUsrLvl
            // 
            this.txtUsrLvl.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txtUsrLvl.Name = "txtUsrLvl";
            this.txtUsrLvl.Size = new System.Drawing.Size(244, 22);
            this.txtUsrLvl.Text = "Getting information about subcription type...";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatusLabel,
            this.tsslStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 395);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(645, 22);
            this.statusStrip1.TabIndex = 17;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatusLabel
            // 
            this.tsslStatusLabel.Name = "tsslStatusLabel";
            this.tsslStatusLabel.Size = new System.Drawing.Size(42, 17);
            this.tsslStatusLabel.Text = "Status:";
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(22, 17);
            this.tsslStatus.Text = "     ";
            // 
            // OptionGroupBox
            // 
            this.OptionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OptionGroupBox.Controls.Add(this.groupBox2);
            this.OptionGroupBox.Controls.Add(this.lbStateMessage);
            this.OptionGroupBox.Controls.Add(this.groupBox1);
            this.OptionGroupBox.Controls.Add(this.gpbDates);
            this.OptionGroupBox.Controls.Add(this.btnDownload);
            this.OptionGroupBox.Location = new System.Drawing.Point(8, 28);
            this.OptionGroupBox.Name = "OptionGroupBox";
            this.OptionGroupBox.Size = new System.Drawing.Size(631, 124);
            this.OptionGroupBox.TabIndex = 18;
            this.OptionGroupBox.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxBroker);
            this.groupBox2.Controls.Add(this.cbxSymbol);
            this.groupBox2.Controls.Add(this.lblBroker);
            this.groupBox2.Controls.Add(this.lblSymbol);
            this.groupBox2.Location = new System.Drawing.Point(4, 9);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(215, 70);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Symbol info";
            // 
            // cbxBroker
            // 
            this.cbxBroker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBroker.FormattingEnabled = true;
            this.cbxBroker.Location = new System.Drawing.Point(51, 15);
            this.cbxBroker.Name = "cbxBroker";
            this.cbxBroker.Size = new System.Drawing.Size(134, 21);
            this.cbxBroker.TabIndex = 16;
            this.cbxBroker.SelectedIndexChanged += new System.EventHandler(this.CbxBrokerSelectedIndexChanged);
            // 
            // cbxSymbol
            // 
            this.cbxSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSymbol.FormattingEnabled = true;
            this.cbxSymbol.Location = new System.Drawing.Point(51, 41);
            this.cbxSymbol.Name = "cbxSymbol";
            this.cbxSymbol.Size = new System.Drawing.Size(134, 21);
            this.cbxSymbol.TabIndex = 17;
            this.cbxSymbol.SelectedIndexChanged += new System.EventHandler(this.CbxSymbolSelectedIndexChanged);
            // 
            // lblBroker
            // 
            this.lblBroker.AutoSize = true;
            this.lblBroker.Location = new System.Drawing.Point(6, 18);
            this.lblBroker.Name = "lblBroker";
            this.lblBroker.Size = new System.Drawing.Size(38, 13);
            this.lblBroker.TabIndex = 18;
            this.lblBroker.Text = "Broker";
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new System.Drawing.Point(6, 44);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(41, 13);
            this.lblSymbol.TabIndex = 19;
            this.lblSymbol.Text = "Symbol";
            // 
            // lbStateMessage
            // 
            this.lbStateMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbStateMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbStateMessage.Location = new System.Drawing.Point(225, 85);
            this.lbStateMessage.Name = "lbStateMessage";
            this.lbStateMessage.Size = new System.Drawing.Size(330, 33);
            this.lbStateMessage.TabIndex = 24;
            this.lbStateMessage.Text = "           ";
            this.lbStateMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbTickData);
            this.groupBox1.Controls.Add(this.rbMinuteData);
            this.groupBox1.Location = new System.Drawing.Point(493, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(132, 70);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data type";
            // 
            // rbTickData
            // 
            this.rbTickData.AutoSize = true;
            this.rbTickData.Location = new System.Drawing.Point(6, 34);
            this.rbTickData.Name = "rbTickData";
            this.rbTickData.Size = new System.Drawing.Size(70, 17);
            this.rbTickData.TabIndex = 23;
            this.rbTickData.Text = "Tick data";
            this.rbTickData.UseVisualStyleBackColor = true;
            this.rbTickData.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // rbMinuteData
            // 
            this.rbMinuteData.AutoSize = true;
            this.rbMinuteData.Checked = true;
            this.rbMinuteData.Location = new System.Drawing.Point(6, 15);
            this.rbMinuteData.Name = "rbMinuteData";
            this.rbMinuteData.Size = new System.Drawing.Size(81, 17);
            this.rbMinuteData.TabIndex = 22;
            this.rbMinuteData.TabStop = true;
            this.rbMinuteData.Text = "Minute data";
            this.rbMinuteData.UseVisualStyleBackColor = true;
            this.rbMinuteData.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
            // 
            // gpbDates
            // 
            this.gpbDates.Controls.Add(this.lblEndDate);
            this.gpbDates.Controls.Add(this.lblStartDate);
            this.gpbDates.Controls.Add(this.dateEndPicker);
            this.gpbDates.Controls.Add(this.dateStartPicker);
            this.gpbDates.Location = new System.Drawing.Point(225, 9);
            this.gpbDates.Name = "gpbDates";
            this.gpbDates.Size = new System.Drawing.Size(262, 70);
            this.gpbDates.TabIndex = 15;
            this.gpbDates.TabStop = false;
            this.gpbDates.Text = "Date range";
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.Location = new System.Drawing.Point(7, 47);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(53, 13);
            this.lblEndDate.TabIndex = 7;
            this.lblEndDate.Text = "Final date";
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Location = new System.Drawing.Point(6, 19);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(53, 13);
            this.lblStartDate.TabIndex = 6;
            this.lblStartDate.Text = "Start date";
            // 
            // dateEndPicker
            // 
            this.dateEndPicker.CustomFormat = "dd MMMM yyyy";
            this.dateEndPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateEndPicker.Location = new System.Drawing.Point(66, 44);
            this.dateEndPicker.Name = "dateEndPicker";
            this.dateEndPicker.Size = new System.Drawing.Size(150, 20);
            this.dateEndPicker.TabIndex = 5;
            this.dateEndPicker.Leave += new System.EventHandler(this.DateEndPickerLeave);
            // 
            // dateStartPicker
            // 
            this.dateStartPicker.CustomFormat = "dd MMMM yyyy";
            this.dateStartPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateStartPicker.Location = new System.Drawing.Point(65, 17);
            this.dateStartPicker.Name = "dateStartPicker";
            this.dateStartPicker.Size = new System.Drawing.Size(151, 20);
            this.dateStartPicker.TabIndex = 4;
            this.dateStartPicker.Leave += new System.EventHandler(this.DateStartPickerLeave);
            // 
            // btnDownload
            // 
            this.btnDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnDownload.Location = new System.Drawing.Point(6, 85);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(213, 33);
            this.btnDownload.TabIndex = 14;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.BtnDownloadClick);
            // 
            // dgvFiles
            // 
            this.dgvFiles.AllowUserToAddRows = false;
            this.dgvFiles.AllowUserToDeleteRows = false;
            this.dgvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Broker,
            this.Symbol,
            this.Type,
            this.StartDate,
            this.FinalDate,
            this.State,
            this.OpenFile,
            this.OpenFolder,
            this.ImportToMt,
            this.DeleteFile});
            this.dgvFiles.Location = new System.Drawing.Point(8, 158);
            this.dgvFiles.Name = "dgvFiles";
            this.dgvFiles.ReadOnly = true;
            this.dgvFiles.RowHeadersVisible = false;
            this.dgvFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFiles.Size = new System.Drawing.Size(631, 234);
            this.dgvFiles.TabIndex = 19;
            this.dgvFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvFilesCellContentClick);
            // 
            // Broker
            // 
            this.Broker.HeaderText = "Broker";
            this.Broker.Name = "Broker";
            this.Broker.ReadOnly = true;
            this.Broker.Width = 80;
            // 
            // Symbol
            // 
            this.Symbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Symbol.HeaderText = "Symbol";
            this.Symbol.Name = "Symbol";
            this.Symbol.ReadOnly = true;
            this.Symbol.Width = 66;
            // 
            // Type
            // 
            this.Type.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            this.Type.Width = 56;
            // 
            // StartDate
            // 
            this.StartDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.StartDate.HeaderText = "Start date";
            this.StartDate.Name = "StartDate";
            this.StartDate.ReadOnly = true;
            this.StartDate.Width = 78;
            // 
            // FinalDate
            // 
            this.FinalDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FinalDate.HeaderText = "Final date";
            this.FinalDate.Name = "FinalDate";
            this.FinalDate.ReadOnly = true;
            this.FinalDate.Width = 78;
            // 
            // State
            // 
            this.State.HeaderText = "State";
            this.State.Name = "State";
            this.State.ReadOnly = true;
            this.State.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.State.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.State.ToolTipText = "Downloading state";
            this.State.Width = 72;
            // 
            // OpenFile
            // 
            this.OpenFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OpenFile.HeaderText = "Open";
            this.OpenFile.MinimumWidth = 40;
            this.OpenFile.Name = "OpenFile";
            this.OpenFile.ReadOnly = true;
            this.OpenFile.Text = "Open";
            this.OpenFile.ToolTipText = "Open file";
            this.OpenFile.UseColumnTextForButtonValue = true;
            // 
            // OpenFolder
            // 
            this.OpenFolder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OpenFolder.HeaderText = "Folder";
            this.OpenFolder.MinimumWidth = 39;
            this.OpenFolder.Name = "OpenFolder";
            this.OpenFolder.ReadOnly = true;
            this.OpenFolder.Text = "Folder";
            this.OpenFolder.ToolTipText = "Open folder with file";
            this.OpenFolder.UseColumnTextForButtonValue = true;
            // 
            // ImportToMt
            // 
            this.ImportToMt.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.ImportToMt.DefaultCellStyle = dataGridViewCellStyle1;
            this.ImportToMt.HeaderText = "To MT";
            this.ImportToMt.MinimumWidth = 45;
            this.ImportToMt.Name = "ImportToMt";
            this.ImportToMt.ReadOnly = true;
            this.ImportToMt.Text = "To MT";
            this.ImportToMt.ToolTipText = "Import data file to MetaTrader";
            this.ImportToMt.UseColumnTextForButtonValue = true;
            // 
            // DeleteFile
            // 
            this.DeleteFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DeleteFile.HeaderText = "Delete";
            this.DeleteFile.MinimumWidth = 45;
            this.DeleteFile.Name = "DeleteFile";
            this.DeleteFile.ReadOnly = true;
            this.DeleteFile.Text = "Delete";
            this.DeleteFile.ToolTipText = "Delete file";
            this.DeleteFile.UseColumnTextForButtonValue = true;
            // 
            // DataClientMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 417);
            this.Controls.Add(this.dgvFiles);
            this.Controls.Add(this.OptionGroupBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DataClientMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FenroVio Client";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LtdClientMainFormFormClosed);
            this.Shown += new System.EventHandler(this.LtdClientMainFormShown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.OptionGroupBox.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gpbDates.ResumeLayout(false);
            this.gpbDates.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Container for designer-created components, disposed in Dispose when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnConnect;
        private System.Windows.Forms.ToolStripButton btnOptions;
        private System.Windows.Forms.ToolStripButton btnAbout;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton btnActivate;
        /// <summary>
        /// Holds the broker, date and data-type controls and btnDownload. SetMode disables it as a
        /// whole while any download runs.
        /// </summary>
        private System.Windows.Forms.GroupBox OptionGroupBox;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Label lblBroker;
        private System.Windows.Forms.ComboBox cbxSymbol;
        private System.Windows.Forms.ComboBox cbxBroker;
        private System.Windows.Forms.GroupBox gpbDates;
        private System.Windows.Forms.Label lblEndDate;
        private System.Windows.Forms.Label lblStartDate;
        private System.Windows.Forms.DateTimePicker dateEndPicker;
        private System.Windows.Forms.DateTimePicker dateStartPicker;
        /// <summary>
        /// Several handlers set its enabled state; where ChangeMode is called afterwards,
        /// SetLabelStatus sets it again.
        /// </summary>
        private System.Windows.Forms.Button btnDownload;
        /// <summary>
        /// Each row's Tag holds the FileNameInfo that FindRow, DonloadingFiles and the
        /// button-column clicks read.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvFiles;
        /// <summary>
        /// Text written by Log and by SetMode for the ready, finished and downloading modes.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbTickData;
        private System.Windows.Forms.RadioButton rbMinuteData;
        private System.Windows.Forms.DataGridViewTextBoxColumn Broker;
        private System.Windows.Forms.DataGridViewTextBoxColumn Symbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinalDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn State;
        private System.Windows.Forms.DataGridViewButtonColumn OpenFile;
        private System.Windows.Forms.DataGridViewButtonColumn OpenFolder;
        private System.Windows.Forms.DataGridViewButtonColumn ImportToMt;
        private System.Windows.Forms.DataGridViewButtonColumn DeleteFile;
        /// <summary>
        /// Text and colour are set by SetLabelStatus.
        /// </summary>
        private System.Windows.Forms.Label lbStateMessage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
        /// <summary>
        /// Shows the text from GetAdditionalInfo, set in UpdateSettingsByServiceType.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel txtUsrLvl;
    }
}
