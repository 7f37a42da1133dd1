/*
 * Removes earlier installs of the product before a new one is set up.
 * DetectAndUninstallPreviousVersions walks a fixed list of older product codes. For each code,
 * RunMsiExecUninstall first asks CheckForUninstallString whether the HKLM Uninstall key for that
 * code holds an UninstallString value; on 64-bit Windows it checks the 64-bit registry view first,
 * then the 32-bit one. Only a registered code is handed to msiexec, which runs silently and is
 * waited on. An unregistered code counts as success, so the result is false only when an attempted
 * uninstall fails or throws.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using SnagitBA;

namespace ExtraSteps
{
    internal static class PreviousSnagitDetection
    {
        /// <summary>
        /// Returns true when every listed code is either not registered or uninstalled with exit
        /// code 0.
        /// </summary>
        public static bool DetectAndUninstallPreviousVersions()
        {
            var uninstalledSuccessfully = true;
            foreach (var productCode in PreviousSnagitVersions)
                uninstalledSuccessfully = RunMsiExecUninstall(productCode) && uninstalledSuccessfully;
            return uninstalledSuccessfully;
        }

        /// <summary>
        /// The msiexec process can return 1603 on some systems when uninstalling with product code.
        /// In this case, we'll want to check the other registry view, before attempting the uninstall.
        /// </summary>
        private static bool CheckForUninstallString(string productCode)
        {
            // Check the 64-bit registry first.
            if (Environment.Is64BitOperatingSystem)
                return CheckForUninstallString(productCode, RegistryView.Registry64) ||
                       CheckForUninstallString(productCode, RegistryView.Registry32);
            
            // Otherwise, we're on a 32-bit system.
            return CheckForUninstallString(productCode, RegistryView.Registry32);
        }

        /// <summary>
        /// Opens HKLM in the requested view explicitly, so the lookup reaches that view whatever
        /// the bitness of this process.
        /// </summary>
        private static bool CheckForUninstallString(string productCode, RegistryView view)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            {
                using (var productUninstallKey = baseKey.OpenSubKey(HklmUninstallRegKey + productCode))
                {
                    // A null key means the code is not registered in this view, and the method
                    // then ends at false.
                    if (productUninstallKey != null)
                        return productUninstallKey.GetValueNames().ToList().Contains("UninstallString");
                }
            }
            return false;
        }

        private static bool RunMsiExecUninstall(string productCode)
        {
            try
            {
                // When neither view has an UninstallString, nothing is run and the method falls
                // through to true.
                if (CheckForUninstallString(productCode))
                {
                    // Add this property to the uninstaller command line to tell this prior
                    // version of Snagit that it's uninstalling to install a newer version.
                    const string upgradeProperty = Constants.UPGRADINGPRODUCTCODE + "=" + Constants.ProductCode;

                    // The command line reads, for example, "/X {code} /qn
                    // UPGRADINGPRODUCTCODE={code}"; /X removes the product and /qn hides all
                    // installer UI.
                    var process = new Process
                                  {
                                      StartInfo =
                                      {
                                          FileName = @"msiexec.exe",
                                          Arguments = "/X " + productCode + " /qn " + upgradeProperty,
                                          UseShellExecute = false,
                                          Verb = "runas"
                                      }
                                  };
                    using (process)
                    {
                        process.Start();
                        process.WaitForExit();

                        // Any nonzero exit code counts as failure, not just 1603.
                        if (process.ExitCode != 0)
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                // Registry and process-start exceptions also give false, and the caller still goes
                // on to the next code.
                return false;
            }
            return true;
        }

        /// <summary>
        /// The trailing backslash lets a product code be appended directly to form the subkey path.
        /// </summary>
        private const string HklmUninstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        // ReSharper disable once StringLiteralTypo
        private static readonly string[] PreviousSnagitVersions = {
                                                                      // 19.1.0
                                                                      Constants.ProductCode19_1_0,
                                                                      // 19.0.1
                                                                      Constants.ProductCode19_0_1,
                                                                      // 19.0.0
                                                                      Constants.ProductCode19_0_0
                                                                  };
    }
}
