// A plain stand-in for the MetaTrader 4 terminal, which can't run here. Started from its folder, it does the part of
// the helper expert FXTConverterHelper: for each chart in profiles/default that carries that expert, it writes the
// getHeaderFilename file (its build on the first line) into MQL4/Files when getHeader is 1, and FXTpatch.fix when
// patch is 1. Then it exits.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Terminal
{
    static class Program
    {
        static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string build = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FilePrivatePart.ToString();
            string files = Path.Combine(folder, "MQL4", "Files");
            Directory.CreateDirectory(files);
            string charts = Path.Combine(folder, "profiles", "default");
            if (!Directory.Exists(charts)) return;

            foreach (string chart in Directory.GetFiles(charts, "*.chr"))
            {
                var values = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(chart))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0) values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
                string value;
                if (!values.TryGetValue("name", out value) || value != "FXTConverterHelper") continue;

                if (values.TryGetValue("getHeader", out value) && value == "1")
                    File.WriteAllText(Path.Combine(files, values["getHeaderFilename"]), build + Environment.NewLine + values["symbol"] + Environment.NewLine);
                if (values.TryGetValue("patch", out value) && value == "1")
                    File.WriteAllText(Path.Combine(files, "FXTpatch.fix"), values["symbol"] + Environment.NewLine);
            }
        }
    }
}
