using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace ClientApps.Tests.ZalneZaSqlServerInstaller
{
    public class InstallerLauncherTests
    {
        [Fact]
        public void StartsTheSetupOnceInItsOwnFolderWithTheBypassArgument()
        {
            var folder = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var setup = Path.Combine(folder, "setup.sh");
            var record = Path.Combine(folder, "record.txt");
            // The script appends its working directory, argument count and arguments to a relative
            // record.txt. The file therefore only appears in the folder if the setup was started
            // there.
            File.WriteAllText(setup, "#!/bin/sh\necho \"$PWD|$#|$*\" >> record.txt\n");
            Process.Start("chmod", "+x \"" + setup + "\"").WaitForExit();

            var program = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalneZa.SqlServerInstaller.exe"));
            // Calls the launcher's entry point with the setup path as its only argument.
            program.EntryPoint.Invoke(null, new object[] { new[] { setup } });

            // The setup runs as a separate process, so the test waits up to 100 × 50 ms = 5 s for
            // its first line.
            for (int i = 0; i < 100 && !File.Exists(record); i++)
            {
                Thread.Sleep(50);
            }
            // The extra wait gives a second launch time to append a line, which would make the
            // single-line assert fail.
            Thread.Sleep(200);
            Assert.Equal(new[] { folder + "|1|bypassinstalldialog=true" }, File.ReadAllLines(record));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LetsTheSetupFinishWhileItWritesProgressToItsOutput()
        {
            var folder = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var setup = Path.Combine(folder, "setup.sh");
            var record = Path.Combine(folder, "record.txt");
            // seq writes 1 to 1000000 on separate lines, about 6.9 MB. record.txt only appears if
            // the script is not blocked on that output.
            File.WriteAllText(setup, "#!/bin/sh\nseq 1 1000000\necho finished > record.txt\n");
            Process.Start("chmod", "+x \"" + setup + "\"").WaitForExit();

            var program = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalneZa.SqlServerInstaller.exe"));
            program.EntryPoint.Invoke(null, new object[] { new[] { setup } });

            for (int i = 0; i < 100 && !File.Exists(record); i++)
            {
                Thread.Sleep(50);
            }
            // Fails if the script has not finished within the 5 s wait.
            Assert.True(File.Exists(record));
            Directory.Delete(folder, true);
        }
    }
}
