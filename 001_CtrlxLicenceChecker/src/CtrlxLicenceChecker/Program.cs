/*
 * Looks for an installed licence at one of three levels through LicenseCheck. If one is found, it
 * writes a summary of it as Base64-encoded JSON under the user's roaming application-data folder,
 * and Main returns 200 as the exit code; it returns -100 when nothing is found or anything throws.
 * Main first hooks AssemblyResolve so the licensing assemblies, when default probing fails, are
 * loaded from fixed install directories. GetInstalledCtrlxLicenseInformation tries the levels from
 * highest to lowest. ActivateLicenceData acquires the licence and hands it straight back, so a
 * record is only built when acquisition succeeds.
 */
using Bridelor.Core;
using Newtonsoft.Json;
using Rexroth.ctrlxworks.Licensing;
using GarreZa.Licensing.Activators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace CtrlxLicenceChecker
{
    class Program
    {
        /// <summary>
        /// Maps each level to the licence name given to LicenseCheck, which is also embedded in
        /// ProductLevel; NoLicense has no entry, so indexing with it throws KeyNotFoundException.
        /// Using the consts before their declaration is fine because they are compile-time values.
        /// </summary>
        private static readonly Dictionary<BridelorCreatorProductKeyLevel, string> LicenseNamesPerLevel = new Dictionary<BridelorCreatorProductKeyLevel, string>
        {
            {BridelorCreatorProductKeyLevel.Professional, Program.licenseNameStudioProfessional},
            {BridelorCreatorProductKeyLevel.Standard, licenseNameStudioStandard},
            {BridelorCreatorProductKeyLevel.Express, licenseNameStudioExpress},
        };

        /// <summary>
        /// Resolved per user, so the licence file ends up at
        /// &lt;AppData&gt;\GarreZa\ThirdPartyLicense\CtrlxLicenseInfo.
        /// </summary>
        public static string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        public static string GarreZaAppDataPath = Path.Combine(AppDataPath, "GarreZa");
        public static string GarreZaLicensePath = Path.Combine(GarreZaAppDataPath, "ThirdPartyLicense");

        private const string licenseNameStudioExpress = "SWL-W-PCx-SEOxxSTDxEXPxxx-NNNN";

        private const string licenseNameStudioStandard = "SWL-W-PCx-SEOxxSTDxSTDxxx-NNNN";

        private const string licenseNameStudioProfessional = "SWL-W-PCx-SEOxxSTDxPROxxx-NNNN";

        private const string LicenceFileName = "CtrlxLicenseInfo";

        /// <summary>
        /// Simple names the resolver handles; matching appends ", Version=", so
        /// "ctrlxworks.licensing" does not match a request for "ctrlxworks.licensing.api" and list
        /// order does not matter.
        /// </summary>
        private static readonly List<string> ExpectedLibraries = new List<string>
        {
            "ctrlxworks.licensing.api",
            "ctrlxworks.licensing",
            "FlxClientCommon",
            "FlxCore64",
            "FlxLicensingClient",
        };

        static int Main(string[] args)
        {
            // Must be attached before any method that uses LicenseCheck runs, since the handler
            // only helps loads requested after it is registered.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            try
            {
                Log("search for Ctrlx License on System");
                var licenseInformation = GetInstalledCtrlxLicenseInformation();

                if (licenseInformation == null)
                {
                    Log("no License found");
                    // The same code is used for "no licence" and for failures inside the search,
                    // so the exit code alone cannot separate them.
                    return ExitApp(-100);
                }

                Log("Ctrlx License Found (" + FormatLicenseInformation(licenseInformation) + ")");

                var licFileName = Path.Combine(GarreZaLicensePath, LicenceFileName);
                // Creates the target directory if needed and overwrites any earlier file.
                SaveLicenseInformation(licenseInformation, licFileName);

                return ExitApp(200);

            }
            catch (Exception)
            {
                // Lists what did load, which shows whether the licensing assemblies were found by
                // the resolver.
                LogAllAssembliesFromCache();
                return ExitApp(-100);
            }
        }

        /// <summary>
        /// Serialises the record to JSON, UTF-8 encodes it and stores the Base64 text;
        /// CreateDirectory also builds any missing parent folders.
        /// </summary>
        private static void SaveLicenseInformation(CtrlxLicenseData licenseInformation, string filename)
        {
            var path = Path.GetDirectoryName(filename);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var asJson = JsonConvert.SerializeObject(licenseInformation);
            // For example, the JSON "{}" becomes the bytes 0x7B 0x7D and is written as "e30=".
            var asBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(asJson.ToCharArray()));
            File.WriteAllText(filename, asBase64);
        }

        private static void LogAllAssembliesFromCache()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Log("********************* Assemblies in Cache ***************************");
            foreach (var assembly in assemblies)
            {
                Log(assembly.FullName);
            }
        }

        /// <summary>
        /// Builds one line per field, each ending in a newline, for the "found" log message.
        /// </summary>
        private static string FormatLicenseInformation(CtrlxLicenseData licenseInformation)
        {
            var sb = new StringBuilder();
            sb.AppendLine("User Id = " + licenseInformation.UserId);
            sb.AppendLine($"Is permanent = {licenseInformation.Permanent}");
            sb.AppendLine("Product Level = " + licenseInformation.ProductLevel);
            sb.AppendLine($"Start Date = {licenseInformation.StartDate}");
            sb.AppendLine($"Expiration Date = {licenseInformation.ExpirationDate}");
            return sb.ToString();
        }

        /// <summary>
        /// Checks Professional, then Standard, then Express, all with version "1.0", and stops at
        /// the first name that exists, so a machine holding several levels reports the highest.
        /// Returns null when no name exists, when acquiring the found level fails (lower levels are
        /// then not tried), or when any call throws, which is logged here instead of reaching Main.
        /// </summary>
        public static CtrlxLicenseData GetInstalledCtrlxLicenseInformation()
        {
            var ctrlxVersion = "1.0";

            CtrlxLicenseData result = null;
            try
            {
                // Read once before the checks and stored as UserId in the record.
                var uuid = LicenseCheck.GetComputerSystemProductUuid();
                Log("uuid " + uuid);
                if (LicenseCheck.LicenseExists(licenseNameStudioProfessional, ctrlxVersion))
                {
                    result = ActivateLicenceData(BridelorCreatorProductKeyLevel.Professional, ctrlxVersion, uuid);
                }
                else if (LicenseCheck.LicenseExists(LicenseNamesPerLevel[BridelorCreatorProductKeyLevel.Standard], ctrlxVersion))
                {
                    result = ActivateLicenceData(BridelorCreatorProductKeyLevel.Standard, ctrlxVersion, uuid);
                }
                else if (LicenseCheck.LicenseExists(LicenseNamesPerLevel[BridelorCreatorProductKeyLevel.Express], ctrlxVersion))
                {
                    result = ActivateLicenceData(BridelorCreatorProductKeyLevel.Express, ctrlxVersion, uuid);
                }
            }
            catch (Exception ex)
            {
                LogAllAssembliesFromCache();
                Log("exception = "+ex.Message+" / "+ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Permanence and final expiration are read before acquiring; an exception from those two
        /// calls propagates to the caller's catch, while one from acquiring or returning yields
        /// null. The licence is released under the name AcquireLicense returned.
        /// </summary>
        private static CtrlxLicenseData ActivateLicenceData(BridelorCreatorProductKeyLevel keyLevel, string version, string uuid)
        {
            var licenseNameFromMessage = LicenseNamesPerLevel[keyLevel];
            var permanent = LicenseCheck.IsLicensePermanent(licenseNameFromMessage, version);
            var exipration = LicenseCheck.GetFinalExpirationDate(licenseNameFromMessage, version);


            try
            {
                var takenLicenseName = LicenseCheck.AcquireLicense(licenseNameFromMessage, version);

                var licData= CreateCtrlxLicenseData(permanent, exipration, keyLevel, uuid);
                LicenseCheck.ReturnLicense(takenLicenseName);
                return licData;
            }
            catch (Exception ex)
            {
                Log("error activate license :: ex =  " + ex.Message + " / " + ex.StackTrace);
                return null;
            }
        }

        private static CtrlxLicenseData CreateCtrlxLicenseData(bool permanent, string expiration, BridelorCreatorProductKeyLevel level, string uuid)
        {
            var result = new CtrlxLicenseData();
            result.UserId = uuid;
            result.BridelorProductLevel = level;
            result.Permanent = permanent;
            result.ProductLevel = "ctrlX WORKS (" + LicenseNamesPerLevel[level] + ")";
            result.VersionValidTo = "9.9.9.9";
            result.StartDate = DateTime.Now;
            result.AdditionalInformation = new Dictionary<string, string>();
            // An empty or null expiration is taken as unlimited and becomes DateTime.MaxValue; a
            // non-empty string that does not parse leaves ExpirationDate at its default value.
            if (!string.IsNullOrEmpty(expiration)) {
                // Parsing uses the current culture, so "31/12/2030" parses under a day-first
                // culture but not under en-US.
                if (DateTime.TryParse(expiration, out var dataTime))
                {
                    result.ExpirationDate = dataTime;
                }
            }
            else
            {
                result.ExpirationDate = DateTime.MaxValue;
            }

            return result;
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var path = string.Empty;
            Log("search for "+args.Name);

            foreach (var expectedLibrary in ExpectedLibraries)
            {
                if (Program.IsExpectedDllInName(args, $"{expectedLibrary}, Version="))
                {
                    Log("found LIBRARY "+ expectedLibrary);
                    path = Program.FindExpectedLicenseDllPath(expectedLibrary);

                    Log("path for LIBRARY = " + path);
                    break;
                }
            }

            return LoadAssemblyFromFilePath(path);
        }

        /// <summary>
        /// LoadFile loads from the exact path; a load error is logged and turned into null, which
        /// the runtime treats as unresolved.
        /// </summary>
        private static Assembly LoadAssemblyFromFilePath(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    Log("no library found");
                    return null;
                }

                Log("try load assembly " + path);
                Assembly assembly = Assembly.LoadFile(path);
                Log("loaded assembly " + assembly.FullName);
                return assembly;
            }
            catch (Exception ex)
            {
                Log("exception loading assembly "+ path + " ex=" + ex.Message + " / " + ex.StackTrace);
                return null;
            }
        }

        private static bool IsExpectedDllInName(ResolveEventArgs args, string expectedName)
        {
            // Case-insensitive substring test, false when args is null.
            if (null != args && args.Name.ToUpper().Contains(expectedName.ToUpper()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Probes four fixed install directories in order and searches only the first that exists.
        /// If that one lacks the DLL, the others are not tried and an empty string comes back.
        /// </summary>
        private static string FindExpectedLicenseDllPath(string dllName)
        {
            var result = string.Empty;

            var expected64bitDirectory = @"C:\Program Files (x86)\Rexroth\ctrlX WORKS\Licensing";
            var expected32bitDirectory = @"C:\Program Files\Rexroth\ctrlX WORKS\Licensing";

            var expectedWorksDirectory64bit = @"C:\Program Files (x86)\Rexroth\ctrlX WORKS";
            var expectedWorksDirectory32bit = @"C:\Program Files\Rexroth\ctrlX WORKS";

            if (Directory.Exists(expected32bitDirectory))
            {
                result = SearchInDirectoryForMatchingDll(expected32bitDirectory, dllName);
            }
            else if (Directory.Exists(expected64bitDirectory))
            {
                result = SearchInDirectoryForMatchingDll(expected64bitDirectory, dllName);
            }
            else if (Directory.Exists(expectedWorksDirectory64bit))
            {
                result = SearchInDirectoryForMatchingDll(expectedWorksDirectory64bit, dllName);
            }
            else if (Directory.Exists(expectedWorksDirectory32bit))
            {
                result = SearchInDirectoryForMatchingDll(expectedWorksDirectory32bit, dllName);
            }
            return result;
        }

        private static string SearchInDirectoryForMatchingDll(string dirName, string dllName)
        {
            // Only top-level files are listed, in no guaranteed order; subfolders are not
            // searched.
            var files = Directory.GetFiles(dirName);
            var targetFilename = dllName + ".dll";

            foreach (var file in files)
            {
                Log("Compare file "+ file);
                // Substring match, so "FlxCore64.dll" would also match a file named
                // "FlxCore64.dll.config" if it comes first.
                if (file.ToUpper().Contains(targetFilename.ToUpper()))
                {
                    Log("found dll file " + file);
                    return file;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Prints each step of the search to the console.
        /// </summary>
        private static void Log(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Passes the code through unchanged; Main returns it as the process exit code.
        /// </summary>
        private static int ExitApp(int exitNumber)
        {
            return exitNumber;
        }
    }
}
