/*
 * Supplies fixed settings as static string properties whose getters each return a constant
 * literal, so every read yields the same value and nothing can change them at run time.
 */
using System;

namespace Util_UploadEndpoint
{
    /// <summary>
    /// With no access modifier the class is internal to its assembly, and it holds no instance
    /// state, so callers read the static properties directly.
    /// </summary>
    class Config
    {
        public static String Uri
        {
            get
            {
                return "https://rep2.vendor.example/ds.php";
            }
        }

        public static String ShortLinkRequestsUri
        {
            get
            {
                return "https://rep3.vendor.example/urls.php";
            }
        }

        public static String ShortLinksBaseUri
        {
            get
            {
                return "https://shortlinks.example";
            }
        }

        public static String BuildCode
        {
            get
            {
                return "calman-CAL-R2026-11-23-0844-08";
            }
        }

        public static String Password
        {
            get
            {
                return "<PASSWORD>";
            }
        }

        public static String CertFile
        {
            get
            {
                return "client_app.pfx";
            }
        }

        public static String TTL
        {
            get
            {
                // The value is a string of digits, so any caller needing a number must parse it.
                return "31536000";
            }
        }

        public static String ServerType
        {
            get
            {
                return "PRODUCTION";
            }
        }

        public static String RegistryKey
        {
            get
            {
                // The doubled backslashes are C# escapes, so the returned path holds single
                // backslashes.
                return "HKEY_CURRENT_USER\\SOFTWARE\\Example Vendor, Inc\\Calman";
            }
        }

        public static String CacheFolder
        {
            get
            {
                // The path has no drive or leading separator, so it must be joined to a base
                // folder.
                return "Example Vendor\\Calman\\cache";
            }
        }
    }
}
