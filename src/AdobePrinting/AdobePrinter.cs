using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

namespace AdobePrinting
{
    public class AdobePrinter
    {
        private static string acrobatExe = "AcroRd32.exe";

        /// <summary>
        /// Set only by AdobeInstalled, and only to a path whose executable exists. It stays null
        /// until then.
        /// </summary>
        private static string adobeReaderInstallPath;

        #region Adobe's Helper Functions
        /// <summary>
        /// Determines if Adobe is installed on the machine or not, as well as storing the install path of Adobe
        /// </summary>
        /// <returns>true if Adobe is installed on the machine, otherwise false</returns>
        public static bool AdobeInstalled()
        {
            bool adobeInstalled = false;
            using (RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software"))
            using (RegistryKey adobeKey = softwareKey.OpenSubKey("Adobe"))
            {
                // With no Adobe key, the method reports false.
                if (adobeKey != null)
                {
                    using (RegistryKey adobeReaderKey = adobeKey.OpenSubKey("Acrobat Reader"))
                    {
                        if (adobeReaderKey != null)
                        {
                            string[] subKeyNames = adobeReaderKey.GetSubKeyNames();
                            for (int i = 0; i < subKeyNames.Length; i++)
                            {
                                string subKeyName = subKeyNames[i];
                                using (RegistryKey versionKey = adobeReaderKey.OpenSubKey(subKeyName))
                                using (RegistryKey installPathKey = versionKey.OpenSubKey("InstallPath"))
                                {
                                    if (installPathKey != null)
                                    {
                                        //Use acrobatExe to determine if the installPath exists
                                        string installPath = string.Format("{0}\\{1}", installPathKey.GetValue(""), acrobatExe);
                                        if (File.Exists(installPath))
                                        {
                                            adobeInstalled = true;
                                            adobeReaderInstallPath = installPath;
                                            // The first version subkey, in the order the registry
                                            // returns them, whose folder holds acrobatExe wins.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // A false result leaves any previously cached path unchanged.
            return adobeInstalled;
        }
        /// <summary>
        /// A method that directly prints a file with the local default printer
        /// </summary>
        /// <param name="fileName">The file to be printed</param>
        public static void PrintWithAdobe(string fileName)
        {
            // Order matters: a cached path skips the registry lookup, and otherwise AdobeInstalled
            // fills adobeReaderInstallPath before it is used below. If no reader is found, nothing
            // is printed and no error is raised.
            if (!string.IsNullOrEmpty(adobeReaderInstallPath) || AdobeInstalled())
            {
                // The file name is quoted so a path with spaces stays one argument to /p.
                Process processToPrint = new Process();

                //Print to default printer
                processToPrint.StartInfo = new ProcessStartInfo(adobeReaderInstallPath, string.Format("/p \"{0}\"", fileName));
                // Returns as soon as the reader starts and does not wait for printing to finish; the
                // handle is released at once.
                processToPrint.Start();
                processToPrint.Dispose();
            }
        }
        #endregion
    }
}
