/*
 * Factory methods that build progress event arguments for reading and for adding zip entries. Each
 * one passes the event kind to a private constructor. It then fills only the fields that kind
 * uses, through an object initializer. Reading covers start, before and after each entry, byte
 * progress and completion. Adding covers start, after each entry and completion.
 */
using System;

namespace Ionic.Zip
{
    /// <summary>
    /// Provides information for the ReadProgress event. 
    /// </summary>
    internal class ReadProgressEventArgs : ZipProgressEventArgs
    {
        /// <summary>
        /// Leaves the archive name and event kind unset; the factories below use the private
        /// constructor so both are always set.
        /// </summary>
        internal ReadProgressEventArgs()  { }

        private ReadProgressEventArgs(String archiveName, ZipProgressEventType flavor)
            : base(archiveName, flavor)
        { }

        /// <summary>
        /// Sets only the total, since no entry has been read yet at this point.
        /// </summary>
        internal static ReadProgressEventArgs Before(string archiveName, int entriesTotal)
        {
            return new ReadProgressEventArgs(archiveName, ZipProgressEventType.Reading_BeforeReadEntry)
            { EntriesTotal = entriesTotal };
        }

        /// <summary>
        /// Carries the entry just read along with the total entry count.
        /// </summary>
        internal static ReadProgressEventArgs After(string archiveName, ZipEntry entry, int entriesTotal)
        {
            return new ReadProgressEventArgs(archiveName, ZipProgressEventType.Reading_AfterReadEntry)
            {
                EntriesTotal = entriesTotal,
                CurrentEntry = entry
            };
        }

        internal static ReadProgressEventArgs Started(string archiveName)
        {
            var x = new ReadProgressEventArgs(archiveName, ZipProgressEventType.Reading_Started);
            return x;
        }

        /// <summary>
        /// Reports bytesXferred out of totalBytes for the given entry. The two values are stored as
        /// given, without checks.
        /// </summary>
        internal static ReadProgressEventArgs ByteUpdate(string archiveName, ZipEntry entry, long bytesXferred, long totalBytes)
        {
            return new ReadProgressEventArgs(archiveName, ZipProgressEventType.Reading_ArchiveBytesRead)
            {
                CurrentEntry = entry,
                BytesTransferred = bytesXferred,
                TotalBytesToTransfer = totalBytes
            };
        }

        /// <summary>
        /// Carries only the archive name and event kind, like Started.
        /// </summary>
        internal static ReadProgressEventArgs Completed(string archiveName)
        {
            var x = new ReadProgressEventArgs(archiveName, ZipProgressEventType.Reading_Completed);
            return x;
        }
    }


    /// <summary> 
    /// Provides information for the AddProgress event. 
    /// </summary>
    internal class AddProgressEventArgs : ZipProgressEventArgs
    {
        /// <summary>
        /// Same as the reading class: this constructor leaves the name and kind unset, unlike the
        /// factories.
        /// </summary>
        internal AddProgressEventArgs() { }

        private AddProgressEventArgs(String archiveName, ZipProgressEventType flavor)
            : base(archiveName, flavor) { }

        /// <summary>
        /// Carries the entry just added and the running total.
        /// </summary>
        internal static AddProgressEventArgs AfterEntry(string archiveName, ZipEntry entry, int entriesTotal)
        {
            return new AddProgressEventArgs(archiveName, ZipProgressEventType.Adding_AfterAddEntry)
            {
                EntriesTotal = entriesTotal,
                CurrentEntry = entry
            };
        }

        internal static AddProgressEventArgs Started(string archiveName)
        {
            var x = new AddProgressEventArgs(archiveName, ZipProgressEventType.Adding_Started);
            return x;
        }

        internal static AddProgressEventArgs Completed(string archiveName)
        {
            var x = new AddProgressEventArgs(archiveName, ZipProgressEventType.Adding_Completed);
            return x;
        }

    }

}
