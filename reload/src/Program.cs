/*
 * Records the first command-line argument in a timestamped text file inside a history folder,
 * waits five seconds, then starts AutomationSocketServer.exe. Logging errors are swallowed so the
 * launch still happens, and a failed launch only prints its message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace reload
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.Clear();
            var arg = "";
            try
            {
                // With no arguments, indexing throws and the catch substitutes a fixed message.
                arg = args[0];
            }
            catch
            {
                arg = "Reload Server with no Args";
            }
            Console.WriteLine("Reload Automation Server !");
            Console.WriteLine(arg);
            // Save In History Folder
            try
            {
                var dir = "ReloadServerHistory";
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // The name format sorts by time, and the path is relative to the current
                // directory.
                File.WriteAllText(dir + @"\" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + @".txt", arg);
            }
            catch
            {
            }
            //Sleep 5 Seconds
            Thread.Sleep(5000);
            //Start Normal Server
            try
            {
                var process = new Process();
                process.StartInfo.FileName = "AutomationSocketServer.exe";
                process.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
