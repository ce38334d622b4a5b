/*
 * Wraps a tester expert whose named inputs control header reading and patching, and exposes each
 * input as a typed property over the base class's Inputs collection. Boolean inputs are written as
 * 16-bit integers 0 or 1. They are read back by casting the stored value to string and passing it
 * to Utils.StringToBoolean.
 */
using System;
using ForexTesterSoftware.Lib.Experts;
using System.Windows.Forms;
using ForexTesterSoftware.Lib;

namespace Convert2FXT
{
    class FXTConverterHelperExpert : Expert
    {
        public FXTConverterHelperExpert(string expertFileName)
        {
            Name = expertFileName;
        }

        #region EXPERT INPUTS
        public bool GetHeader
        {
            get
            {
              return   Utils.StringToBoolean((string)Utils.GetParamValue(Inputs, "getHeader"));
            }
            set
            {
                Inputs["getHeader"] = Convert.ToInt16(value);
            }
        }
        public string GetHeaderFilename
        {
            get
            {
              // The file name input is stored and returned as a plain string, with no conversion
              // either way.
              return   (string)Utils.GetParamValue(Inputs, "getHeaderFilename");
            }
            set
            {
                Inputs["getHeaderFilename"] = value;
            }
        }
        public bool Patch
        {
            get
            {
                return Utils.StringToBoolean((string)Utils.GetParamValue(Inputs, "patch"));
            }
            set
            {
                Inputs["patch"] = Convert.ToInt16(value);
            }
        }
        public bool PatchUseRealSpread
        {
            get
            {
                return Utils.StringToBoolean((string)Utils.GetParamValue(Inputs, "patchUseRealSpread"));
            }
            set
            {
                Inputs["patchUseRealSpread"] = Convert.ToInt16(value);
            }
        }
        public bool PatchNoFxtOverwrite
        {
            get
            {
                // This property's input key is NoFXTOverwrite, not a name formed from the
                // property, so anything reading or setting this input by key must use that exact
                // spelling.
                return Utils.StringToBoolean((string)Utils.GetParamValue(Inputs, "NoFXTOverwrite"));
            }
            set
            {
                Inputs["NoFXTOverwrite"] = Convert.ToInt16(value);
            }
        }
        #endregion
   }
}
