/*
 * Finds which build numbers of the converter expert are present in the application's startup
 * folder, through a lazily created shared instance. MtBuilds rescans the folder on every read
 * rather than caching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Convert2FXT
{
    public class MtBuild
    {
        private static MtBuild instance;

        public static MtBuild Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MtBuild();
                }

                return instance;
            }
        }

        #region PUBLIC FIELDS

        public List<int> MtBuilds
        {
            get
            {
                List<int> res = new List<int>();

                string[] files = Directory.GetFiles(Application.StartupPath);
                foreach (string file in files)
                {
                    string fileName = Path.GetFileName(file);
                    if (fileName.Contains(Consts.ConverterExpertName))
                    {
                        // The lookarounds capture only the one to seven digits between the expert
                        // name and the ex4 extension, so a file named with the expert name
                        // followed by 1320.ex4 yields 1320; names without such digits are skipped.
                        string build = Regex.Match(fileName, "(?<=" + Consts.ConverterExpertName + ")[0-9]{1,7}(?=.ex4)").Value;
                        if (!string.IsNullOrEmpty(build))
                        {
                            res.Add(int.Parse(build));
                        }
                    }
                }

                return res;
            }
        }
        #endregion
   }
}
