using System;
using System.Collections.Generic;

namespace ForexTesterSoftware.Lib
{
    public static class Utils
    {
        /// <summary>
        /// The value stored under name, or null when there is none.
        /// </summary>
        public static object GetParamValue(Dictionary<string, object> inputs, string name)
        {
            object value;
            return inputs.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// "1" and "true" (any case) give true; anything else, null included, gives false.
        /// </summary>
        public static bool StringToBoolean(string text)
        {
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
