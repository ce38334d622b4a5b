using System;
using System.Windows.Forms;

namespace DataClient
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new DataClientMainForm());
        }
    }
}
