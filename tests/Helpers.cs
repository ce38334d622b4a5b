using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The dialogs' tests show forms, and several tests share the service address and the settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class TempFolder
    {
        /// <summary>
        /// A new empty folder under the temp path.
        /// </summary>
        public static string Create()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>
    /// Reaches a form's controls and private methods as the form itself uses them.
    /// </summary>
    internal static class FormParts
    {
        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Call(Form form, string method, params object[] arguments)
        {
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);
        }
    }

    /// <summary>
    /// Cancels each dialog that opens while it runs, as a user would, and counts them; the kept form and the wait
    /// dialog, which closes itself, stay.
    /// </summary>
    internal sealed class DialogCloser : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };

        public int Closed { get; private set; }

        public DialogCloser(Form kept = null)
        {
            _timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form == kept || !form.Visible || form is DataClient.WaitDialog) continue;
                    form.DialogResult = DialogResult.Cancel;
                    Closed++;
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }

    /// <summary>
    /// Answers every request on a loopback port with the same text.
    /// </summary>
    internal sealed class CannedServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public int Port { get; private set; }

        public CannedServer(string answer)
        {
            Port = FreePort();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = _listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
