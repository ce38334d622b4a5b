/*
 * Tests the download client against local HTTP servers: a CannedServer that gives one fixed answer
 * to the Processor's broker and account queries, and a FeedServer serving the data folder for
 * downloads. Every Processor is pointed at its server through the shared Common.ServerHost, and
 * its failures arrive through the callback passed to its constructor. Downloads are gathered from
 * FileDownloadingStateChanged events and polled until the expected count arrives. The main form
 * tests set Settings.Default.Key and the server address around the form's loading and connecting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary;
using DataClient;
using DataClient.Properties;
using Feed;
using Ionic.Zip;
using Xunit;

namespace Tests
{
    public class ProcessorTests
    {
        private static Processor NewProcessor(int port, List<DataFileInfo> failures)
        {
            // ServerHost is static, so each test sets it before the Processor is used.
            Common.ServerHost = string.Format("http://127.0.0.1:{0}/", port);
            // The lock guards the list while failures are reported and the test thread reads it.
            return new Processor(null, info => { lock (failures) failures.Add(info); });
        }

        [Fact]
        public void GetBrokersInfoGroupsSymbolsByBroker()
        {
            // A leading "<html>" line comes before the rows; each row is broker, broker ID, symbol
            // code, symbol ID, begin and end, and some carry more fields.
            using (var server = new CannedServer(
                "<html>\r\nB1;7;EURUSD;1;20240101;20240131;ticks;20240101;20240131;40\r\nB1;7;GBPUSD;2;20240102;20240130\r\n" +
                "B2;9;USDJPY;3;20240103;20240129;ticks;20240103;20240129\r\n"))
            {
                var processor = NewProcessor(server.Port, new List<DataFileInfo>());
                processor.GetBrokersInfo();

                // Rows of the same broker make one broker, so B1 holds both EURUSD and GBPUSD.
                Assert.Equal(new[] { "B1 7", "B2 9" }, processor.BrokerList.Select(b => b.Name + " " + b.ID));
                var symbols = processor.BrokerList.SelectMany(b => b.SymbolList)
                    .Select(s => string.Format("{0} {1} {2:yyyyMMdd} {3:yyyyMMdd} {4}", s.Code, s.ID, s.BeginDate, s.EndDate, s.AllowTick));
                // Only EURUSD's ten-field row gives AllowTick True; USDJPY also names ticks but
                // has nine fields.
                Assert.Equal(new[] { "EURUSD 1 20240101 20240131 True", "GBPUSD 2 20240102 20240130 False", "USDJPY 3 20240103 20240129 False" }, symbols);
            }
        }

        [Fact]
        public void GetAdditionalInfoKeepsFreeOnOneFieldAndTakesTheNamesFirstLine()
        {
            // A lone field is taken as the service name.
            using (var oneField = new CannedServer("Free"))
                Assert.Equal("You're signed up for 'Free' data", NewProcessor(oneField.Port, new List<DataFileInfo>()).GetAdditionalInfo());
            using (var named = new CannedServer("1;Gold" + Environment.NewLine + "extra"))
            {
                var processor = NewProcessor(named.Port, new List<DataFileInfo>());
                // Two fields give the level and the name; lines after the first are ignored.
                Assert.Equal("You're signed up for 'Gold' data", processor.GetAdditionalInfo());
                Assert.Equal("1", processor.ServiceLvl);
            }
        }

        /// <summary>
        /// Downloads from the feed replacement and waits until every expected file is reported Downloaded or failed.
        /// </summary>
        private static List<string> Download(string symbolCode, DateTime start, DateTime end, bool getTick, bool split,
            int expected, List<DataFileInfo> failures, out string folder)
        {
            int port = CannedServer.FreePort();
            // FeedServer serves files from the data folder next to the tests.
            var feed = new FeedServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            feed.Start(port);
            try
            {
                folder = TempFolder.Create();
                var processor = NewProcessor(port, failures);
                var downloaded = new List<string>();
                processor.FileDownloadingStateChanged += (path, state, message) =>
                {
                    lock (downloaded) if (state == FileDownloadingState.Downloaded) downloaded.Add(path);
                };
                var broker = new Broker { Name = "DemoBroker", ID = 1 };
                var symbol = new Symbol { Code = symbolCode, ID = 1 };
                // getTick and its opposite pick ticks or minutes; with split, the range gives one
                // file per part, named as DateRanges cuts it.
                processor.DownloadDateRangeFile(folder, start, end, broker, symbol, getTick, !getTick, split);
                // Polls every 100 ms for at most 200 rounds, about 20 seconds, until downloaded
                // plus failed files reach expected; a shortfall shows up in the callers' asserts.
                for (int i = 0; i < 200 && downloaded.Count + failures.Count < expected; i++) Thread.Sleep(100);
                return downloaded;
            }
            finally
            {
                feed.Stop();
            }
        }

        private static string[] ZipRows(string zipFile, string entryName)
        {
            // Rows come from one named entry of the zip; CR and LF both split, and empty lines are
            // dropped.
            using (var zip = ZipFile.Read(zipFile))
            using (var reader = new StreamReader(zip[entryName].OpenReader()))
                return reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void WholeRangeGivesOneZipOfItsRows()
        {
            string folder;
            var failures = new List<DataFileInfo>();
            var downloaded = Download("EURUSD", new DateTime(2024, 1, 31), new DateTime(2024, 2, 1), true, false, 1, failures, out folder);

            // The file name joins broker, symbol, data type and both dates with double
            // underscores.
            string zip = Path.Combine(folder, "DemoBroker__EURUSD__Tick__20240131__20240201.zip");
            Assert.Empty(failures);
            Assert.Equal(new[] { zip }, downloaded);
            // The entry is named after the symbol and the end date.
            var rows = ZipRows(zip, "EURUSD_20240201.txt");
            Assert.Equal(20, rows.Length);
            // Every row is the symbol, a date on either day, a six-digit time and two prices.
            Assert.All(rows, row => Assert.Matches("^EURUSD,2024(0131|0201),[0-9]{6},[0-9.]+,[0-9.]+$", row));
        }

        [Fact]
        public void SplitRangeGivesAZipForEachDayMonthAndYearPart()
        {
            string folder;
            var failures = new List<DataFileInfo>();
            // 29 December to 2 February splits into days 29, 30 and 31, all of January, and 1 and
            // 2 February: six parts, four downloaded and two failed.
            var downloaded = Download("GBPUSD", new DateTime(2023, 12, 29), new DateTime(2024, 2, 2), false, true, 6, failures, out folder);

            string[] parts = { "20231229__20231229", "20240101__20240131", "20240201__20240201", "20240202__20240202" };
            Assert.Equal(parts.Select(p => Path.Combine(folder, "DemoBroker__GBPUSD__M1__" + p + ".zip")), downloaded.OrderBy(p => p));
            // The January file's entry carries its end date, 31 January.
            Assert.Equal(14, ZipRows(Path.Combine(folder, "DemoBroker__GBPUSD__M1__20240101__20240131.zip"), "GBPUSD_20240131.txt").Length);
            // 30 and 31 December have no rows, which the feed refuses.
            Assert.Equal(new[] { "20231230__20231230", "20231231__20231231" },
                failures.Select(f => f.FileName.Substring("DemoBroker__GBPUSD__M1__".Length, 18)).OrderBy(n => n));
        }

        [Fact]
        public void RefusedDownloadReachesShowFileInfoAsAnError()
        {
            string folder;
            var failures = new List<DataFileInfo>();
            // The feed refuses a GBPUSD tick request over these dates.
            var downloaded = Download("GBPUSD", new DateTime(2024, 1, 30), new DateTime(2024, 2, 2), true, false, 1, failures, out folder);

            Assert.Empty(downloaded);
            var failure = Assert.Single(failures);
            // The failure keeps the path of the zip that was asked for.
            Assert.Equal(Path.Combine(folder, "DemoBroker__GBPUSD__Tick__20240130__20240202.zip"), failure.FilePath);
            Assert.StartsWith("ERROR: ", failure.State);
        }
    }

    public class DataClientMainFormTests
    {
        [Fact]
        public void FirstStartWithTheServerDownAsksForTheKeyAndStillOpens()
        {
            Settings.Default.Key = "";
            // A free port that nothing listens on, so the server can't be reached.
            Common.ServerHost = string.Format("http://127.0.0.1:{0}/", CannedServer.FreePort());
            // No form is kept, so every dialog that opens is counted.
            using (var closer = new DialogCloser())
            using (new DataClientMainForm())
            {
                // Activate, then the message that the server could not be reached.
                Assert.Equal(2, closer.Closed);
            }
        }

        [Fact]
        public void SymbolBeginningAfterThePreviousOnesEndBoundsBothPickers()
        {
            Settings.Default.Key = "key";
            // LATEUSD begins in June, after EURUSD ends in January.
            using (var server = new CannedServer("B1;1;EURUSD;1;20240101;20240131\r\nB1;1;LATEUSD;2;20240601;20240603\r\n"))
            using (var form = new DataClientMainForm())
            {
                // The address is set after the form is built and before Connect.
                Common.ServerHost = string.Format("http://127.0.0.1:{0}/", server.Port);
                FormParts.Call(form, "Connect");
                FormParts.Find<ComboBox>(form, "cbxBroker").SelectedIndex = 0;
                FormParts.Find<ComboBox>(form, "cbxSymbol").SelectedIndex = 0;
                // Picking EURUSD first gives both pickers January bounds; moving to LATEUSD must
                // replace them with 1 to 3 June.
                FormParts.Find<ComboBox>(form, "cbxSymbol").SelectedIndex = 1;

                foreach (var picker in new[] { FormParts.Find<DateTimePicker>(form, "dateStartPicker"), FormParts.Find<DateTimePicker>(form, "dateEndPicker") })
                    Assert.Equal(new[] { new DateTime(2024, 6, 1), new DateTime(2024, 6, 3) }, new[] { picker.MinDate, picker.MaxDate });
            }
            // Puts the key back for the tests that follow, which share the settings.
            Settings.Default.Key = "";
        }
    }
}
