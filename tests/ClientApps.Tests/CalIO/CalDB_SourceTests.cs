using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cal.CalDB;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class CalDB_SourceTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder. Dispose removes it only when the store file was created.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "caldb-" + Guid.NewGuid().ToString("N"), "CalDB.xml");

        public void Dispose()
        {
            if (File.Exists(file))
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        private TemporaryCalibration ReadBack()
        {
            // A fresh source opened through the "Data Source=" form reads the file itself, not the
            // state held by the source under test.
            return CalDB_SourceFactory.GetDB_Source_FromFile("Data Source=" + file, null).GetDefaultTempCalibration();
        }

        [Fact]
        public void SessionWithItsRecordsIsReadBackFromTheFile()
        {
            // A plain path is accepted here, while ReadBack uses the connection-string form for
            // the same file.
            ICalDB_Source db = CalDB_SourceFactory.GetDB_Source_FromFile(file, null);
            IClient client = db.AddClient("Acme", null, "ops@acme.test", new TemporaryAddress() { City = "Oslo", Zip = "0150" });
            IWorkstation workstation = client.AddLocation("Studio", null, null).AddWorkstation("Bench 1", "grading");
            IDisplays display = workstation.AddDisplay("Maker", "X1", "42", null, 2, 1);
            display.AuxData.MaxY = 100;
            display.AuxData.RedTarget.x = 0.64;
            display.SaveChanges();
            // These workstation changes are not saved explicitly. Reading them back shows that
            // AddCalibration stores them.
            workstation.AuxData.Targets.Gamut.Red.x = 0.68;
            workstation.AuxData.Targets.MaxY = 120;
            TemporaryCalibration session = db.GetDefaultTempCalibration();
            // The 3 × 2 logo is stored with the session, and its width is checked after reading.
            session.Identity.Logo = new Bitmap(3, 2);
            Assert.True(db.AddCalibration(session, "First_1.cdfx"));

            TemporaryCalibration read = ReadBack();
            Assert.Equal("Acme", read.Client.Name);
            Assert.Equal("Oslo", read.Client.Address.City);
            Assert.Equal("Studio", read.Location.Name);
            Assert.Equal("grading", read.Workstation.Description);
            Assert.Equal("42", read.Display.Serial);
            Assert.Equal(100, read.Display.AuxData.MaxY);
            Assert.Equal(0.64, read.Display.AuxData.RedTarget.x);
            // Both values are compared in one assert, so a failure shows the pair.
            Assert.Equal(new[] { 0.68, 120 }, new[] { read.Workstation.AuxData.Targets.Gamut.Red.x, read.Workstation.AuxData.Targets.MaxY });
            Assert.Equal(3, read.Identity.Logo.Width);
        }

        [Fact]
        public void SecondSessionSelectsItsDisplayAndAddsNoRecords()
        {
            ICalDB_Source db = CalDB_SourceFactory.GetDB_Source_FromFile(file, null);
            TemporaryCalibration first = db.GetDefaultTempCalibration();
            db.AddCalibration(first, "a.cdfx");
            TemporaryCalibration second = db.GetDefaultTempCalibration();
            // The new display on the existing workstation is chosen for this session. The
            // read-back selection must therefore be X2.
            second.Display = second.Workstation.AddDisplay("Maker", "X2", "43", null, 1, 0);
            db.AddCalibration(second, "b.cdfx");
            // A session whose records are copies from elsewhere leaves the selection alone.
            db.AddCalibration(new TemporaryCalibration() { Client = new Client_XML(second.Client) }, "c.cdfx");

            TemporaryCalibration read = ReadBack();
            Assert.Equal("X2", read.Display.Model);
            // Two displays on one workstation and a single location: the second session reused the
            // records of the first.
            Assert.Equal(2, read.Workstation.Displays.Count);
            Assert.Single(read.Client.Locations);
            // Three calibrations are stored, so the text splits into 4 parts around the element
            // tag.
            Assert.Equal(3, File.ReadAllText(file).Split(new[] { "<Calibration_XML>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void EmptyStoreGivesDefaultRecordsOnce()
        {
            TemporaryCalibration session = CalDB_SourceFactory.GetDB_Source_FromFile(file, null).GetDefaultTempCalibration();
            // An empty store is filled with one set of records, each named "Default".
            Assert.Equal(new[] { "Default", "Default", "Default", "Default", "Default", "Default" },
                new[] { session.Identity.Name, session.Calibrator.Name, session.Client.Name, session.Location.Name, session.Workstation.Name, session.Display.Model });
            Assert.NotNull(session.Workstation.AuxData);

            TemporaryCalibration again = ReadBack();
            // Opening the store again reuses the stored defaults instead of adding a second set.
            Assert.Single(again.Client.Locations);
            Assert.Single(again.Workstation.Displays);
        }

        [Fact]
        public void SessionSearchFindsTextInRecordNamesAndTrimsUnusedDefaultWorkstations()
        {
            ICalDB_Source db = CalDB_SourceFactory.GetDB_Source_FromFile(file, null);
            TemporaryCalibration session = db.GetDefaultTempCalibration();
            // Passing display details creates the new workstation together with its first display,
            // X9.
            IWorkstation bench = session.Location.AddWorkstation("Bench 2", null, "Maker", "X9", "7", null);
            session.Workstation = bench;
            session.Display = bench.Displays[0];
            db.AddCalibration(session, Path.Combine(Path.GetDirectoryName(file), "s1.zip"));

            // Matching ignores case: "x9" finds the display model X9. The result carries only the
            // file name of the stored path.
            Assert.Equal("s1.zip", db.SearchCalibrations(-1, -1, -1, -1, -1, -1, "x9").Single().Path.Name);
            Assert.Empty(db.SearchCalibrations(-1, -1, -1, -1, -1, -1, "X10"));
            Assert.Empty(db.SearchCalibrations(1, -1, -1, -1, -1, -1, ""));

            session.Location.SelectedWorkstation = bench;
            // With Bench 2 selected, the unused default workstation is removed. The file written
            // by the trim then holds Bench 2 alone.
            Assert.True(session.Location.TrimUnusedDefaultWorkstations());
            Assert.Equal(new[] { "Bench 2" }, ReadBack().Location.Workstations.Select(workstation => workstation.Name).ToArray());
        }

        [Fact]
        public void NamingDefinitionsFileGivesAliasesAndKeepsUnknownNames()
        {
            string xml = "<DB_Definitions><Definitions><Definition Name=\"Shop\"><Column Column=\"Name\" Alias=\"Customer\" /></Definition></Definitions></DB_Definitions>";
            DB_Definition shop = ((DB_Definitions)new XmlSerializer(typeof(DB_Definitions)).Deserialize(new StringReader(xml))).Definitions[0];
            // Only Name has an alias. Notes passes through unchanged in both directions, and
            // Customer maps back to Name.
            Assert.Equal(new[] { "Customer", "Notes", "Name", "Notes" },
                new[] { shop.Localize("Name"), shop.Localize("Notes"), shop.Delocalize("Customer"), shop.Delocalize("Notes") });
        }
    }
}
