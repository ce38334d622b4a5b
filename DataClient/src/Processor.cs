/*
 * Talks to the feed server using a user key and this machine's hardware ID. It builds request
 * URLs, downloads the broker and symbol list and the service level, and queues data-file downloads
 * on the thread pool. A queued download reports its start and its success through
 * FileDownloadingStateChanged. It reports failure only through the ShowerFileInfo callback, while
 * progress text goes to the Logger callback. UsrKey and HWID are read each time a URL is built, so
 * a key set later applies only to later requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Globalization;
using CommonLibrary;

namespace DataClient
{
    class Processor
    {

        /// <summary>
        /// The message defaults to empty, and DownloadFile raises the event without one.
        /// </summary>
        public delegate void FileDownloadingStateChangedDelegate(string filePath, FileDownloadingState fileDownloadingState, string message = "");
        public event FileDownloadingStateChangedDelegate FileDownloadingStateChanged;

        private DateRanges Dates { get; set; }
        public string UsrKey { get; set; }
        public List<Broker> BrokerList { get; set; }
        private Logger _logger;
        private Logger Logger { get { return _logger; } set { _logger = value; } }
        private ShowerFileInfo _showerFileInfo;
        private ShowerFileInfo ShowerFileInfo { get { return _showerFileInfo; } set { _showerFileInfo = value; } }

        public string HWID { get; set; }
        public string ServiceLvl { get; set; }
        public string ServiceLvlName { get; set; }
        /// <summary>
        /// Log skips a null logger, but DownloadFile's error path invokes the file-info callback
        /// directly. HWID is read once here through WMI, so a failing query makes construction
        /// throw.
        /// </summary>
        public Processor(Logger logMethod, ShowerFileInfo showerFileInfoMethod)
        {
            // This pool limit applies to the whole process. No maximum is set: under Mono a blocking
            // download finishes on another pool thread, so a full capped pool would never complete.
            ThreadPool.SetMinThreads(1, 1);
            BrokerList = new List<Broker>();
            Dates = new DateRanges();
            UsrKey = "";
            this.Logger = logMethod;                                       // Assign the reference of the passed in method to the delegate
            this.ShowerFileInfo = showerFileInfoMethod;                    // Assign the reference of the passed in method to the delegate
            ServiceLvlName = "Free";
            Log("Application started..." + Environment.NewLine);

            HWID = Common.GetHWID();
        }
   
        public string MakeBrokerUrl()
        {
            return Common.AdaptUrl(string.Format("GetClientBrokerInfo.aspx?key={0}&hwid={1}", UsrKey, HWID));
        }

        public string MakeAdditionalInfoUrl()
        {
            return Common.AdaptUrl(string.Format("GetClientAdditionalInfo.aspx?key={0}&hwid={1}", UsrKey, HWID));
        }

        /// <summary>
        /// DownloadDateRangeFile passes type "1" for tick data and "2" for M1 data. Both dates are
        /// sent as yyyyMMdd, and the key and hardware ID are appended to the query.
        /// </summary>
        public string MakeDataUrl(DateRange date, Broker broker, Symbol symbol,  string type)
        {
            return Common.AdaptUrl(string.Format("GetClientData.aspx?type={0}&brokerid={1}&symbol={2}&startdate={3}&enddate={4}&pack=1&key={5}&hwid={6}", type, broker.ID.ToString(),
                symbol.Code, date.StartDate.ToString("yyyyMMdd"), date.EndDate.ToString("yyyyMMdd"), UsrKey, HWID));
        }

        /// <summary>
        /// For example, broker "X/Y", symbol "EURUSD" and type "Tick" give
        /// X_Y__EURUSD__Tick__&lt;start&gt;__&lt;end&gt;.zip in rootFolder. Each part is separated
        /// by a double underscore.
        /// </summary>
        public string MakeDestName(string rootFolder, DateRange date, Broker broker, Symbol symbol, string type)
        {
            string fname = string.Format("{0}__{1}__{2}__{3}__{4}.zip", ToFileNamePart(broker.Name), ToFileNamePart(symbol.Code), type,
                date.StartDate.ToString("yyyyMMdd"), date.EndDate.ToString("yyyyMMdd"));
            return Path.Combine(rootFolder, fname);
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports for the current
        /// platform with '_', so which characters get replaced differs between Windows and other
        /// systems. Null or empty input is returned unchanged.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>
        /// Copying the event to a local first stops a handler removed by another thread between the
        /// check and the call from causing a null reference. Downloads call this from pool threads,
        /// so handlers run there and not on the UI thread.
        /// </summary>
        public void InvokeFileDownloadingStateChanged (string filePath, FileDownloadingState filedownloadingstate, string message = "")
        {
            FileDownloadingStateChangedDelegate handler = FileDownloadingStateChanged;
            if (handler != null) handler(filePath, filedownloadingstate, message);
        }

        /// <summary>
        /// Runs on a pool thread. Exceptions are caught and not rethrown, so a failure reaches only
        /// the file-info callback, with State "ERROR: " plus the message, and the state event never
        /// sees it.
        /// </summary>
        public void DownloadFile(string fromUrl, string saveTo)
        {
            DataFileInfo dataFileInfo = new DataFileInfo();
            dataFileInfo.FilePath = saveTo;
            dataFileInfo.FileName = Path.GetFileName(saveTo);
            try
            {
                dataFileInfo.State = "Downloading";
                InvokeFileDownloadingStateChanged(dataFileInfo.FilePath, FileDownloadingState.Downloading);
 
                Downloader dl = new Downloader(fromUrl, saveTo);
                dl.Download();

                dataFileInfo.State = "Downloaded";
                InvokeFileDownloadingStateChanged(dataFileInfo.FilePath, FileDownloadingState.Downloaded);
            }
            catch (Exception e)
            {
                dataFileInfo.State = "ERROR: " + e.Message;
                ShowerFileInfo(dataFileInfo);
            }
        }

        public byte[] DownloadBrokers()
        {
            Downloader dl = new Downloader(MakeBrokerUrl(), "");
            return dl.DownloadData();
        }

        public string DownloadAdditionalInfo()
        {
            Downloader dl = new Downloader(MakeAdditionalInfoUrl(), "");
            return dl.DownloadString();
        }

        /// <summary>
        /// Queues work and returns at once, while the downloads finish later on pool threads. With
        /// splitting, each sub-range in Dates gets its own Tick and M1 files. Without it, one file
        /// of each kind covers the whole range. If both flags are false, nothing is queued.
        /// </summary>
        public void DownloadDateRangeFile(string rootFolder, DateTime dateStart, DateTime dateEnd, Broker broker, Symbol symbol, bool getTick, bool getM1, bool splitDateRange)
        {
            Log("Downloading started. Please wait ...");

            if (splitDateRange)
            {
                Dates.SplitRange(dateStart, dateEnd);
                foreach (var date in Dates.Items)
                {
                    if (getTick)
                    {
                        ThreadPool.QueueUserWorkItem(x => DownloadFile(MakeDataUrl(date, broker, symbol, "1"), MakeDestName(rootFolder, date, broker, symbol, "Tick")));
                    }
                    if (getM1)
                    {
                        ThreadPool.QueueUserWorkItem(x => DownloadFile(MakeDataUrl(date, broker, symbol, "2"), MakeDestName(rootFolder, date, broker, symbol, "M1")));
                    }
                }

            }
            else
            {
                DateRange dateRange = new DateRange { StartDate = dateStart, EndDate = dateEnd };
                // Any pool limits set here are process-wide and are not reset. They stay in effect
                // for later calls, including later split downloads.
                ThreadPool.SetMinThreads(1, 1);
                ThreadPool.SetMaxThreads(1, 1);
                if (getTick)
                {
                    ThreadPool.QueueUserWorkItem(x => DownloadFile(MakeDataUrl(dateRange, broker, symbol, "1"), MakeDestName(rootFolder, dateRange, broker, symbol, "Tick")));
                }

                if (getM1)
                {
                    ThreadPool.QueueUserWorkItem(x => DownloadFile(MakeDataUrl(dateRange, broker, symbol, "2"), MakeDestName(rootFolder, dateRange, broker, symbol, "M1")));
                }
            }
        }

        /// <summary>
        /// A reply such as "2;Pro" followed by further lines gives ServiceLvl "2" and
        /// ServiceLvlName "Pro". With fewer than two fields both properties keep their earlier
        /// values, so the message shows "Free" from the constructor until a reply parses.
        /// </summary>
        public string GetAdditionalInfo()
        {
            string answer = DownloadAdditionalInfo();
            var arrayString = answer.Split(';');
            if(arrayString.Length > 1)
            {
                ServiceLvl = arrayString[0].Trim();
                ServiceLvlName = arrayString[1].Trim();
                // Trim has already removed newlines at the edges, so this only cuts at an inner
                // Environment.NewLine and drops the text after it.
                int place = ServiceLvlName.IndexOf(Environment.NewLine);
                if (place > 0)
                {
                    ServiceLvlName = ServiceLvlName.Substring(0, place);
                }
                
            }
       
            return string.Format(@"You're signed up for '{0}' data", ServiceLvlName);
        }

        /// <summary>
        /// BrokerList is cleared before the download, so a download or parse error leaves it empty
        /// or partly filled. Consecutive lines with the same broker name add their symbols to one
        /// Broker. A name that reappears after a different broker creates a second Broker entry.
        /// </summary>
        public void GetBrokersInfo()
        {
            string prevName = "";
            BrokerList.Clear( );
            byte[] byteRes = DownloadBrokers();
            MemoryStream memStream = new MemoryStream(byteRes);
           
            Broker broker = null;

            using (StreamReader reader = new StreamReader(memStream))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    if (line == null) continue; 
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    // Lines starting with '<' are treated as markup and skipped.
                    if (line[0] == '<') continue;
                    // Format of the incoming data is following:
                    //       Name | ID | SymbolName | SymbolID | BeginDateYYYYMMDD | EndDateYYYYMMDD
                    var lineData = line.Split(';');

                    string brokerName = lineData[0];
                    // prevName starts empty. Lines with an empty broker name before the first
                    // named broker therefore never create a broker, and the null check below drops
                    // them.
                    if (prevName != brokerName)
                    {
                        prevName = brokerName;
                        // A line with too few fields, a non-numeric ID or a date not in yyyyMMdd
                        // form throws. The whole parse stops there, and the brokers added so far
                        // are kept.
                        int brokerID = Int32.Parse(lineData[1]);
                        broker = new Broker { Name = brokerName, ID = brokerID };
                        BrokerList.Add(broker);
                    }

                    if (broker != null)
                    {
                        string symbolName = lineData[2];
                        int symbolId = Int32.Parse(lineData[3]);
                        DateTime beginDate = DateTime.ParseExact(lineData[4], "yyyyMMdd", CultureInfo.InvariantCulture);
                        DateTime endDate = DateTime.ParseExact(lineData[5], "yyyyMMdd", CultureInfo.InvariantCulture);
                        var symbol = new Symbol() {Code = symbolName, ID = symbolId, BeginDate = beginDate, EndDate = endDate,
                            AllowTick = lineData.Count() > 9,AllowM1 = true};
                        broker.SymbolList.Add(symbol);
                    }
                }
                reader.Close();
            }
        }

        public void Log(string msg)
        {
            if (this.Logger != null)
            {
                this.Logger(msg);
            }
        }
    }
}
