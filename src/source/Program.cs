/*
 * Sends a wake-up packet without opening a window when the command line holds both "FILE=" and
 * "ID=" and a config file sits beside the executable; otherwise it starts the Form1 window. In
 * packet mode the first line of the config file is parsed as a colon-separated MAC and passed to
 * MagickPacket.Send.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace enMPacket
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Assembly thisapp = Assembly.GetExecutingAssembly();

            // For C:\app\tool.exe this builds C:\app\tool.config.
            string cfilepath = Path.GetDirectoryName(thisapp.Location) +
                               "\\" +
                               Path.GetFileNameWithoutExtension(Application.ExecutablePath) +
                               ".config";
            string cmdline = Environment.CommandLine;

            // Substring tests over the whole command line; the values after the markers are not
            // read.
            bool OnlyFile = ((cmdline.Contains("FILE=")) && (cmdline.Contains("ID=")) && File.Exists(cfilepath));

            if (OnlyFile)
            {
                FileStream cfile = new FileStream(cfilepath, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(cfile);
                // Only the first line is used; an empty file yields null, which Parse accepts.
                string str = sr.ReadLine();
                sr.Close();

                MagickPacket.Send(MagickPacket.Parse(str));
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
        }
    }
}
