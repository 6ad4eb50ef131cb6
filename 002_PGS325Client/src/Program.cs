using PGS325CL;
using System;
using System.IO;
using System.Windows.Forms;

namespace PGS325Client
{
    static class Program
    {
        /// <summary>
        /// The folder SimpleLog writes to; the log-folder button opens it.
        /// </summary>
        public static string logDir = Path.Combine(Config.appDirectory, "logs");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            SimpleLog.LogDir = logDir;
            SimpleLog.Log("Start");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
