// A small working replacement of the data service that DataClient asks for its account level, broker list, data
// zips and new keys. It serves data/<Broker>/<SYMBOL>.tick.txt and <SYMBOL>.m1.txt; its CreateAppKey page stands
// for the licence server and always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Feed
{
    public class FeedServer
    {
        private readonly string _dataFolder;
        private readonly HttpListener _listener = new HttpListener();

        public FeedServer(string dataFolder)
        {
            _dataFolder = dataFolder;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8780;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            new FeedServer(data).Start(port);
            Console.WriteLine("Serving {0} on port {1}", data, port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on every host name at the port, so requests sent through it as a proxy are answered too.
        /// </summary>
        public void Start(int port)
        {
            _listener.Prefixes.Add(string.Format("http://+:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            switch (Path.GetFileName(context.Request.Url.AbsolutePath).ToLowerInvariant())
            {
                case "getclientadditionalinfo.aspx":
                    Reply(context, 200, Encoding.UTF8.GetBytes("0;Free"));
                    break;
                case "getclientbrokerinfo.aspx":
                    Reply(context, 200, Encoding.UTF8.GetBytes(BrokerList()));
                    break;
                case "getclientdata.aspx":
                    byte[] zip = DataZip(query["type"], query["brokerid"], query["symbol"], query["startdate"], query["enddate"]);
                    if (zip == null) Reply(context, 404, Encoding.UTF8.GetBytes("No data for this symbol and range"));
                    else Reply(context, 200, zip);
                    break;
                case "createappkey.aspx":
                    Reply(context, 403, Encoding.UTF8.GetBytes("Keys are not issued here"));
                    break;
                default:
                    Reply(context, 404, Encoding.UTF8.GetBytes("Not found"));
                    break;
            }
        }

        private static void Reply(HttpListenerContext context, int status, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string[] Brokers()
        {
            return Directory.GetDirectories(_dataFolder).Select(Path.GetFileName).OrderBy(b => b, StringComparer.Ordinal).ToArray();
        }

        private string[] Symbols(string broker)
        {
            return Directory.GetFiles(Path.Combine(_dataFolder, broker), "*.txt")
                .Select(f => Path.GetFileName(f).Split('.')[0]).Distinct().OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private string DataFile(string broker, string symbol, string type)
        {
            return Path.Combine(_dataFolder, broker, symbol + (type == "1" ? ".tick.txt" : ".m1.txt"));
        }

        /// <summary>
        /// "Broker;BrokerID;Symbol;SymbolID;yyyyMMdd;yyyyMMdd" a symbol, its minute data's first and last dates; a
        /// symbol with tick data adds "ticks" and the tick data's dates and row count, ten fields in all.
        /// </summary>
        private string BrokerList()
        {
            var text = new StringBuilder();
            string[] brokers = Brokers();
            for (int b = 0; b < brokers.Length; b++)
            {
                string[] symbols = Symbols(brokers[b]);
                for (int s = 0; s < symbols.Length; s++)
                {
                    string[] m1 = File.ReadAllLines(DataFile(brokers[b], symbols[s], "2")).Where(l => l.Length > 0).ToArray();
                    text.AppendFormat("{0};{1};{2};{3};{4};{5}", brokers[b], b + 1, symbols[s], s + 1, RowDate(m1.First()), RowDate(m1.Last()));
                    string tickFile = DataFile(brokers[b], symbols[s], "1");
                    if (File.Exists(tickFile))
                    {
                        string[] ticks = File.ReadAllLines(tickFile).Where(l => l.Length > 0).ToArray();
                        text.AppendFormat(";ticks;{0};{1};{2}", RowDate(ticks.First()), RowDate(ticks.Last()), ticks.Length);
                    }
                    text.Append("\r\n");
                }
            }
            return text.ToString();
        }

        private static string RowDate(string row)
        {
            return row.Split(',')[1];
        }

        /// <summary>
        /// A zip holding SYMBOL_yyyyMMdd.txt (the range's end date) with the rows of the asked type inside the range;
        /// null when the broker, the symbol or the range has none.
        /// </summary>
        private byte[] DataZip(string type, string brokerId, string symbol, string startDate, string endDate)
        {
            int id;
            string[] brokers = Brokers();
            if (!int.TryParse(brokerId, out id) || id < 1 || id > brokers.Length || string.IsNullOrEmpty(symbol)) return null;
            string file = DataFile(brokers[id - 1], Path.GetFileName(symbol), type);
            if (!File.Exists(file)) return null;
            var rows = File.ReadAllLines(file).Where(l => l.Length > 0)
                .Where(l => string.CompareOrdinal(RowDate(l), startDate) >= 0 && string.CompareOrdinal(RowDate(l), endDate) <= 0).ToList();
            if (rows.Count == 0) return null;

            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                using (var writer = new StreamWriter(zip.CreateEntry(symbol + "_" + endDate + ".txt").Open()))
                {
                    foreach (string row in rows) writer.WriteLine(row);
                }
                return memory.ToArray();
            }
        }
    }
}
