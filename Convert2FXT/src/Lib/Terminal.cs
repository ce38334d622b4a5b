using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ForexTesterSoftware.Lib.Experts;

namespace ForexTesterSoftware.Lib
{
    /// <summary>
    /// A MetaTrader 4 terminal installed in a folder that holds terminal.exe, with its data folders below it as in a
    /// portable install.
    /// </summary>
    public class Terminal
    {
        private readonly string _folder;

        public List<Chart> Charts { get; private set; }

        public Terminal(string folder)
        {
            _folder = folder;
            Charts = new List<Chart>();
        }

        #region FOLDERS
        /// <summary>
        /// The history folder of the trade server, the newest folder under history; "" when there is none.
        /// </summary>
        public static string MtHistoryPath(string folder)
        {
            if (string.IsNullOrEmpty(folder)) return "";
            var history = new DirectoryInfo(Path.Combine(folder, "history"));
            if (!history.Exists) return "";
            var newest = history.GetDirectories().OrderByDescending(d => d.LastWriteTimeUtc).FirstOrDefault();
            return newest == null ? "" : newest.FullName;
        }

        public static string MtExpertsPath(string folder)
        {
            return Path.Combine(folder, "MQL4", "Experts");
        }

        public static string MtExpertsFilesPath(string folder)
        {
            return Path.Combine(folder, "MQL4", "Files");
        }

        public static string MtTesterFilesPath(string folder)
        {
            return Path.Combine(folder, "tester", "history");
        }

        private static string ChartsPath(string folder)
        {
            return Path.Combine(folder, "profiles", "default");
        }
        #endregion

        /// <summary>
        /// Ends the processes started from the folder's terminal.exe and waits until they are gone.
        /// </summary>
        public static void ShutDown(string folder)
        {
            string terminalExe = Path.Combine(folder, "terminal.exe");
            foreach (Process p in Process.GetProcessesByName("terminal"))
            {
                try
                {
                    if (string.Equals(p.MainModule.FileName, terminalExe, StringComparison.OrdinalIgnoreCase))
                    {
                        p.Kill();
                        p.WaitForExit();
                    }
                }
                catch (Exception)
                {
                    // A process that has already exited or cannot be read is not ours to wait for.
                }
            }
        }

        public Chart CreateNewChart(string chartFileName)
        {
            return new Chart { FileName = chartFileName };
        }

        /// <summary>
        /// The symbol of the first chart in profiles\default; "" when there is none.
        /// </summary>
        public string GetSymbolFromDefaultChart()
        {
            string charts = ChartsPath(_folder);
            if (!Directory.Exists(charts)) return "";
            foreach (string file in Directory.GetFiles(charts, "*.chr").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                string line = File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith("symbol="));
                if (line != null) return line.Substring("symbol=".Length).Trim();
            }
            return "";
        }

        /// <summary>
        /// Writes each chart in Charts into profiles\default as an MT4 chart file.
        /// </summary>
        public void FlushSettings()
        {
            string charts = ChartsPath(_folder);
            Directory.CreateDirectory(charts);
            foreach (Chart chart in Charts)
            {
                var text = new StringBuilder();
                text.AppendLine("<chart>");
                text.AppendLine("symbol=" + chart.Symbol);
                text.AppendLine("period=" + chart.Period);
                if (chart.Expert != null)
                {
                    text.AppendLine("<expert>");
                    text.AppendLine("name=" + chart.Expert.Name);
                    text.AppendLine("<inputs>");
                    foreach (var input in chart.Expert.Inputs)
                        text.AppendLine(input.Key + "=" + Convert.ToString(input.Value, CultureInfo.InvariantCulture));
                    text.AppendLine("</inputs>");
                    text.AppendLine("</expert>");
                }
                text.AppendLine("</chart>");
                File.WriteAllText(Path.Combine(charts, chart.FileName), text.ToString());
            }
        }

        public void Start()
        {
            Process.Start(new ProcessStartInfo(Path.Combine(_folder, "terminal.exe")) { WorkingDirectory = _folder });
        }
    }

    /// <summary>
    /// A chart of the terminal's default profile, saved as FileName by Terminal.FlushSettings.
    /// </summary>
    public class Chart
    {
        public string FileName { get; set; }
        public string Symbol { get; set; }
        public int Period { get; set; }
        public Expert Expert { get; set; }
    }
}
