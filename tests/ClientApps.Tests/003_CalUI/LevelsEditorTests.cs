using System;
using System.IO;
using System.Linq;
using Cal.CalIO;
using CalUI;
using Xunit;

namespace ClientApps.Tests.CalUI
{
    public class LevelsEditorTests
    {
        /// <summary>
        /// A family the editor adds is kept in the loader's LEVELS file with its mask; removing
        /// it leaves the other family current and the file without it; removing the last one leaves none.
        /// </summary>
        [Fact]
        public void NewLevelFamiliesAreKeptAndRemoved()
        {
            string folder = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string loaderPath = Path.Combine(folder, "Loader.ccfx");
                File.WriteAllText(loaderPath, "<Loader><Xml Key=\"USERS\" Value=\"Users.ccfx\"/><Xml Key=\"LEVELS\" Value=\"Levels.ccfx\"/></Loader>");
                File.WriteAllText(Path.Combine(folder, "Users.ccfx"), "<Users />");
                LevelsEditorVM editor = new LevelsEditorVM(new Bootstrapper(loaderPath, null));

                editor.AddNewLevelsFamily();
                CalLevelsFamily kept = new ConfigurationManager(loaderPath).SupportedLevelOptions.Single();
                Assert.Equal("Untitled", kept.Name);
                Assert.True(kept.Edit);
                Assert.Equal(256, kept.currentLevels[0].PatternMask.Length);

                CalLevelsFamily first = editor.CurrentLevelFamily;
                editor.AddNewLevelsFamily();
                editor.RemoveCurrentLevel();
                Assert.Same(first, editor.CurrentLevelFamily);
                Assert.Single(new ConfigurationManager(loaderPath).SupportedLevelOptions);

                editor.RemoveCurrentLevel();
                Assert.Empty(new ConfigurationManager(loaderPath).SupportedLevelOptions);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
