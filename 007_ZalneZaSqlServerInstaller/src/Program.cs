/*
 * Launches the installer path given as the first argument from its own folder with a fixed
 * argument, discards its output, and waits until it exits.
 */
namespace ZalneZa.SqlServerInstaller
{
    using System.Diagnostics;
    using System.IO;

    class Program
    {
        static void Main(string[] args)
        {
            var installerSetupFileName = args[0];

            var process = new Process
            {
                StartInfo =
                {
                    WorkingDirectory = Path.GetDirectoryName(installerSetupFileName),
                    FileName = installerSetupFileName,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    Arguments = "bypassinstalldialog=true"
                }
            };
            process.Start();
            // Draining redirected output before waiting keeps the installer from blocking on a
            // full pipe buffer.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
        }
    }
}
