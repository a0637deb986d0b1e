/*
 * Chooses an install folder and then starts the first program found in it: the main application,
 * then the dental edition, and otherwise the updater. Main does all the work, and
 * GetExecutablePath supplies the fallback folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Chapter2Launcher
{
    static class Program
    {
        [DllImport("kernel32.dll")]
        private static extern uint GetModuleFileName(IntPtr hModule, StringBuilder lpFilename, int nSize);
        private static readonly int MAX_PATH = 260;

        /// <summary>
        /// On Windows, a zero module handle asks kernel32 for the running executable's path. Other
        /// platforms read the main module instead, which may be null.
        /// </summary>
        private static string GetExecutablePath()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var sb = new StringBuilder(MAX_PATH);
                GetModuleFileName(IntPtr.Zero, sb, MAX_PATH);
                return sb.ToString();
            }
            else
            {
                return Process.GetCurrentProcess().MainModule?.FileName;
            }
        }
        
        static void Main(string[] args)
        {
            // if -installPath is given, use the parameter after it
            string path = null;

            if (args != null && args.Length >= 2)
            {
                var index = Array.IndexOf(args, "-installPath");
                // The flag must not be the last argument. For example, with {"x", "-installPath"}
                // the index is 1, which is not less than 1, so path stays null.
                if (index != -1 && (index < (args.Length - 1)))
                {
                    path = args[index + 1];
                }
            }

            if (string.IsNullOrEmpty(path))
            {
                // The fallback is three levels up: C:\P\bin\x\Launcher.exe gives C:\P.
                path = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(GetExecutablePath()))) ?? "undefined";
            }

            Console.WriteLine(path ?? "");

            var chapter2 = Path.Combine(path, "app/Chapter2.exe");
            if (!string.IsNullOrEmpty(chapter2) && File.Exists(chapter2))
            {
                // Only one program is started. The launcher exits at once and doesn't wait.
                Process.Start(chapter2);
                return;
            }
            var dental = Path.Combine(path, "app/Chapter2Dental.exe");
            if (!string.IsNullOrEmpty(dental) && File.Exists(dental))
            {
                Process.Start(dental);
                return;
            }
            
            // launch updater        
            Process.Start(Path.Combine(path, "Chapter2Updater.exe"));
        }
    }
}
