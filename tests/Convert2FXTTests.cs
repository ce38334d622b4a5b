using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Convert2FXT;
using ForexTesterSoftware.Lib.UserControls;
using Xunit;

namespace Tests
{
    public class FxtConverterTests
    {
        /// <summary>
        /// Five ticks as symbol, date, time and two prices whose difference gives the spread: two
        /// in the 23:59 minute of 31 January, two in the 00:00 minute of 1 February and one at
        /// 00:01:05, so the output crosses minute, hour, day and month ends.
        /// </summary>
        private const string TickRows =
            "EURUSD,20240131,235930,1.10000,1.10020\n" +
            "EURUSD,20240131,235945,1.10010,1.10025\n" +
            "EURUSD,20240201,000010,1.09990,1.10000\n" +
            "EURUSD,20240201,000050,1.10030,1.10042\n" +
            "EURUSD,20240201,000105,1.10020,1.10030\n";

        /// <summary>
        /// Two one-minute bars as symbol, date, time, open, high, low, close and volume, on either
        /// side of the same midnight.
        /// </summary>
        private const string MinuteRows =
            "EURUSD,20240131,235900,1.1000,1.1010,1.0990,1.1005,7\n" +
            "EURUSD,20240201,000000,1.1005,1.1020,1.1001,1.1015,4\n";

        /// <summary>
        /// The converter's output folder, read back by ReadHst and by the tester file check.
        /// </summary>
        private static readonly string DataFolder = Path.Combine(Application.StartupPath, Consts.DataPath);

        /// <summary>
        /// Each call gets a new temp folder, so names never clash; the date in the name is what
        /// InputFileInfo takes as the end date.
        /// </summary>
        internal static string WriteDataFile(string rows, string name = "EURUSD_20240201.txt")
        {
            string file = Path.Combine(TempFolder.Create(), name);
            File.WriteAllText(file, rows);
            return file;
        }

        private static void Convert(string rows, DataTypes type, string mtSymbol, bool useRealSpread)
        {
            // Files left by an earlier run for this symbol are removed first, so the checks below
            // read only this conversion's output.
            foreach (string old in Directory.Exists(DataFolder) ? Directory.GetFiles(DataFolder, mtSymbol + "*") : new string[0])
                File.Delete(old);
            var converter = new FxtConverter(InputFileInfo.GetInputFileInfo(WriteDataFile(rows)), null, 1);
            int lastPercent = -1;
            string message = null;
            // Only the last progress value and the last message are kept; the run must end at 100
            // percent.
            converter.TickProgress += percent => lastPercent = percent;
            converter.ChangesInfoMessage += text => message = text;
            converter.StartConvert(type, mtSymbol, useRealSpread);
            Assert.Equal(100, lastPercent);
            Assert.Equal("Importing data to " + mtSymbol + "...", message);
        }

        /// <summary>
        /// Seconds since 1970 with no time zone shift, the form in which the files' times are
        /// compared; Unix(1970, 1, 1, 0, 1) is 60.
        /// </summary>
        private static long Unix(int year, int month, int day, int hour, int minute, int second = 0)
        {
            return (long)(new DateTime(year, month, day, hour, minute, second) - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// The bars of an .hst file as time, open, high, low, close, volume, spread.
        /// </summary>
        private static object[][] ReadHst(string mtSymbol, int period, out int digits)
        {
            // The header takes 4 + 64 + 12 + 4 + 4 + 60 = 148 bytes; besides the leading 401, only
            // the symbol, the period and the digits are checked or returned.
            using (var reader = new BinaryReader(File.OpenRead(Path.Combine(DataFolder, mtSymbol + period + ".hst"))))
            {
                Assert.Equal(401, reader.ReadInt32());
                reader.ReadBytes(64);
                Assert.Equal(mtSymbol, new string(reader.ReadChars(12)).TrimEnd('\0'));
                Assert.Equal(period, reader.ReadInt32());
                digits = reader.ReadInt32();
                reader.ReadBytes(60);
                var bars = new System.Collections.Generic.List<object[]>();
                // Each bar takes 60 bytes: time, four prices, volume, spread and eight bytes that
                // must be zero; reading runs to the end of the stream.
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    bars.Add(new object[] { reader.ReadInt64(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(),
                        reader.ReadDouble(), reader.ReadInt64(), reader.ReadInt32() });
                    Assert.Equal(0L, reader.ReadInt64());
                }
                return bars.ToArray();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TickFileGivesHistoryFilesOfEveryPeriodAndTheTesterFile(bool useRealSpread)
        {
            // Each case uses its own symbol, so one run's cleanup and output never touch the
            // other's files.
            string mtSymbol = useRealSpread ? "TICKSPREAD" : "TICKVOLUME";
            Convert(TickRows, DataTypes.Ticks, mtSymbol, useRealSpread);

            int digits;
            // The 23:59 bar holds the ticks at 23:59:30 and 23:59:45: open 1.10000, close 1.10010,
            // volume 2. Its spread 15 matches the smaller of the two ticks' spreads in points, 20
            // and 15; the 00:00 bar's 10 likewise matches 10 and 12.
            Assert.Equal(new[]
            {
                new object[] { Unix(2024, 1, 31, 23, 59), 1.10000, 1.10010, 1.10000, 1.10010, 2L, 15 },
                new object[] { Unix(2024, 2, 1, 0, 0), 1.09990, 1.10030, 1.09990, 1.10030, 2L, 10 },
                new object[] { Unix(2024, 2, 1, 0, 1), 1.10020, 1.10020, 1.10020, 1.10020, 1L, 10 }
            }, ReadHst(mtSymbol, 1, out digits));
            // Prices with five decimals go with five digits.
            Assert.Equal(5, digits);
            // The four-hour bar from 20:00 holds the two January ticks; the 00:00 bar holds the
            // other three, closing at 1.10020 with volume 3.
            Assert.Equal(new[]
            {
                new object[] { Unix(2024, 1, 31, 20, 0), 1.10000, 1.10010, 1.10000, 1.10010, 2L, 15 },
                new object[] { Unix(2024, 2, 1, 0, 0), 1.09990, 1.10030, 1.09990, 1.10020, 3L, 10 }
            }, ReadHst(mtSymbol, 240, out digits));
            // 28 January 2024 is a Sunday, so all five ticks fall into one weekly bar opening
            // then.
            Assert.Equal(new[] { new object[] { Unix(2024, 1, 28, 0, 0), 1.10000, 1.10030, 1.09990, 1.10020, 5L, 10 } },
                ReadHst(mtSymbol, 10080, out digits));
            // Monthly bars open on the first of the month: one for January, one for February.
            Assert.Equal(new[] { Unix(2024, 1, 1, 0, 0), Unix(2024, 2, 1, 0, 0) }, ReadHst(mtSymbol, 43200, out digits).Select(b => (long)b[0]));
            // The ticks straddle midnight, so each of these periods has one bar before it and one
            // after.
            foreach (int period in new[] { 5, 15, 30, 60, 1440 })
                Assert.Equal(2, ReadHst(mtSymbol, period, out digits).Length);

            using (var reader = new BinaryReader(File.OpenRead(Path.Combine(DataFolder, mtSymbol + "1_0.fxt"))))
            {
                // A 728-byte header, then one 56-byte record per tick: bar time, four prices, an
                // eight-byte volume, the tick time and a flag.
                Assert.Equal(728 + 5 * 56, reader.BaseStream.Length);
                Assert.Equal(405, reader.ReadInt32());
                reader.BaseStream.Seek(196, SeekOrigin.Begin);
                Assert.Equal(mtSymbol, new string(reader.ReadChars(12)).TrimEnd('\0'));
                Assert.Equal(1, reader.ReadInt32());                                  // period
                Assert.Equal(0, reader.ReadInt32());                                  // model: every tick
                Assert.Equal(3, reader.ReadInt32());                                  // bars
                // The range runs from the first bar's open time to the last tick's time, 00:01:05.
                Assert.Equal(Unix(2024, 1, 31, 23, 59), reader.ReadInt32());
                Assert.Equal(Unix(2024, 2, 1, 0, 1, 5), reader.ReadInt32());
                reader.BaseStream.Seek(252, SeekOrigin.Begin);
                // (1.10020 - 1.10000) / 0.00001 gives 20.
                Assert.Equal(20, reader.ReadInt32());                                 // spread of the first tick
                Assert.Equal(5, reader.ReadInt32());                                  // digits
                reader.ReadInt32();
                Assert.Equal(0.00001, reader.ReadDouble(), 10);                       // point

                // The fourth tick: the 00:00 bar so far, after the ticks at 00:00:10 and 00:00:50.
                reader.BaseStream.Seek(728 + 3 * 56, SeekOrigin.Begin);
                Assert.Equal(Unix(2024, 2, 1, 0, 0), reader.ReadInt64());
                Assert.Equal(new[] { 1.09990, 1.10030, 1.09990, 1.10030 },
                    new[] { reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble() });
                // With the real spread this field holds the tick's spread in points, 1.10042 -
                // 1.10030 giving 12; without it, the bar's tick count so far, 2.
                Assert.Equal(useRealSpread ? 12L : 2L, reader.ReadInt64());
                Assert.Equal(Unix(2024, 2, 1, 0, 0, 50), reader.ReadInt32());
                Assert.NotEqual(0, reader.ReadInt32());                               // flag: the expert runs on it
            }
        }

        [Fact]
        public void MinuteFileGivesHistoryFilesAndNoTesterFile()
        {
            Convert(MinuteRows, DataTypes.M1, "MINUTES", true);

            int digits;
            // Minute bars keep the file's prices and volumes, with a spread of 0.
            Assert.Equal(new[]
            {
                new object[] { Unix(2024, 1, 31, 23, 59), 1.1000, 1.1010, 1.0990, 1.1005, 7L, 0 },
                new object[] { Unix(2024, 2, 1, 0, 0), 1.1005, 1.1020, 1.1001, 1.1015, 4L, 0 }
            }, ReadHst("MINUTES", 1, out digits));
            // Prices with four decimals go with four digits.
            Assert.Equal(4, digits);
            // Both minutes fall in the week from Sunday 28 January, so the weekly volume is 7 + 4
            // = 11.
            Assert.Equal(new[] { new object[] { Unix(2024, 1, 28, 0, 0), 1.1000, 1.1020, 1.0990, 1.1015, 11L, 0 } },
                ReadHst("MINUTES", 10080, out digits));
            // Minute input gives no tester file, even with useRealSpread set.
            Assert.False(File.Exists(Path.Combine(DataFolder, "MINUTES1_0.fxt")));
        }

        [Fact]
        public void DatetimeParseReadsDateAndTimeByPosition()
        {
            // Text after the eight date characters, here ".zip", doesn't stop the parse; the time
            // text gives hours, minutes and seconds.
            Assert.Equal(new DateTime(2024, 1, 31), FxtConverter.DatetimeParse("20240131.zip", "000000"));
            Assert.Equal(new DateTime(2024, 1, 31, 23, 59, 45), FxtConverter.DatetimeParse("20240131", "235945"));
            // A name too short for a date, or one not starting with a date, throws.
            Assert.ThrowsAny<Exception>(() => FxtConverter.DatetimeParse("M1", "000000"));
            Assert.ThrowsAny<Exception>(() => FxtConverter.DatetimeParse("EURUSD.zip", "000000"));
        }
    }

    public class InputFileInfoTests
    {
        [Fact]
        public void TickAndMinuteFilesGiveSymbolTypeAndDates()
        {
            // A five-field row means tick data; the symbol and DateFrom, date and time, come from
            // that row, while DateTo comes from the date in the file name.
            var ticks = InputFileInfo.GetInputFileInfo(FxtConverterTests.WriteDataFile("GBPUSD,20240130,101500,1.27010,1.27020\n", "GBPUSD_20240202.txt"));
            Assert.Equal("GBPUSD", ticks.Symbol);
            Assert.Equal(DataTypes.Ticks, ticks.DataType);
            Assert.Equal(new DateTime(2024, 1, 30, 10, 15, 0), ticks.DateFrom);
            Assert.Equal(new DateTime(2024, 2, 2), ticks.DateTo);

            // An eight-field row means minute data, and DateFrom is that row's date at midnight.
            var minutes = InputFileInfo.GetInputFileInfo(FxtConverterTests.WriteDataFile("EURUSD,20231229,000000,1.1,1.2,1.0,1.15,7\n", "EURUSD_20240105.txt"));
            Assert.Equal("EURUSD", minutes.Symbol);
            Assert.Equal(DataTypes.M1, minutes.DataType);
            Assert.Equal(new DateTime(2023, 12, 29), minutes.DateFrom);
            Assert.Equal(new DateTime(2024, 1, 5), minutes.DateTo);
        }

        [Fact]
        public void RowOfSixFieldsIsNotADataFile()
        {
            // Six fields match neither the five of a tick row nor the eight of a minute row.
            string file = FxtConverterTests.WriteDataFile("EURUSD,20240130,101500,1.27010,1.27020,9\n");
            Assert.ThrowsAny<Exception>(() => InputFileInfo.GetInputFileInfo(file));
        }
    }

    public class ImportDataToMtFormTests
    {
        /// <summary>
        /// A terminal folder with the stand-in terminal, the helper expert from an earlier import and one server's
        /// history folder.
        /// </summary>
        private static string TerminalFolder()
        {
            string mt4 = TempFolder.Create();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "terminal.exe"), Path.Combine(mt4, "terminal.exe"));
            Directory.CreateDirectory(Path.Combine(mt4, "MQL4", "Files"));
            Directory.CreateDirectory(Path.Combine(mt4, "MQL4", "Experts"));
            File.WriteAllText(Path.Combine(mt4, "MQL4", "Experts", "FXTConverterHelper.ex4"), "");
            // Each folder under history stands for one server.
            Directory.CreateDirectory(Path.Combine(mt4, "history", "DemoServer"));
            return mt4;
        }

        /// <summary>
        /// The dialog as To MT shows it on a one-minute file, with the terminal folder given.
        /// </summary>
        private static ImportDataToMtForm ShowDialogOn(string mt4)
        {
            // The data file holds one minute row, so the dialog opens on M1 data.
            var form = new ImportDataToMtForm(FxtConverterTests.WriteDataFile("EURUSD,20240201,000000,1.1005,1.1020,1.1001,1.1015,4\n"));
            form.Show();
            // DoEvents lets the shown form handle its pending messages before its controls are
            // changed.
            Application.DoEvents();
            FormParts.Find<MtFoldersUc>(form, "mtFoldersUc1").Text = mt4;
            return form;
        }

        [Fact]
        public void HistoryFileThatCannotBeReplacedCancelsTheImport()
        {
            string mt4 = TerminalFolder();
            // A folder with the history file's name stands where the EURUSD one-minute file has to
            // go.
            Directory.CreateDirectory(Path.Combine(mt4, "history", "DemoServer", "EURUSD1.hst"));
            using (var form = ShowDialogOn(mt4))
            using (var closer = new DialogCloser(form))
            {
                // As the import thread runs it.
                FormParts.Call(form, "ConvertToFxt");
                // "Cant move files into your Metatrader.", then the cancel message.
                Assert.Equal(2, closer.Closed);
            }
        }

        [Fact]
        public void CancelledWaitForTheHelpersInfoFileStartsNoConversion()
        {
            string mt4 = TerminalFolder();
            // The helper can't write its info file where a folder has that name: the stand-in terminal prints its
            // exception, and the dialog waits 20 seconds for the file before it asks to retry.
            Directory.CreateDirectory(Path.Combine(mt4, "MQL4", "Files", "MT4Info.dat"));
            using (var form = ShowDialogOn(mt4))
            using (var closer = new DialogCloser(form))
            {
                // The click handler is called directly with no sender; cancelling the retry
                // question has to leave the dialog ready to start again.
                FormParts.Call(form, "BtnStartConvertClick", null, EventArgs.Empty);
                // No conversion started, so the progress bar stays hidden and the start button
                // stays enabled.
                Assert.False(FormParts.Find<ProgressBar>(form, "progressBar1").Visible);
                Assert.True(FormParts.Find<Button>(form, "btnStartConvert").Enabled);
            }
        }
    }
}
