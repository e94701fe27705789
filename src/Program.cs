/*
 * Starts the message loop on a single-threaded apartment thread with visual styles on, running a
 * Form1 window until it closes.
 */
using System;
using System.Windows.Forms;

namespace CEImage
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
