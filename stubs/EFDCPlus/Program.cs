// Stand-in for the EFDC+ solver that the main program's Run window (frmRun) starts. It is not a
// solver: started in the model folder (or with the model folder as an argument), it writes the
// run's logs in the folder's #output folder - the banner the program reads the solver's name and
// version from, the run input it found and that no solution was computed - and ends. Like the
// solver, it keeps the run flag file 0run in the model folder while it runs (the program's run
// watcher, which looks every 5 s, takes the flag's going as the run's end); it runs for RunSeconds.
using System;
using System.IO;

namespace EFDCPlus
{
    internal static class Program
    {
        internal const string Version = "2026-12-14";
        internal const int RunSeconds = 8;

        private static int Main(string[] args)
        {
            // The folder is the first argument that names one (other arguments, such as -NT4 for
            // the thread count, are the solver's options), else the current folder.
            string folder = Directory.GetCurrentDirectory();
            foreach (string arg in args)
                if (!arg.StartsWith("-") && Directory.Exists(arg))
                {
                    folder = Path.GetFullPath(arg);
                    break;
                }

            string flag = Path.Combine(folder, "0run");
            File.WriteAllText(flag, "");
            string output = Path.Combine(folder, "#output");
            Directory.CreateDirectory(output);
            string input = Path.Combine(folder, "efdcplus.jnp");
            bool hasInput = File.Exists(input);
            string exe = typeof(Program).Assembly.Location;

            string[] lines =
            {
                string.Format("EFDC+ stand-in  Filename: {0}, Version: {1}", exe, Version),
                "Started: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                "Model folder: " + folder,
                "Options: " + string.Join(" ", args),
                hasInput ? "Run input: " + input : "Run input not found: " + input,
                "This is a stand-in for the EFDC+ solver: no solution was computed.",
                "Ended: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            File.WriteAllLines(Path.Combine(output, "TIME.LOG"), lines);
            File.WriteAllLines(Path.Combine(output, "EFDCLOG.OUT"), lines);
            foreach (string line in lines)
                Console.WriteLine(line);
            System.Threading.Thread.Sleep(RunSeconds * 1000);
            File.Delete(flag);
            return hasInput ? 0 : 1;
        }
    }
}
