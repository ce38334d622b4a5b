/*
 * Plain data types for a client that downloads data files. Each file is described by its broker,
 * symbol, data type and date range, together with a download state. A separate set of stages
 * models setup and download progress. Two delegates let callers receive log text and file details
 * through callbacks.
 */
namespace DataClient
{
    public class FileNameInfo
    {
        string _FilePath;
        public string FilePath
        {
            get { return this._FilePath; }
            set { this._FilePath = value; }
        }
        FileDownloadingState _State;
        public FileDownloadingState State
        {
            get { return this._State; }
            set { this._State = value; }
        }
        /// <summary>
        /// Derived from State rather than stored, so it is true only while State is Error and
        /// changes whenever State is set.
        /// </summary>
        public bool HasError
        {
            get
            {
                return this.State == FileDownloadingState.Error;
            }
        }
        string _Broker;
        public string Broker
        {
            get { return this._Broker; }
            set { this._Broker = value; }
        }
        string _Type;
        public string Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }
        /// <summary>
        /// Both dates are kept as raw strings, and no parsing or range check happens here.
        /// </summary>
        string _StartDate;
        public string StartDate
        {
            get { return this._StartDate; }
            set { this._StartDate = value; }
        }
        string _FinalDate;
        public string FinalDate
        {
            get { return this._FinalDate; }
            set { this._FinalDate = value; }
        }
        string _Symbol;
        public string Symbol
        {
            get { return this._Symbol; }
            set { this._Symbol = value; }
        }
    }
    public enum FileDownloadingState
    {
        Downloading, Downloaded, Error,
    }
    public delegate void Logger(string msg);
    /// <summary>
    /// The values number 0 through 6 in declaration order, so reordering members changes any stored
    /// or compared numeric mode.
    /// </summary>
    enum ProgramMode
    {
        PreparingDataParamsSettingKeyAndOutputDirectory,
        PreparingDataParamsChoosingBroker,
        PreparingDataParamsChoosingSymbol,
        PreparingDataParamsChoosingDataType,
        AllReady,
        Downloading,
        Downloaded,
    }
    public delegate void ShowerFileInfo(DataFileInfo dataFileInfo);
}
