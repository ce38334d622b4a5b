using System.Collections.Generic;

namespace ForexTesterSoftware.Lib.Experts
{
    /// <summary>
    /// An expert advisor attached to a chart: its file name without extension and its input values by name.
    /// </summary>
    public class Expert
    {
        public string Name { get; set; }

        public Dictionary<string, object> Inputs { get; private set; }

        public Expert()
        {
            Inputs = new Dictionary<string, object>();
        }
    }
}
