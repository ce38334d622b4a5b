using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Convert2FXT
{
    /// <summary>
    /// Converts a tick or one-minute data file into MetaTrader 4 history files (.hst, version 401) for every standard
    /// period and, for tick data, into the strategy tester's every-tick file (.fxt, version 405), written into the
    /// Data folder beside the executable.
    /// </summary>
    public class FxtConverter
    {
        public delegate void TickProgressDelegate(int percent);
        public delegate void ChangesInfoMessageDelegate(string message);

        public event TickProgressDelegate TickProgress;
        public event ChangesInfoMessageDelegate ChangesInfoMessage;

        private static readonly int[] HstPeriods = { 1, 5, 15, 30, 60, 240, 1440, 10080, 43200 };
        private const int HstVersion = 401;
        private const int FxtVersion = 405;
        private const int FxtHeaderSize = 728;
        // A tick record's flag: the tester runs the expert on this tick.
        private const int FxtTickFlag = 1;
        private const string Copyright = "(C)opyright 2003, MetaQuotes Software Corp.";
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1);

        private readonly InputFileInfo _fileInfo;
        private readonly string _terminalPath;
        private readonly int _period;

        private class Bar
        {
            public DateTime Time;
            public double Open, High, Low, Close;
            public long Volume;
            public int Spread;
        }

        public FxtConverter(InputFileInfo fileInfo, string terminalPath, int period)
        {
            _fileInfo = fileInfo;
            _terminalPath = terminalPath;
            _period = period;
        }

        /// <summary>
        /// Reads the date as yyyyMMdd and the time as HHmmss by position, so "20240131.zip" with "000000" gives
        /// 31 January 2024; text that does not hold a date throws.
        /// </summary>
        public static DateTime DatetimeParse(string date, string time)
        {
            return new DateTime(ParseNumber(date, 0, 4), ParseNumber(date, 4, 2), ParseNumber(date, 6, 2),
                ParseNumber(time, 0, 2), ParseNumber(time, 2, 2), ParseNumber(time, 4, 2));
        }

        private static int ParseNumber(string text, int start, int length)
        {
            return int.Parse(text.Substring(start, length), NumberStyles.None, CultureInfo.InvariantCulture);
        }

        private static string OutputPath
        {
            get { return Path.Combine(Application.StartupPath, Consts.DataPath); }
        }

        public void StartConvert(DataTypes dataType, string mtSymbol, bool useRealSpread)
        {
            if (ChangesInfoMessage != null) ChangesInfoMessage(string.Format(Consts.StateImportingData, mtSymbol));
            Directory.CreateDirectory(OutputPath);

            // The first pass finds the digits, which the spread in points and the headers need.
            int digits = 0;
            ReadRows(0, fields =>
            {
                for (int i = 3; i < fields.Length && (dataType == DataTypes.Ticks || i < 7); i++)
                {
                    string price = fields[i].Trim();
                    int dot = price.IndexOf('.');
                    if (dot >= 0) digits = Math.Max(digits, price.Length - dot - 1);
                }
            });
            double point = Math.Pow(10, -digits);

            var m1Bars = new List<Bar>();
            if (dataType == DataTypes.Ticks)
            {
                WriteFxt(Path.Combine(OutputPath, mtSymbol + _period + "_0.fxt"), mtSymbol, digits, point, useRealSpread, m1Bars);
            }
            else
            {
                ReadRows(50, fields => AddToBars(m1Bars, new Bar
                {
                    Time = DatetimeParse(fields[1], fields[2]),
                    Open = ParsePrice(fields[3]), High = ParsePrice(fields[4]), Low = ParsePrice(fields[5]),
                    Close = ParsePrice(fields[6]), Volume = long.Parse(fields[7], CultureInfo.InvariantCulture)
                }, 1));
            }

            foreach (int period in HstPeriods)
            {
                var bars = new List<Bar>();
                foreach (Bar bar in m1Bars) AddToBars(bars, bar, period);
                WriteHst(Path.Combine(OutputPath, mtSymbol + period + ".hst"), mtSymbol, period, digits, bars);
            }
        }

        /// <summary>
        /// Writes the tick records while it builds the one-minute bars from the bid prices; the header, which needs
        /// the bar count and dates, is written last.
        /// </summary>
        private void WriteFxt(string fileName, string mtSymbol, int digits, double point, bool useRealSpread, List<Bar> m1Bars)
        {
            var fxtBars = new List<Bar>();
            int headerSpread = -1;
            DateTime lastTickTime = DateTime.MinValue;
            using (var writer = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
            {
                writer.Write(new byte[FxtHeaderSize]);
                ReadRows(50, fields =>
                {
                    DateTime time = DatetimeParse(fields[1], fields[2]);
                    double bid = ParsePrice(fields[3]);
                    int spread = (int)Math.Round((ParsePrice(fields[4]) - bid) / point);
                    if (headerSpread < 0) headerSpread = spread;
                    lastTickTime = time;
                    var tick = new Bar { Time = time, Open = bid, High = bid, Low = bid, Close = bid, Volume = 1, Spread = spread };
                    AddToBars(m1Bars, tick, 1);
                    Bar bar = AddToBars(fxtBars, tick, _period);
                    writer.Write(ToUnixTime(bar.Time));
                    writer.Write(bar.Open);
                    writer.Write(bar.High);
                    writer.Write(bar.Low);
                    writer.Write(bar.Close);
                    writer.Write(useRealSpread ? (long)spread : bar.Volume);
                    writer.Write((int)ToUnixTime(time));
                    writer.Write(FxtTickFlag);
                });

                writer.Seek(0, SeekOrigin.Begin);
                writer.Write(FxtVersion);
                WriteText(writer, Copyright, 64);
                WriteText(writer, "", 128);                                           // server
                WriteText(writer, mtSymbol, 12);
                writer.Write(_period);
                writer.Write(0);                                                      // model: every tick
                writer.Write(fxtBars.Count);
                writer.Write(fxtBars.Count > 0 ? (int)ToUnixTime(fxtBars[0].Time) : 0);
                writer.Write((int)ToUnixTime(lastTickTime));
                writer.Write(0);                                                      // padding
                writer.Write(0.0);                                                    // modelling quality
                WriteText(writer, "", 12);                                            // currency
                writer.Write(Math.Max(headerSpread, 0));
                writer.Write(digits);
                writer.Write(0);                                                      // padding
                writer.Write(point);
            }
        }

        private static void WriteHst(string fileName, string mtSymbol, int period, int digits, List<Bar> bars)
        {
            using (var writer = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
            {
                writer.Write(HstVersion);
                WriteText(writer, Copyright, 64);
                WriteText(writer, mtSymbol, 12);
                writer.Write(period);
                writer.Write(digits);
                writer.Write((int)ToUnixTime(DateTime.UtcNow));                      // time sign
                writer.Write(0);                                                      // last sync
                writer.Write(new byte[52]);                                           // unused
                foreach (Bar bar in bars)
                {
                    writer.Write(ToUnixTime(bar.Time));
                    writer.Write(bar.Open);
                    writer.Write(bar.High);
                    writer.Write(bar.Low);
                    writer.Write(bar.Close);
                    writer.Write(bar.Volume);
                    writer.Write(bar.Spread);
                    writer.Write(0L);                                                 // real volume
                }
            }
        }

        /// <summary>
        /// Adds the piece (a tick or a smaller bar) to the last bar when it falls into the same period, or starts a
        /// new bar; returns the bar it went into.
        /// </summary>
        private static Bar AddToBars(List<Bar> bars, Bar piece, int period)
        {
            DateTime time = PeriodStart(piece.Time, period);
            Bar last = bars.Count > 0 ? bars[bars.Count - 1] : null;
            if (last == null || last.Time != time)
            {
                last = new Bar { Time = time, Open = piece.Open, High = piece.High, Low = piece.Low, Close = piece.Close,
                    Volume = piece.Volume, Spread = piece.Spread };
                bars.Add(last);
                return last;
            }
            last.High = Math.Max(last.High, piece.High);
            last.Low = Math.Min(last.Low, piece.Low);
            last.Close = piece.Close;
            last.Volume += piece.Volume;
            last.Spread = Math.Min(last.Spread, piece.Spread);
            return last;
        }

        /// <summary>
        /// The start of the period's bar: week bars start on Sunday and month bars on the 1st, as MT4 counts them.
        /// </summary>
        private static DateTime PeriodStart(DateTime time, int period)
        {
            if (period == 43200) return new DateTime(time.Year, time.Month, 1);
            if (period == 10080) return time.Date.AddDays(-(int)time.DayOfWeek);
            long periodTicks = TimeSpan.FromMinutes(period).Ticks;
            return new DateTime(time.Ticks - time.Ticks % periodTicks);
        }

        /// <summary>
        /// Calls onRow with the fields of each row of the input file, raising TickProgress from progressFrom up to
        /// progressFrom + 50 as it reads.
        /// </summary>
        private void ReadRows(int progressFrom, Action<string[]> onRow)
        {
            int lastPercent = -1;
            using (var reader = new StreamReader(_fileInfo.FileName))
            {
                long length = Math.Max(reader.BaseStream.Length, 1);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    onRow(line.Split(','));
                    int percent = progressFrom + (int)(reader.BaseStream.Position * 50 / length);
                    if (percent != lastPercent && TickProgress != null) TickProgress(percent);
                    lastPercent = percent;
                }
            }
        }

        private static double ParsePrice(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static long ToUnixTime(DateTime time)
        {
            return (long)(time - UnixEpoch).TotalSeconds;
        }

        private static void WriteText(BinaryWriter writer, string text, int size)
        {
            var bytes = new byte[size];
            Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, size - 1), bytes, 0);
            writer.Write(bytes);
        }
    }
}
