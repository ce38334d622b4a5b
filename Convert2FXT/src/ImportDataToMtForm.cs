/*
 * Imports a tick or one-minute price file into a MetaTrader 4 terminal for testing. A path that is
 * typed, browsed or given to the constructor is unzipped if needed and parsed by InputFileInfo to
 * fill the date, symbol and type labels, and a FxtConverter is built for it. The symbol combo box
 * is filled from the terminal's symbol files. Start makes sure the terminal info file and helper
 * expert exist, then runs ConvertToFxt on a worker thread: it converts, moves the generated .hst
 * files (and, for ticks, the .fxt file) into the terminal, then launches the terminal with a
 * patching expert and waits for its result file. Worker code reaches most controls through the
 * Invoke-based helpers, and ChangeMode switches the inputs off for Importing and back on for
 * Preparing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using ForexTesterSoftware.Lib;
using ForexTesterSoftware.Lib.UserControls;
using Ionic.Zip;

namespace Convert2FXT
{
  public partial class ImportDataToMtForm : Form
  {
    /// <summary>
    /// Path actually fed to the converter: the extracted .txt when a zip was chosen, otherwise the
    /// path as given. GetDataFile sets it; LoadFileInfo and the Start handler read it.
    /// </summary>
    private string _convertFileName = "";
    /// <summary>
    /// Applied to the text box in the Shown handler, so the normal TextChanged flow loads this
    /// file.
    /// </summary>
    private string _inputFileFromConstructor = "";

    /// <summary>
    /// Replaced by ConverterInitialize on each successful load and again at Start, so each
    /// conversion uses a new instance with fresh event subscriptions.
    /// </summary>
    private FxtConverter _converter;
    /// <summary>
    /// Set from the parsed file. It decides whether an .fxt file is moved, which radio button is
    /// forced, and the patch overwrite flag.
    /// </summary>
    DataTypes _currentDataType;

    public ImportDataToMtForm()
    {
      InitializeComponent();
    }

    public ImportDataToMtForm(string filename)
    {
      InitializeComponent();
      _inputFileFromConstructor = filename;
    }

    /// <summary>
    /// These delegates let each helper call itself again on the UI thread through Control.Invoke.
    /// </summary>
    private delegate void ChangeModeCallback(ProgramModes newMode);
    private delegate string GetMtSymbolCallback();
    private delegate void SetProgressCallback(int percent);
    private delegate void SetProgressVisibleCallback(bool visible);

    /// <summary>
    /// Chooses which terminal file is read: symbols.sel or symbols.raw.
    /// </summary>
    private enum SelectedSymbolsMode { SelectedSymbols, AllSymbols }   
    
    /// <summary>
    /// Sets the bar from any thread. Off the UI thread the call is marshalled through Invoke, and
    /// any failure is wrapped in a new exception.
    /// </summary>
    private void SetProgress(int percent)
    {
       if (progressBar1.InvokeRequired)
      {
        SetProgressCallback d = SetProgress;
        try
        {
          Invoke(d, percent);
        }
        catch(Exception ex)
        {
          throw new Exception("Cant set progressBar value", ex);
        }
      }
      else
      {
        progressBar1.Value = percent;
      }
    }

    /// <summary>
    /// Same marshalling pattern as SetProgress, applied to the bar's visibility.
    /// </summary>
    private void SetProgressVisible(bool visible)
    {
      if (progressBar1.InvokeRequired)
      {
        SetProgressVisibleCallback d = SetProgressVisible;
        try
        {
          Invoke(d, visible);
        }
        catch(Exception ex)
        {
          throw new Exception("Cant set progressBar visible", ex);
        }
      }
      else
      {
        progressBar1.Visible = visible;
      }
    }
    
    /// <summary>
    /// Switches the input controls on or off as a group. Any mode other than Preparing leaves them
    /// disabled. The spread option is touched only when the type label shows ticks, so for
    /// one-minute data it stays disabled as LoadFileInfo left it. Off the UI thread the call is
    /// re-invoked, and any exception from Invoke is discarded.
    /// </summary>
    private void ChangeMode(ProgramModes newMode)
    {
      if (tbInputFile.InvokeRequired)
      {
        ChangeModeCallback d = ChangeMode;
        try
        {
          Invoke(d, newMode);
        }
        catch
        {
        }
      }
      else
      {
        var enabled = false;
        switch (newMode)
        {
          case ProgramModes.Importing:
            enabled = false;
            break;

          case ProgramModes.Preparing:
            enabled = true;
            break;
        }
        btnStartConvert.Enabled = enabled;
        tbInputFile.Enabled = enabled;
        btnLoadFile.Enabled = enabled;
        mtFoldersUc1.Enabled = enabled;
        cbSymbolsForTest.Enabled = enabled;
        if (lbDataType.Text == Consts.LabelDataTypeTicks)
        {
          rbUseRealSpread.Enabled = enabled;
        }
        rbUseRealVolume.Enabled = enabled;
      }
    }

    /// <summary>
    /// ConvertToFxt and MoveTo call this from the worker thread, so the combo text is then fetched
    /// through Invoke.
    /// </summary>
    private string GetMtSymbol()
    {
      if (cbSymbolsForTest.InvokeRequired)
      {
        GetMtSymbolCallback d = GetMtSymbol;
        try
        {
          // Invoke returns the delegate's result as an object, which is turned back into the
          // string.
          return (Invoke(d)).ToString();
        }
        catch (Exception ex)
        {
          throw new Exception("Cant get cbSymbolsForTest", ex);
        }
      }
      else
      {
        return cbSymbolsForTest.Text;
      }
    }

    private void ImportDataToMt_FormClosing(object sender, FormClosingEventArgs e)
    {
      Config.Instance.Save();
    }

    /// <summary>
    /// Moves one file and reports success. A missing source counts as success with nothing moved.
    /// An existing destination is kept when replace is false. Otherwise it is made writable, the
    /// terminal is asked to close while its process is found, and the file is then deleted and
    /// replaced. Any exception is logged and returns false.
    /// </summary>
    private bool MoveFile(string fileName, string sourceFolder, string destFolder, bool replace = true)
    {
      string sourceFilePath = Path.Combine(sourceFolder, fileName);
      string destFilePath = Path.Combine(destFolder, fileName);
      try
      {
        if (File.Exists(sourceFilePath))
        {
          if (!File.Exists(destFilePath))
          {
            File.Move(sourceFilePath, destFilePath);
          }
          else
          {
            if (replace)
            { 
              File.SetAttributes(destFilePath, FileAttributes.Normal);
              // timeOut counts 200 ms sleeps. The message and shutdown request fire on the first
              // pass, then after more than 500 sleeps (about every 100 seconds) while the terminal
              // is still running.
              int timeOut = 0;
              while (TerminalIsRunning)
              {
                if (timeOut > 500 || timeOut == 0)
                {
                  MessageBox.Show(Consts.MessageCloseTerminalMt);
                  Terminal.ShutDown(TerminalPath);
                  timeOut = 0;
                }
                Thread.Sleep(200);
                timeOut++;
              }
              File.Delete(destFilePath);
              File.Move(sourceFilePath, destFilePath);
            }
          }
        }

        return true;
      }
      catch(Exception ex)
      {
        Logger.Instance.LogEasy(ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Moves the symbol's history file for each of nine periods, given in minutes from 1 to 43200;
    /// for example EURUSD60.hst holds hourly bars. Both folders are created first so a missing
    /// folder does not raise.
    /// </summary>
    private bool MoveHstFiles(string sourceFolder, string destFolder)
    {
      string symbol = GetMtSymbol();
      
      if (!Directory.Exists(sourceFolder)) Directory.CreateDirectory(sourceFolder);
      if (!Directory.Exists(destFolder)) Directory.CreateDirectory(destFolder);

      // Every standard timeframe file is moved in turn. MoveFile returns true even when a source
      // file is absent and false on I/O errors, which stops this chain.
      if (MoveFile(symbol + "1.hst", sourceFolder, destFolder))
        if (MoveFile(symbol + "5.hst", sourceFolder, destFolder))
          if (MoveFile(symbol + "15.hst", sourceFolder, destFolder))
            if (MoveFile(symbol + "30.hst", sourceFolder, destFolder))
              if (MoveFile(symbol + "60.hst", sourceFolder, destFolder))
                if (MoveFile(symbol + "240.hst", sourceFolder, destFolder))
                  if (MoveFile(symbol + "1440.hst", sourceFolder, destFolder))
                    if (MoveFile(symbol + "10080.hst", sourceFolder, destFolder))
                      if (MoveFile(symbol + "43200.hst", sourceFolder, destFolder))
                        return true;
      return false;
    }

    /// <summary>
    /// Moves output from the application data folder into the terminal: history files always, and
    /// for tick data also the symbol's "1_0.fxt" file into the tester folder. When the terminal
    /// gives no history path, the import is cancelled here and false is returned.
    /// </summary>
    private bool MoveTo()
    {
      string mtHistoryPath = Terminal.MtHistoryPath(TerminalPath);
      if (!string.IsNullOrEmpty(mtHistoryPath))
      {
        if (MoveHstFiles(DataPath, mtHistoryPath))
        {
          if (_currentDataType == DataTypes.Ticks)
          {
            var symbol = GetMtSymbol();
            string fxtFileName = symbol + "1_0.fxt";
            if (!MoveFile(fxtFileName, DataPath, Terminal.MtTesterFilesPath(TerminalPath)))
              return false;
          }
          return true;
        }
      }
      else
      {
        CancelConverting();
      }
      return false;
    }

    /// <summary>
    /// Extracts the first entry ending in .txt (case-insensitive, folder part dropped) next to the
    /// zip, overwriting any file of that name, and returns its path. A corrupt archive shows a
    /// message, closes the form and returns null. A zip with no .txt entry throws, and GetDataFile
    /// catches that.
    /// </summary>
    private string Unzip(string zipFileInput)
    {
      try
      {
        using (ZipFile zip = new ZipFile(zipFileInput))
        {
          zip.ExtractProgress += ZipExtractProgress;
          foreach (ZipEntry entry in zip)
          {
            var filename = Path.GetFileName(entry.FileName);
            if (Path.GetExtension(filename.ToLower()) == ".txt")
            {
              var currentDir = Path.GetDirectoryName(zipFileInput);
              using (FileStream fs = new FileStream(Path.Combine(currentDir, filename), FileMode.Create))
                entry.Extract(fs);
              return Path.Combine(currentDir, filename);
            }
          }
        }
      }
      catch(ZipException)
      {
        MessageBox.Show(Consts.MessageCantUnzipFile);
        Close();
        return null;
      }

      throw new Exception("Sorry, was not able to unzip file");
    }

    /// <summary>
    /// Turns extracted bytes into a percent; for example 512 of 2048 bytes gives 25. The bar only
    /// moves up within one extraction. DoEvents keeps the form repainting, because extraction runs
    /// inside a UI event handler.
    /// </summary>
    void ZipExtractProgress(object sender, ExtractProgressEventArgs e)
    {
      if (e.TotalBytesToTransfer > 0)
      {
        var percent = e.BytesTransferred * 100 / e.TotalBytesToTransfer;
        if (progressBar1.Value < percent)
        {
          progressBar1.Value =(int)percent;
          toolStripStatusLabel1.Text = string.Format(Consts.UnzipingPercentStringFormat, percent);
        }
      }
      Application.DoEvents();
    }

    /// <summary>
    /// Decided only by a .zip extension, in any letter case, and only for a file that exists.
    /// </summary>
    private static bool IsZipFile(string filePath)
    {
      if (File.Exists(filePath))
      {
        var fileInfo = new FileInfo(filePath);
        if (fileInfo.Extension.ToLower() == ".zip")
          return true;
      }
      return false;
    }

    /// <summary>
    /// Resolves the chosen path to the file to convert and stores it in _convertFileName. A zip is
    /// unzipped to its text file; any other file passes through unchanged. The file inputs are
    /// disabled meanwhile. If unzipping throws, the zip path itself is kept.
    /// </summary>
    private string GetDataFile(string filename)
    {
      tbInputFile.Enabled = false;
      btnLoadFile.Enabled = false;

      if (IsZipFile(filename))
      {
        progressBar1.Value = 1;
        progressBar1.Visible = true;
        try
        {
          _convertFileName = Unzip(filename);
        }
        catch(Exception)
        {
          _convertFileName = filename;
        }
        progressBar1.Visible = false;
      }
      else
      {
        _convertFileName = filename;
      }

      tbInputFile.Enabled = true;
      btnLoadFile.Enabled = true;
      return _convertFileName;

    }
    /// <summary>
    /// Paths of five characters or fewer are ignored. On success the dates, symbol and type are
    /// shown, one-minute data forces real volume and disables the spread option, and a new
    /// converter is built. A parse error resets the labels to placeholders and shows the warning,
    /// leaving the earlier converter and data type in place.
    /// </summary>
    private void LoadFileInfo()
    {
      if (_convertFileName.Length > 5)
      {
        InputFileInfo fileInfo;

        try
        {
          fileInfo = InputFileInfo.GetInputFileInfo(_convertFileName);
          _currentDataType = fileInfo.DataType;
          if (_currentDataType == DataTypes.M1)
            rbUseRealVolume.Checked= true;
          else
            rbUseRealSpread.Checked = true;
          rbUseRealSpread.Enabled = !(_currentDataType == DataTypes.M1);
          lbMtInfo.Enabled = !(_currentDataType == DataTypes.M1);

          ShowDataType(_currentDataType);
          lbStartDate.Text = fileInfo.DateFrom.ToShortDateString();
          // Changing this label raises LbSymbolTextChanged, which reloads the symbol list when the
          // folder is valid.
          lbSymbol.Text = fileInfo.Symbol;
          lbEndDate.Text = fileInfo.DateTo.ToShortDateString();

          lbInvalidFileInfo.Visible = false;
          ConverterInitialize(fileInfo);
        }
        catch (Exception)
        {
          var point = ".  ";
          lbStartDate.Text = point;
          lbSymbol.Text = point;
          lbEndDate.Text = point;
          lbDataType.Text = point;

          lbInvalidFileInfo.Visible = true;
        }
      }
    }

    /// <summary>
    /// Returns an empty list when there is no terminal.exe, no symbol file, or a read error (which
    /// is logged). The record count comes from the file length, and each record is a 12-char name
    /// followed by a skipped tail.
    /// </summary>
    private List<String> GetSymbolsFromFile(string terminalPath, SelectedSymbolsMode selectedSymbolsMode)
    {
      List<String> symbols = new List<string>();
      string symbolsFile = "";

      if (!string.IsNullOrEmpty(terminalPath))
      {
        if (File.Exists(Path.Combine(terminalPath, "terminal.exe")))
        {
          try
          {
            string mtHistoryFolder = Terminal.MtHistoryPath(terminalPath);

            if (selectedSymbolsMode == SelectedSymbolsMode.SelectedSymbols)
              symbolsFile = Path.Combine(mtHistoryFolder, "symbols.sel");
            else
            if (selectedSymbolsMode == SelectedSymbolsMode.AllSymbols)
              symbolsFile = Path.Combine(mtHistoryFolder, "symbols.raw");

            if (File.Exists(symbolsFile))
            { 
              int periodSize;
              int nSymbolsForRead = 0;
              FileStream st = new FileStream(symbolsFile, FileMode.Open);
              using (BinaryReader reader = new BinaryReader(st))
              {
                FileInfo fileInfo = new FileInfo(symbolsFile);

                if (selectedSymbolsMode == SelectedSymbolsMode.SelectedSymbols)
                {
                  // For example, a 772-byte file gives (772 - 4) / 128 = 6 records.
                  nSymbolsForRead = ((int) (fileInfo.Length - 4))/128; //каждый символ занимает по 128 байт, 4 начальных байта формата отбрасываем
                  periodSize = 116; //после считывания Name еще offset (4х4) и description (16*char=32)
                }
                else
                {
                  // For example, a 19360-byte file gives 19360 / 1936 = 10 records.
                  nSymbolsForRead = (int)(fileInfo.Length) / 1936; //1936=1924+12 - //Name (12 byte) и все остальные данные 1924 - Count = n*(12+1924)
                  periodSize = 1924; 
                }
                //кол-во символов = размер файла деленный не длину одного описания символа (128)          
                if (selectedSymbolsMode == SelectedSymbolsMode.SelectedSymbols)
                  reader.BaseStream.Seek(4, SeekOrigin.Begin);
                
                // The reader decodes UTF-8 by default, so 12 ASCII chars take 12 bytes and name
                // plus skip make one record: 12 + 116 = 128 and 12 + 1924 = 1936.
                for (int i = 0; i < nSymbolsForRead; i++)
                {
                  // The name field is null-padded to 12 chars; a 12-char name has no null.
                  string symbol = GetCorrectSymbol(new string(reader.ReadChars(12)));
                  symbols.Add(symbol);
                  reader.BaseStream.Seek(periodSize, SeekOrigin.Current);
                }
              }
              st.Close();
            }
          }
          catch (Exception ex)
          {
            Logger.Instance.LogEasy(ex.Message + Environment.NewLine + ex.StackTrace);
          }
        }
      }
      return symbols;
    }

    /// <summary>
    /// For example, "EURUSD" followed by six nulls gives "EURUSD".
    /// </summary>
    private string GetCorrectSymbol(string incorrectSymbol)
    {
      // Keeps the text before the first null, or the whole text when there is none.
      int end = incorrectSymbol.IndexOf('\0');
      return end < 0 ? incorrectSymbol : incorrectSymbol.Substring(0, end);
    }

    /// <summary>
    /// The file's own symbol always comes first and is selected. After it comes each distinct
    /// terminal symbol containing it (case-sensitive), for example "EURUSDm" for "EURUSD". The full
    /// list from symbols.raw is tried first, and symbols.sel only when that yields nothing.
    /// </summary>
    private void RefreshSymbols()
    {
      cbSymbolsForTest.Items.Clear();
      cbSymbolsForTest.Items.Add(lbSymbol.Text);
      
      var symbolsFromFile = GetSymbolsFromFile(mtFoldersUc1.SelectedMtFolder, SelectedSymbolsMode.AllSymbols);
      if (symbolsFromFile.Count == 0) symbolsFromFile = GetSymbolsFromFile(mtFoldersUc1.SelectedMtFolder, SelectedSymbolsMode.SelectedSymbols);
      foreach (string mtSymbol in symbolsFromFile)
      {
        if (mtSymbol.Contains(lbSymbol.Text))
        {
          if (!cbSymbolsForTest.Items.Contains(mtSymbol))
            cbSymbolsForTest.Items.Add(mtSymbol);
        }
      }
      if (cbSymbolsForTest.Items.Count > 0)
        cbSymbolsForTest.SelectedIndex = 0;
    }

    /// <summary>
    /// Body of the worker thread started by Start: convert, move, patch. The bar runs 10 to 90
    /// during conversion, then 90 after conversion, 98 after moving and 100 after patching. A
    /// failed patch has already been cancelled inside PatchExecute. Inputs are switched back on at
    /// the end in every case.
    /// </summary>
    private void ConvertToFxt()
    {
      _converter.StartConvert(_currentDataType, GetMtSymbol(), rbUseRealSpread.Checked);
      SetProgress(90);
      if (MoveTo())
      {
        SetProgress(98);
        if (PatchExecute())
        {
          SetProgress(100);
          Invoke((Action)(() => toolStripStatusLabel1.Text = Consts.StateAllDataWasConvertedMessage));
          SetProgressVisible(false);
          MessageBox.Show(Consts.MessageCanTesting);
        }
      }
      else
      {
        MessageBox.Show("Cant move files into your Metatrader.");
        CancelConverting();
      }
      ChangeMode(ProgramModes.Preparing);
    }

    /// <summary>
    /// Builds the converter for the file with the terminal path and a fixed 1, and subscribes to
    /// its progress and status events.
    /// </summary>
    private void ConverterInitialize(InputFileInfo fileInfo)
    {
      _converter = new FxtConverter(fileInfo, TerminalPath, 1);
      _converter.TickProgress += ConverterTickProgress;
      _converter.ChangesInfoMessage += ConverterChangesInfoMessage;
    } 
    
    /// <summary>
    /// The converter may raise this from the worker thread, so the status label is set through
    /// Invoke.
    /// </summary>
    private void ConverterChangesInfoMessage(string message)
    {
        Invoke((Action)(() => toolStripStatusLabel1.Text = message));
    }

    /// <summary>
    /// Maps converter progress 0 to 100 onto the bar's 10 to 90 band with integer maths: 25 gives
    /// 10 + 200/10 = 30, and 100 gives 90.
    /// </summary>
    private void ConverterTickProgress(int percent)
    {
      SetProgress(10 + percent * 8 / 10);
    }

    /// <summary>
    /// Resets the bar, deletes any patch result file, tells the user and switches inputs back on.
    /// The control updates marshal themselves, so either thread can call this.
    /// </summary>
    private void CancelConverting()
    {
      SetProgress(0);
      DeleteFxtPatchResultFile();
      MessageBox.Show(Consts.MessageDataImportCanceled);
      ChangeMode(ProgramModes.Preparing);
      SetProgressVisible(false);
    }

    public string ConverterExpertFileName { get { return ConverterExpertName + ".ex4"; } }

    /// <summary>
    /// Returns the highest supported build not newer than the terminal's build; for example,
    /// supported {600, 765, 1010} with terminal 900 gives 765. Returns 0 when every supported build
    /// is newer, and -1 when the build is unknown or the list is empty.
    /// </summary>
    private int GetValidMtBuild()
    {
      int mtBuild = GetMtBuild(TerminalPath);
      if (mtBuild > 0)
      {
        int maxValidBuild = 0;
        var mt4Builds = MtBuild.Instance.MtBuilds;
        if (mt4Builds.Count > 0)
        {
          foreach (var validBuild in mt4Builds)
          {
            if (mtBuild >= validBuild)
            {
              if (validBuild > maxValidBuild)
              {
                maxValidBuild = validBuild;
              }
            }
          }
          return maxValidBuild;
        }
      }
      return -1;
    }

    private string ConverterExpertName
    {
      get
      {
        return Consts.ConverterExpertName;
      }
    }

    /// <summary>
    /// Copies the helper expert, starts the terminal with it in header mode, and waits 20 seconds
    /// (then offers retry or cancel) for the info file it writes. Choosing cancel cancels the
    /// import.
    /// </summary>
    private bool CreateMtInfoFile()
    {
      if (CopyConverterExpert(Path.Combine(Terminal.MtExpertsPath(TerminalPath), ConverterExpertFileName)))
      {
        FXTConverterHelperExpert expert = GetExpertHeader();
        LaunchTerminalWithExpert(expert);
        if (!WaitForAFile_WithInfo(Path.Combine(Terminal.MtExpertsFilesPath(TerminalPath), Consts.MtInfoFile), 20))
        {
          CancelConverting();
          return false;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Deleting the old result file first means the file's appearance marks this run's completion.
    /// It is deleted again afterwards so the next run starts clean.
    /// </summary>
    private bool PatchExecute()
    {
      FXTConverterHelperExpert patch = GetExpertPatch();
      DeleteFxtPatchResultFile();
      LaunchTerminalWithExpert(patch);
      if (!WaitForAFile_WithInfo(Path.Combine(Terminal.MtExpertsFilesPath(TerminalPath), Consts.FxtPatchFile), 20))
      {
        CancelConverting();
        return false;
      }
      DeleteFxtPatchResultFile();
      return true;
    }

    /// <summary>
    /// Writes a chart with the given expert, the symbol of the terminal's default chart and period
    /// 1, then starts the terminal. A terminal that is already running only triggers a message; it
    /// is not shut down here.
    /// </summary>
    private void LaunchTerminalWithExpert(FXTConverterHelperExpert expert)
    {
      if (TerminalIsRunning) MessageBox.Show(Consts.MessageRestartMt);
      Invoke((Action)(() => toolStripStatusLabel1.Text = Consts.StateLaunchingMetatrader));
      var mt4 = new Terminal(TerminalPath);
      var chart = mt4.CreateNewChart(Consts.ConverterChartFileName);
      chart.Expert = expert;
      chart.Symbol = mt4.GetSymbolFromDefaultChart();
      chart.Period = 1;
      mt4.Charts.Add(chart);
      mt4.FlushSettings();
      mt4.Start();
    }

    /// <summary>
    /// Header mode: the expert writes terminal information into Consts.MtInfoFile, which GetMtBuild
    /// and the Start handler rely on.
    /// </summary>
    private FXTConverterHelperExpert GetExpertHeader()
    {
      FXTConverterHelperExpert expertForMtInfo = new FXTConverterHelperExpert(ConverterExpertName);
      expertForMtInfo.GetHeader = true;
      expertForMtInfo.Patch = false;
      expertForMtInfo.GetHeaderFilename = Consts.MtInfoFile;
      return expertForMtInfo;
    }

    /// <summary>
    /// Patch mode carries the spread choice. PatchNoFxtOverwrite is set to false only for
    /// one-minute data; otherwise the expert's default stays.
    /// </summary>
    private FXTConverterHelperExpert GetExpertPatch()
    {
      FXTConverterHelperExpert expertFxtPatch = new FXTConverterHelperExpert(ConverterExpertName);
      expertFxtPatch.GetHeader = false;
      expertFxtPatch.Patch = true;
      expertFxtPatch.PatchUseRealSpread = rbUseRealSpread.Checked;
      if (_currentDataType == DataTypes.M1)
        expertFxtPatch.PatchNoFxtOverwrite = false;
      return expertFxtPatch;
    }

    /// <summary>
    /// An existing target is left alone; otherwise the expert is copied from the application
    /// folder. A failed copy returns false with no message. A missing source shows a message and
    /// cancels.
    /// </summary>
    private bool CopyConverterExpert(string expertFileName)
    {
      if (!File.Exists(expertFileName))
        if (File.Exists(ConverterExpertFilePath))
        {
          try
          {
            File.Copy(ConverterExpertFilePath, expertFileName, true);
          }
          catch (Exception)
          {
            return false;
          }
        }
        else
        {
          MessageBox.Show(string.Format(Consts.MessageCantFindExpert, ConverterExpertFilePath));
          CancelConverting();
          return false;
        }
      return true;
    }

    /// <summary>
    /// Takes the build from the last dot-separated part of terminal.exe's file version; a version
    /// ending in .1090 gives 1090. If that yields 0, the first line of the header expert's info
    /// file is parsed instead, and opening that file throws when it is absent.
    /// </summary>
    private int GetMtBuild(string mtFolder)
    {
      int mtBuild = 0;

      string terminalExeFile = Path.Combine(mtFolder, "terminal.exe");
      if (File.Exists(terminalExeFile))
      {
        string mtFileVersion = FileVersionInfo.GetVersionInfo(terminalExeFile).FileVersion;
        var strMtBuild = mtFileVersion.Substring(mtFileVersion.LastIndexOf(".") + 1);
        int.TryParse(strMtBuild, out mtBuild);
      }

      if (mtBuild == 0)
      {
        using (StreamReader file = new StreamReader(Path.Combine(Terminal.MtExpertsFilesPath(TerminalPath), Consts.MtInfoFile)))
        {
          string line = file.ReadLine();
          if (!string.IsNullOrEmpty(line))
            int.TryParse(line, out mtBuild);
        }
      }

      return mtBuild;
    }

    private bool IsMtFolderValid()
    {
      return mtFoldersUc1.IsMtFolderValid;
    }

    /// <summary>
    /// Runs on every Start, so an expert removed from the terminal is copied back before
    /// conversion.
    /// </summary>
    private bool CheckExpertFile()
    {
      var expertFileName = Path.Combine(Terminal.MtExpertsPath(TerminalPath), ConverterExpertFileName);
      return CopyConverterExpert(expertFileName);
    }

    /// <summary>
    /// File.Delete does nothing when the file is absent, though its folder must exist, so this is
    /// harmless before any result is written.
    /// </summary>
    private void DeleteFxtPatchResultFile()
    {
      File.Delete(Path.Combine(Terminal.MtExpertsFilesPath(TerminalPath), Consts.FxtPatchFile));
    }

    /// <summary>
    /// Checks for the file once a second. After timeOutInSec seconds it asks the user to retry or
    /// cancel: retry grants 5 more seconds, and cancel returns false. With 20 the user is asked
    /// after about 20 seconds, then every 5.
    /// </summary>
    private static bool WaitForAFile_WithInfo(string fileName, int timeOutInSec = 5)
    {
      while (!File.Exists(fileName))
      {
        if (timeOutInSec > 0)
        {
          timeOutInSec--;
          Thread.Sleep(1000);
        }
        else
        {
          if (MessageBox.Show(Consts.MessageMtRunExpert, Consts.MtRunExpertCaption, MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
          {
            return false;
          }
          timeOutInSec = 5;
        }
      }
      return true;
    }

    /// <summary>
    /// Compares each process's main module path to this terminal's exe with exact, case-sensitive
    /// string equality.
    /// </summary>
    private bool TerminalIsRunning
    {
      get
      {
        string terminalExecFile = Path.Combine(TerminalPath, "terminal.exe");
        // Processes whose module cannot be read (access denied or 32/64-bit mismatch) are skipped.
        foreach (Process p in Process.GetProcesses())
        {
          try
          {
            if (p.MainModule != null)
              if (p.MainModule.FileName == terminalExecFile)
                return true;
          }
          catch(Exception)
          {
            continue;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Returns null when no folder is selected.
    /// </summary>
    private string TerminalPath
    {
      get
      {
        string mt4Folder = mtFoldersUc1.SelectedMtFolder;
        if (!string.IsNullOrEmpty(mt4Folder))
          return mt4Folder.Trim();
        else
          return null;
      }
    }

    /// <summary>
    /// MoveTo takes the generated history and test files from this folder.
    /// </summary>
    private static string DataPath
    {
      get
      {
        return Path.Combine(Application.StartupPath, Consts.DataPath);
      }
    }

    private string InputFile
    {
      get
      {
        return tbInputFile.Text.Trim();
      }
    }

    private string ConverterExpertFilePath
    {
      get
      {
        return Path.Combine(Application.StartupPath, ConverterExpertFileName);
      }
    }
    
    /// <summary>
    /// Checks the text box path rather than _convertFileName, and parse errors become false.
    /// </summary>
    private bool IsDataFileValid()
    {
      if (File.Exists(InputFile))
      {
        try
        {
          InputFileInfo.GetInputFileInfo(InputFile);
          return true;
        }
        catch
        {
        }
      }
      return false;
    }
    
    private bool IsAllDataValid()
    {
      return IsDataFileValid() && IsMtFolderValid();
    }

    /// <summary>
    /// Start is enabled only when both the data file and the terminal folder pass their checks.
    /// </summary>
    private void ChangeButtonImportState() 
    {
      btnStartConvert.Enabled = IsAllDataValid();
    }

    private void ShowDataType(DataTypes dataTypes)
    {
      if (dataTypes == DataTypes.M1)
        lbDataType.Text = Consts.LabelDataType1Minute;
      else
      if (dataTypes == DataTypes.Ticks)
        lbDataType.Text = Consts.LabelDataTypeTicks;
    }

    /// <summary>
    /// Assigning the resolved path raises TextChanged when the text differs, so the file is
    /// resolved and loaded again there.
    /// </summary>
    private void BtnLoadFileClick(object sender, EventArgs e)
    {
      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        var fileName = openFileDialog1.FileName;
        tbInputFile.Text = GetDataFile(fileName);
        LoadFileInfo();
      }
    }

    /// <summary>
    /// Both radio buttons are wired here. The stored flag follows the spread button whichever one
    /// changes.
    /// </summary>
    private void RbUseRealSpreadCheckedChanged(object sender, EventArgs e)
    {
      Config.Instance.UseRealSpread = rbUseRealSpread.Checked;
    }

    /// <summary>
    /// Runs on the UI thread until the worker starts. If the info file is missing it is created
    /// first; then the file is re-read, a new converter is built, and any running terminal is shut
    /// down. If the expert check fails, cancellation depends on the button being disabled, which
    /// ChangeMode(Importing) has just done.
    /// </summary>
    private void BtnStartConvertClick(object sender, EventArgs e)
    {
      ChangeMode(ProgramModes.Importing);
      if (!File.Exists(Path.Combine(Terminal.MtExpertsFilesPath(TerminalPath),
                   Consts.MtInfoFile)))
      { 
        if (!CreateMtInfoFile())
        {
          CancelConverting();
          return;
        }
      }
      if (CheckExpertFile())
      {
        var fileInfo = InputFileInfo.GetInputFileInfo(_convertFileName);
        ConverterInitialize(fileInfo);

        progressBar1.Visible = true;
        progressBar1.Value = 1;

        if (!Directory.Exists(Consts.DataPath)) Directory.CreateDirectory(Consts.DataPath);
        
        SetProgress(10);

        if (TerminalIsRunning) 
        {
          MessageBox.Show(Consts.MessageRestartMt);
          Terminal.ShutDown(TerminalPath);
        }
        // Conversion runs on its own thread so the form keeps responding, and its control updates
        // go through Invoke.
        Thread t = new Thread(ConvertToFxt);
        t.Start();
      }
      else
      {
        if (!btnStartConvert.Enabled)
          CancelConverting();
      }
    }

    /// <summary>
    /// Restores the saved folder and spread choice. Start stays off until a file and a folder pass
    /// their checks.
    /// </summary>
    private void Form1_Load(object sender, EventArgs e)
    {
      lbMtInfo.Text = Consts.LabelMtInfoMessage;

      mtFoldersUc1.Text = Config.Instance.MtFolderPath;
      
      // Setting either radio button raises RbUseRealSpreadCheckedChanged, which writes the same
      // value back to the config.
      if (Config.Instance.UseRealSpread)
        rbUseRealSpread.Checked = true;
      else
        rbUseRealVolume.Checked = true;

      btnStartConvert.Enabled = false;

      progressBar1.Visible = false;
    }

    /// <summary>
    /// Each edit of the path re-resolves, re-parses and re-checks it. When a zip is replaced by its
    /// .txt path, this handler runs again on the extracted file.
    /// </summary>
    private void TbInputFileTextChanged(object sender, EventArgs e)
    {
      tbInputFile.Text = GetDataFile(tbInputFile.Text);
      LoadFileInfo();
      lbInvalidFileInfo.Visible = !IsDataFileValid();
      ChangeButtonImportState();
    }

    /// <summary>
    /// Applied on Shown, after Form1_Load has restored settings and hidden the bar, so the load
    /// runs with the form already visible.
    /// </summary>
    private void ImportDataToMtForm_Shown(object sender, EventArgs e)
    {
      if (_inputFileFromConstructor.Length > 0)
        tbInputFile.Text = _inputFileFromConstructor;
    }

    /// <summary>
    /// A valid folder is saved to the config and its symbols reloaded; any change updates the Start
    /// button.
    /// </summary>
    private void MtFoldersUc1MtFolderValidChanged(bool isMtFolderValid)
    {
      if (isMtFolderValid)
      {
        Config.Instance.MtFolderPath = mtFoldersUc1.SelectedMtFolder;
        RefreshSymbols();
      }
      ChangeButtonImportState();
    }

    /// <summary>
    /// Keeps the symbol choices in step with the file's symbol whenever LoadFileInfo changes the
    /// label.
    /// </summary>
    private void LbSymbolTextChanged(object sender, EventArgs e)
    {
      if (mtFoldersUc1.IsMtFolderValid)
        RefreshSymbols();
    }
  }
}
