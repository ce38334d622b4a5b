/*
 * User-facing strings for the client: labels for the download screen, state texts and validation
 * messages. MessageOutputDirWasChangedStringFormat is a composite format string and needs two
 * arguments.
 */
namespace ClientCommon
{
    public static class Constants
    {
        // labels
        public const string LabelReadyToDownLoad = "Ready to download";
        public const string LabelDownloadedFinished = "All files were donloaded. Now you can download new files";
        public const string LabelDownLoading = "Downloading. Please wait...";
        public const string LabelNotSettedKeyOrDir = "Please activate the program";
        public const string LabelChooseBroker = "Please choose a broker";
        public const string LabelChooseSymbol = "Please choose a symbol";
        public const string LabelChooseDataType = "Please choose a data type";

        // validations messages
        public const string StateReadyToDownLoad = "Ready to download";
        public const string StateDownloadedFinished = "Downloading finished";
        public const string MessageCheckOutputFolder = "Please check your output folder";
        public const string StateDownLoading = "Downloading. Please wait...";
        /// <summary>
        /// Fill with string.Format: {0} is the folder that could not be found and {1} is the folder
        /// used in its place.
        /// </summary>
        public const string MessageOutputDirWasChangedStringFormat = "Could not find folder {0}, we have changed it to {1}";

    }
}
