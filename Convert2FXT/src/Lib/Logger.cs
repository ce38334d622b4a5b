using System;
using System.IO;
using System.Windows.Forms;

namespace ForexTesterSoftware.Lib
{
    /// <summary>
    /// Appends timestamped lines to Convert2FXT.log beside the executable.
    /// </summary>
    public class Logger
    {
        private static readonly Logger instance = new Logger();
        private static readonly object sync = new object();

        public static Logger Instance
        {
            get { return instance; }
        }

        public void LogEasy(string message)
        {
            lock (sync)
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "Convert2FXT.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }
    }
}
