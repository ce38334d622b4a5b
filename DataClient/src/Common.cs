/*
 * Builds server request URLs, shows a modal wait dialog while other work runs, and identifies the
 * machine by the volume serial number of the Windows system drive. That serial is sent with a
 * request for a new application key. The wait dialog is created on a new thread but shown on the
 * parent form's UI thread. A monitor thread keeps it open until ProcessingDone becomes true.
 */
using System;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using DataClient.Properties;

namespace DataClient
{
    class Common
    {
        /// <summary>
        /// Prefix for every URL built by AdaptUrl. It is a public static field, so changing it
        /// redirects all later requests.
        /// </summary>
        public static string ServerHost = "http://feed-host.example:80/";
        /// <summary>
        /// Appends a relative page and query to ServerHost, escaping only '#' as %23. For example,
        /// symbol=#X becomes symbol=%23X, so the value stays in the query instead of starting a URL
        /// fragment. Other reserved characters pass through unchanged.
        /// </summary>
        public static string AdaptUrl(string url)
        {
            return ServerHost + url.Replace("#", "%23");
        }

        /// <summary>
        /// The monitor thread polls this flag, and the dialog closes only once it is true. Nothing
        /// here resets it, so a second ShowWaitDialog on the same instance closes almost at once.
        /// </summary>
        public bool ProcessingDone { get; set; }
        public void ShowWaitDialog(Form parentForm)
        {
            AutoResetEvent dialogLoadedFlag = new AutoResetEvent(false);

            ThreadStart starter = delegate
                                      {
                                          //        Create the WaitDialog instance and attach an event handler;
                                          //         to use data in dialog
                                          WaitDialog stockWaitForm = new WaitDialog();
                                          stockWaitForm.Load +=
                                              delegate
                                                  {
                                                      dialogLoadedFlag.Set();
                                                      // Busy-polls ProcessingDone. It then marshals Close
                                                      // through Invoke, because the form has to be closed
                                                      // on the thread that owns its handle.
                                                      Thread waitMonitor = new Thread(delegate()
                                                                                 {
                                                                                     while (!ProcessingDone)
                                                                                         Application.DoEvents();
                                                                                     stockWaitForm.Invoke(new MethodInvoker(stockWaitForm.Close));
                                                                                 });
                                                      waitMonitor.Start();
                                                  };
                                          MethodInvoker ShowTheDialog = delegate
                                                                            {
                                                                                // Show it modal!                                                                  
                                                                                stockWaitForm.ShowDialog(parentForm);
                                                                            };

                                          // ShowDialog runs on the parent's UI thread. Invoke
                                          // blocks this extra thread until the dialog closes, and
                                          // then the thread ends.
                                          parentForm.Invoke(ShowTheDialog);

                                      };
            // Create a thread that runs a Window form!
            Thread newWindowThread = new Thread(starter);


            // Start the thread
            newWindowThread.Start();
        }

        public static string GetHWID()
        {
            string dir = Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine);

            // Keeps only the drive letter, so a windir of C:\Windows gives "C". The WMI path below
            // then becomes deviceid="C:".
            if (dir != null) dir = dir.Substring(0, 1);

            string hwid;
            using (var disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + dir + @":"""))
            {
                // Get loads the disk's properties from WMI. A bad device ID or an unavailable WMI
                // service throws here rather than returning a value.
                disk.Get();
                hwid = disk["VolumeSerialNumber"].ToString();
            }

            return hwid;
        }
        public string MakeCreateAppKeyUrl(string hwid)
        {
            return Common.AdaptUrl(string.Format("CreateAppKey.aspx?hwid={0}", hwid));
        }

        public string DownloadNewAppKey()
        {
            Downloader dl = new Downloader(MakeCreateAppKeyUrl(Common.GetHWID()), "");
            return dl.DownloadString();
        }


    }





}
