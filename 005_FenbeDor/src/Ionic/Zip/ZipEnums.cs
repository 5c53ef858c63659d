namespace Ionic.Zip
{
    /// <summary>
    /// Specifies what to do when extraction would overwrite an existing file.
    /// </summary>
    internal enum ExtractExistingFileAction
    {
        /// <summary>
        /// Throw an exception when extraction would overwrite an existing file.
        /// </summary>
        Throw = 0,

        /// <summary>
        /// When extraction would overwrite an existing file, overwrite the file silently.
        /// </summary>
        OverwriteSilently = 1,

        /// <summary>
        /// When extraction would overwrite an existing file, leave the existing file in place.
        /// </summary>
        DoNotOverwrite = 2,

        /// <summary>
        /// When extraction would overwrite an existing file, invoke the extract progress
        /// event so that the application can decide.
        /// </summary>
        InvokeExtractProgressEvent = 3,
    }




    /// <summary>
    /// Options for using ZIP64 extensions when saving zip archives.
    /// </summary>
    internal enum Zip64Option
    {
        /// <summary>
        /// Default means Never, and never use ZIP64 extensions when writing zip archives.
        /// </summary>
        Default = 0, Never = 0,

        /// <summary>
        /// Use ZIP64 extensions when writing zip archives, as necessary.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// Always use ZIP64 extensions when writing zip archives, even when not
        /// required.
        /// </summary>
        Always = 2
    }





    /// <summary>
    /// An enum indicating the compression method to be used for entries added to
    /// the zip archive.
    /// </summary>
    internal enum CompressionMethod
    {
        /// <summary>
        /// A constant for the "deflate" compression method.
        /// </summary>
        Deflate = 0x08,

        /// <summary>
        /// A constant indicating no compression (store only).
        /// </summary>
        None = 0
    }





    /// <summary>
    /// An enum that indicates the encryption algorithm to use for entries 
    /// added to the zip archive.
    /// </summary>
    internal enum EncryptionAlgorithm
    {
        /// <summary>
        /// No encryption at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Traditional or Classic pkzip encryption.
        /// </summary>
        PkzipWeak,

        /// <summary>
        /// An encryption algorithm that is not supported.
        /// </summary>
        Unsupported = 4
    }




    /// <summary>
    /// The numeric values are fixed, so keep them stable if they are stored or compared as
    /// integers.
    /// </summary>
    internal enum SelfExtractorFlavor
    {
        /// <summary>
        /// Zero is the default value of this enum.
        /// </summary>
        ConsoleApplication = 0,
        /// <summary>
        /// Explicit value, so reordering the members does not change it.
        /// </summary>
        WinFormsApplication = 1
    }

    /// <summary>
    /// An enum to specify the direction of transcoding - whether to
    /// encode or decode.
    /// </summary>
    internal enum CryptoMode
    {
        /// <summary>
        /// Specifies that encryption shall be applied when Transcoding the stream.
        /// </summary>
        Encrypt,

        /// <summary>
        /// Specifies that decryption shall be applied when Transcoding the stream.
        /// </summary>
        Decrypt
    }


    /// <summary>
    /// indicates whether an add action should overwrite existing entries
    /// in the Zipfile.
    /// </summary>
    internal enum AddOrUpdateAction
    {
        /// <summary>Add file only if it does not already exist in archive.</summary>
        AddOnly = 0,

        /// <summary>Always Add file.  If a file already exists within the archive, that entry is
        /// updated and replaced with the new version of the file from the file system.  
        /// </summary>
        AddOrUpdate = 1,
    }
}
