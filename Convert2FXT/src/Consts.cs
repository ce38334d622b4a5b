/*
 * Defines enumerations for program mode, data granularity, write format and file direction, plus a
 * static class of constant strings: file and folder names, a process name, and user-facing status,
 * message and label texts. Several of these strings are composite format strings whose
 * placeholders are filled in with string.Format or similar.
 */
#region Enums
/// <summary>
/// These enums sit outside any namespace, so they belong to the global namespace and need no using
/// directive.
/// </summary>
public enum ProgramModes
{
    /// <summary>
    /// As the zero value, Preparing is what a default-initialized ProgramModes holds.
    /// </summary>
    Preparing,
    Importing
}

public enum DataTypes
{
    Ticks,
    M1
}

public enum WriteType
{
    Binnary,
    Text
}

public enum FileOperation
{
    Read,
    Write
}
#endregion

namespace Convert2FXT
{
    /// <summary>
    /// Every member is a const, so its value is fixed at compile time and embedded in the code that
    /// uses it.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// The trailing backslash lets a file name be appended directly, e.g. DataPath + MtInfoFile
        /// gives "Data\MT4Info.dat".
        /// </summary>
        public const string DataPath = @"Data\";
        public const string MtInfoFile = "MT4Info.dat";
        public const string ConverterChartFileName = @"FxtConverterHelper.chr";
        public const string ConverterExpertName = @"FXTConverterHelper";
        public const string FxtPatchFile = "FXTpatch.fix";
        public const string ProcessName = "terminal";
        /// <summary>
        /// {0} takes the percentage, e.g. 42 gives "Unzipping file 42 %...".
        /// </summary>
        public const string UnzipingPercentStringFormat = "Unzipping file {0} %...";
        public const string StateImportingData = "Importing data to {0}...";
        public const string StateLaunchingMetatrader = "Launching MetaTrader...";
        public const string StateAllDataWasConvertedMessage = "All data were imported.";
        public const string MessageRestartMt = @"We need to restart your Metatrader terminal, please save your work in it and press OK.";
        public const string MtRunExpertCaption = "Check your terminal";
        public const string MessageMtRunExpert = "Please enable experts in the MetaTrader terminal, wait until you see red message on chart and press Retry";
        public const string MessageDataImportCanceled = @"Data import cancelled. Note that you have to re-import data if you wish to test your EA with these data.";
        public const string MessageUnzipingComplete = @"Unzipping file completed.";
        public const string MessageCanTesting = @"Now you can run a test with imported data.";
        /// <summary>
        /// {0} takes the expert file that could not be found.
        /// </summary>
        public const string MessageCantFindExpert = @"Cannot find expert file ({0}).";
        public const string MessageCantFindSourceExpert = @"Cannot find expert file in folder of our program.";
        public const string CantFindExpertCaption = @"Error. Cannot to find EA file.";
        /// <summary>
        /// {0} takes the tick count and {1} the bar count, e.g. 1000 and 20 give "1000 ticks
        /// imported. 20 bars imported."
        /// </summary>
        public const string MessageResultCreatedTicksAndBars = "{0} ticks imported. {1} bars imported.";
        public const string MessageResultCreatedTicksAndBarsCaption = "Data import for {0} finished.";
        public const string MessageCloseTerminalMt = @"We need to close your Metatrader terminal, please save your work in it and press OK.";
        public const string MessageCantUnzipFile = "Sorry, cannot unzip file. It seems that the file is corrupted, please try to delete this file and download it again";
        public const string MessageCouldNotFoundHistoryFolder = "Could not find history folder";
        public const string LabelMtInfoMessage = "Unfortunately MT4 does not allow to use both floating spread and volumes data in strategy tester, you can only choose one of these options.";
        public const string LabelDataType1Minute = "1 minute data";
        public const string LabelDataTypeTicks = "Ticks data";
    }
}
