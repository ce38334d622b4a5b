/*
 * Tests check that Terminal writes a helper chart profile holding its expert and inputs, that it
 * picks the newest history server folder or returns an empty string, that MtFoldersUc judges a
 * folder by whether terminal.exe is in it, and that Config settings survive a save and reload.
 * Each test works in its own fresh temp folder, except the Config test, which uses the shared
 * Config.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Convert2FXT;
using ForexTesterSoftware.Lib;
using ForexTesterSoftware.Lib.UserControls;
using Xunit;

namespace Tests
{
    public class TerminalTests
    {
        [Fact]
        public void FlushSettingsWritesTheHelpersChartWithItsExpertAndInputs()
        {
            string folder = TempFolder.Create();
            Directory.CreateDirectory(Path.Combine(folder, "profiles", "default"));
            // The seeded default chart gives GetSymbolFromDefaultChart a symbol to read. Its
            // period of 60 differs from the expected period=1, so the written period must come
            // from chart.Period and not from this file.
            File.WriteAllText(Path.Combine(folder, "profiles", "default", "chart01.chr"), "<chart>\nsymbol=EURUSD\nperiod=60\n</chart>\n");

            // As ImportDataToMtForm.GetExpertHeader and GetExpertPatch set the helper expert up.
            var header = new FXTConverterHelperExpert("FXTConverterHelper") { GetHeader = true, Patch = false, GetHeaderFilename = "MT4Info.dat" };
            var patch = new FXTConverterHelperExpert("FXTConverterHelper") { GetHeader = false, Patch = true, PatchUseRealSpread = true };
            var expected = new Dictionary<FXTConverterHelperExpert, string[]>
            {
                { header, new[] { "getHeader=1", "patch=0", "getHeaderFilename=MT4Info.dat" } },
                { patch, new[] { "getHeader=0", "patch=1", "patchUseRealSpread=1" } }
            };
            // Each expert gets a new Terminal over the same folder, so the second pass overwrites
            // FxtConverterHelper.chr and the whole-file compare must match that expert alone.
            foreach (var expert in expected)
            {
                var mt4 = new Terminal(folder);
                var chart = mt4.CreateNewChart("FxtConverterHelper.chr");
                chart.Expert = expert.Key;
                chart.Symbol = mt4.GetSymbolFromDefaultChart();
                chart.Period = 1;
                mt4.Charts.Add(chart);
                mt4.FlushSettings();

                // The expert block nests inside the chart block, and inputs nest inside the expert
                // block. Only the inputs for the chosen mode appear, such as getHeaderFilename for
                // the header expert and patchUseRealSpread for the patch expert.
                var lines = new List<string> { "<chart>", "symbol=EURUSD", "period=1", "<expert>", "name=FXTConverterHelper", "<inputs>" };
                lines.AddRange(expert.Value);
                lines.AddRange(new[] { "</inputs>", "</expert>", "</chart>" });
                Assert.Equal(lines, File.ReadAllLines(Path.Combine(folder, "profiles", "default", "FxtConverterHelper.chr")));
            }
        }

        [Fact]
        public void MtHistoryPathIsTheNewestServerFolderOrNothing()
        {
            string folder = TempFolder.Create();
            Assert.Equal("", Terminal.MtHistoryPath(folder));
            Directory.CreateDirectory(Path.Combine(folder, "history"));
            // A history folder with no server subfolders still yields an empty string.
            Assert.Equal("", Terminal.MtHistoryPath(folder));

            string older = Path.Combine(folder, "history", "OldServer");
            string newer = Path.Combine(folder, "history", "NewServer");
            // NewServer is created first and OldServer is then backdated by a day, so the expected
            // result can't come from creation order.
            Directory.CreateDirectory(newer);
            Directory.CreateDirectory(older);
            Directory.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddDays(-1));
            Assert.Equal(newer, Terminal.MtHistoryPath(folder));
        }

        [Fact]
        public void MtFoldersUcTellsWhetherTheFolderHoldsTerminalExe()
        {
            string terminalFolder = TempFolder.Create();
            // An empty file is enough, since only the file's presence is tested.
            File.WriteAllText(Path.Combine(terminalFolder, "terminal.exe"), "");
            var changes = new List<bool>();
            using (var folders = new MtFoldersUc())
            {
                // Every event value is recorded, and the final assert expects exactly two: true,
                // then false.
                folders.MtFolderValidChanged += changes.Add;
                folders.Text = terminalFolder;
                Assert.True(folders.IsMtFolderValid);
                folders.Text = TempFolder.Create();
                Assert.False(folders.IsMtFolderValid);
            }
            Assert.Equal(new[] { true, false }, changes);
        }
    }

    public class ConfigTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAfterReload()
        {
            Config.Instance.UseRealSpread = false;
            Config.Instance.MtFolderPath = "/opt/mt4";
            Config.Instance.Save();
            Config.Reload();
            Assert.False(Config.Instance.UseRealSpread);
            Assert.Equal("/opt/mt4", Config.Instance.MtFolderPath);
            // Deleting the saved file and reloading again keeps these values from reaching later
            // runs.
            File.Delete(Path.Combine(System.Windows.Forms.Application.StartupPath, "MtImportConfig.xml"));
            Config.Reload();
        }
    }
}
