using System;
using System.IO;
using Cal.CalDB;
using CalUI;
using Xunit;

namespace ClientApps.Tests.CalUI
{
    public class SessionDatabaseEditTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "caldb-" + Guid.NewGuid().ToString("N"), "CalDB.xml");

        public void Dispose()
        {
            if (File.Exists(file))
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        /// <summary>
        /// A new identity (as the identity editor's Create makes it) is the one the next session
        /// takes; edits made through EditableIdentity are in the file when it is opened again, and
        /// its address fields read by their report field names.
        /// </summary>
        [Fact]
        public void IdentityEditedThroughEditableIdentityIsSavedAndReadBack()
        {
            ICalDB_Source db = CalDB_SourceFactory.GetDB_Source_FromFile(file, null);
            Assert.Equal("Default", db.GetDefaultTempCalibration().Identity.Name);
            IIdentity created = db.AddIdentity("Studio Cal", null, "desk@studio.test", "studio.test", new TemporaryAddress() { City = "Oslo" });
            Assert.Same(created, db.GetDefaultTempCalibration().Identity);

            EditableIdentity edit = new EditableIdentity(created);
            edit.Name = "Studio Calibration";
            edit.URL = "www.studio.test";
            edit.Address.City = "Bergen";
            edit.Address.Zip = "5003";
            edit.Save();

            IIdentity read = CalDB_SourceFactory.GetDB_Source_FromFile(file, null).GetDefaultTempCalibration().Identity;
            Assert.Equal(new[] { "Studio Calibration", "www.studio.test", "desk@studio.test", "Bergen", "5003" },
                new[] { read.Name, read.URL, read.Email, read.Address.City, read.Address.Zip });
            Assert.Equal("Bergen, 5003", ((Cal.CalIO.ICalDataSourceProvider)read).GetPropertyValue("Address.CityStateZip").ValueAsString);
        }

        /// <summary>
        /// A technician added and edited through EditableCalibrator is the next session's.
        /// </summary>
        [Fact]
        public void CalibratorEditedThroughEditableCalibratorIsSavedAndReadBack()
        {
            ICalDB_Source db = CalDB_SourceFactory.GetDB_Source_FromFile(file, null);
            EditableCalibrator edit = new EditableCalibrator(db.AddCalibrator("Kari", null, null, "555 0100"));
            edit.Email = "kari@studio.test";
            edit.Save();

            ICalibrator read = CalDB_SourceFactory.GetDB_Source_FromFile(file, null).GetDefaultTempCalibration().Calibrator;
            Assert.Equal(new[] { "Kari", "kari@studio.test", "555 0100" }, new[] { read.Name, read.Email, read.Phone });
        }
    }
}
