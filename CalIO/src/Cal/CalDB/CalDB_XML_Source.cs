using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The session database kept in one XML file, read when opened and written whole on each
    /// change.
    /// </summary>
    internal class CalDB_XML_Source : ICalDB_Source
    {
        /// <summary>
        /// Every record that GetDefaultTempCalibration creates gets this name, and
        /// TrimUnusedDefaultWorkstations removes workstations by it.
        /// </summary>
        internal const string DefaultName = "Default";

        /// <summary>
        /// One serializer for the root type, shared by every instance.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CalDB_Data));

        private readonly string filePath;
        /// <summary>
        /// Guards the record lists and the file write; Save takes it too, so a write never runs
        /// while a list is being changed here.
        /// </summary>
        private readonly object fileLock = new object();
        private readonly CalDB_Data data;

        /// <summary>
        /// A missing file starts an empty database, and nothing is written until the first change.
        /// A file that fails to parse throws out of the constructor.
        /// </summary>
        public CalDB_XML_Source(string filePath, IDB_Localizer localizer)
        {
            this.filePath = filePath;
            Localizer = localizer;
            if (File.Exists(filePath))
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    data = (CalDB_Data)Serializer.Deserialize(reader);
                }
            }
            else
            {
                data = new CalDB_Data();
            }
            // Links each loaded record to this source; Client_XML also links its sites, and they
            // link their workstations.
            data.Identities.ForEach(identity => identity.Attach(this));
            data.Calibrators.ForEach(calibrator => calibrator.Attach(this));
            data.Clients.ForEach(client => client.Attach(this));
        }

        public IDB_Localizer Localizer { get; private set; }

        /// <summary>
        /// Only a client of this database can be selected; anything else clears the selection.
        /// </summary>
        public IClient SelectedClient
        {
            get { return CalDB_Record.ItemAt(data.Clients, data.SelectedClientIndex); }
            set { data.SelectedClientIndex = data.Clients.IndexOf(value as Client_XML); }
        }

        /// <summary>
        /// The identity that new sessions take; only an identity of this database can be selected.
        /// </summary>
        private IIdentity SelectedIdentity
        {
            get { return CalDB_Record.ItemAt(data.Identities, data.SelectedIdentityIndex); }
            set { data.SelectedIdentityIndex = data.Identities.IndexOf(value as Identity_XML); }
        }

        /// <summary>
        /// The technician that new sessions take; only a technician of this database can be selected.
        /// </summary>
        private ICalibrator SelectedCalibrator
        {
            get { return CalDB_Record.ItemAt(data.Calibrators, data.SelectedCalibratorIndex); }
            set { data.SelectedCalibratorIndex = data.Calibrators.IndexOf(value as Calibrator_XML); }
        }

        /// <summary>
        /// The new identity becomes the selected one.
        /// </summary>
        public IIdentity AddIdentity(string name, string notes, string email, string url, TemporaryAddress address)
        {
            Identity_XML identity = new Identity_XML() { Name = name, Notes = notes, Email = email, URL = url };
            // Without an address the record keeps the empty one its constructor made.
            if (address != null)
            {
                identity.Address = new Address_XML(address);
            }
            identity.Attach(this);
            lock (fileLock)
            {
                data.Identities.Add(identity);
                SelectedIdentity = identity;
            }
            // Save is called after the lock is released and takes it again itself; every add
            // writes the whole file.
            Save();
            return identity;
        }

        public ICalibrator AddCalibrator(string name, string notes, string email, string phone)
        {
            Calibrator_XML calibrator = new Calibrator_XML() { Name = name, Notes = notes, Email = email, Phone = phone };
            calibrator.Attach(this);
            lock (fileLock)
            {
                data.Calibrators.Add(calibrator);
                SelectedCalibrator = calibrator;
            }
            Save();
            return calibrator;
        }

        /// <summary>
        /// Unlike identities and technicians, a new client is not selected here.
        /// </summary>
        public IClient AddClient(string name, string notes, string email, TemporaryAddress address)
        {
            Client_XML client = new Client_XML() { Name = name, Notes = notes, Email = email };
            if (address != null)
            {
                client.Address = new Address_XML(address);
            }
            client.Attach(this);
            lock (fileLock)
            {
                data.Clients.Add(client);
            }
            Save();
            return client;
        }

        /// <summary>
        /// Fills every empty selection from identity down to display with the first existing record
        /// or a new one named DefaultName, so no link of the returned session is null. The order
        /// matters: each level is read from the selection above it.
        /// </summary>
        public TemporaryCalibration GetDefaultTempCalibration()
        {
            bool created = false;
            if (SelectedIdentity == null)
            {
                // AddIdentity already selects and saves; the assignment only matters when an
                // existing identity is taken.
                SelectedIdentity = data.Identities.FirstOrDefault() ?? AddIdentity(DefaultName, null, null, null, null);
                created = true;
            }
            if (SelectedCalibrator == null)
            {
                SelectedCalibrator = data.Calibrators.FirstOrDefault() ?? AddCalibrator(DefaultName, null, null, null);
                created = true;
            }
            if (SelectedClient == null)
            {
                SelectedClient = data.Clients.FirstOrDefault() ?? AddClient(DefaultName, null, null, null);
                created = true;
            }
            IClient client = SelectedClient;
            if (client.SelectedLocation == null)
            {
                client.SelectedLocation = client.Locations.FirstOrDefault() ?? client.AddLocation(DefaultName, null, null);
                created = true;
            }
            IClientLocation location = client.SelectedLocation;
            if (location.SelectedWorkstation == null)
            {
                location.SelectedWorkstation = location.Workstations.FirstOrDefault() ?? location.AddWorkstation(DefaultName, null);
                created = true;
            }
            IWorkstation workstation = location.SelectedWorkstation;
            if (workstation.SelectedDisplay == null)
            {
                workstation.SelectedDisplay = workstation.Displays.FirstOrDefault() ?? workstation.AddDisplay(null, DefaultName, null, null, 0, 0);
                created = true;
            }
            // One save covers selections that changed without an add; each add has already saved.
            if (created)
            {
                Save();
            }
            // The name is the current local date in year-month-day form.
            return new TemporaryCalibration()
            {
                Identity = SelectedIdentity,
                Calibrator = SelectedCalibrator,
                Client = client,
                Location = location,
                Workstation = workstation,
                Display = workstation.SelectedDisplay,
                Name = DateTime.Now.ToString("yyyy-MM-dd")
            };
        }

        /// <summary>
        /// The session's identity, technician, client, site, workstation and display become the
        /// selected ones where they are records of this database.
        /// </summary>
        public bool AddCalibration(TemporaryCalibration session, string filePath)
        {
            // Stored with the current local time, independent of the session's name.
            Calibration_XML stored = new Calibration_XML(session) { FilePath = filePath, Date = DateTime.Now };
            if (data.Identities.Contains(session.Identity as Identity_XML))
            {
                SelectedIdentity = session.Identity;
            }
            if (data.Calibrators.Contains(session.Calibrator as Calibrator_XML))
            {
                SelectedCalibrator = session.Calibrator;
            }
            // A site is selected only if it belongs to the session's client, a workstation only if
            // it belongs to that site, and a display only if it belongs to that workstation. The
            // first record that does not belong stops the descent.
            if (data.Clients.Contains(session.Client as Client_XML))
            {
                SelectedClient = session.Client;
                if (session.Client.Locations.Contains(session.Location))
                {
                    session.Client.SelectedLocation = session.Location;
                    if (session.Location.Workstations.Contains(session.Workstation))
                    {
                        session.Location.SelectedWorkstation = session.Workstation;
                        if (session.Workstation.Displays.Contains(session.Display))
                        {
                            session.Workstation.SelectedDisplay = session.Display;
                        }
                    }
                }
            }
            lock (fileLock)
            {
                data.Calibrations.Add(stored);
            }
            Save();
            // Always true; a failed write throws from Save instead.
            return true;
        }

        public CalibrationSummary[] SearchCalibrations(int identityID, int calibratorID, int clientID, int locationID, int workstationID, int displayID, string text)
        {
            if (new[] { identityID, calibratorID, clientID, locationID, workstationID, displayID }.Any(id => id != -1))
            {
                return new CalibrationSummary[0];
            }
            lock (fileLock)
            {
                // Null or empty text matches every session; otherwise any searched field
                // containing the text, case-insensitively, matches.
                return data.Calibrations
                    .Where(stored => string.IsNullOrEmpty(text) || SearchedTexts(stored).Any(field => field != null && field.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                    .Select(stored => new CalibrationSummary(stored))
                    .ToArray();
            }
        }

        /// <summary>
        /// Each missing linked record gives null, and the caller skips nulls. For the display only
        /// manufacturer, model and serial are searched.
        /// </summary>
        private static string[] SearchedTexts(Calibration_XML stored)
        {
            return new[]
            {
                stored.Name, stored.Description, stored.PreNotes, stored.PostNotes,
                stored.Identity == null ? null : stored.Identity.Name,
                stored.Calibrator == null ? null : stored.Calibrator.Name,
                stored.Client == null ? null : stored.Client.Name,
                stored.ClientLocation == null ? null : stored.ClientLocation.Name,
                stored.Workstation == null ? null : stored.Workstation.Name,
                stored.Display == null ? null : stored.Display.Manufacturer,
                stored.Display == null ? null : stored.Display.Model,
                stored.Display == null ? null : stored.Display.Serial
            };
        }

        /// <summary>
        /// Whether a stored session was made at this site's workstation of this name.
        /// </summary>
        internal bool IsInSession(string locationName, string workstationName)
        {
            // Matches by site and workstation name, not by record, so a session at a same-named
            // site of another client counts too.
            lock (fileLock)
            {
                return data.Calibrations.Any(stored => stored.ClientLocation != null && stored.ClientLocation.Name == locationName
                    && stored.Workstation != null && stored.Workstation.Name == workstationName);
            }
        }

        /// <summary>
        /// Writes the whole database to its file.
        /// </summary>
        internal void Save()
        {
            lock (fileLock)
            {
                string folder = Path.GetDirectoryName(filePath);
                // A bare file name has an empty folder, and CreateDirectory would throw on an
                // empty path.
                if (!String.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // Overwrites the whole file on every call.
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    Serializer.Serialize(writer, data);
                }
            }
        }
    }
}
