using System.Xml.Serialization;
using Newtonsoft.Json;
using Calsavex.PlcOpen.Definition;
using PlcOpenModelExtension = Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using Calsavex.Logging;
using GarreZa.Driver.DriverEditor.Model.Mapping;

namespace GarreZa.Driver.Update;

/// <summary>
/// Updating logic for functions.
/// Drivers in previous garreza contexts are converted to functions.
/// </summary>
internal static class FunctionUpdater
{
    private static readonly ILog _log = Log.Create(typeof(FunctionUpdater));
    
    /// <summary>
    /// Files in the 2.00 namespace are rewritten to the 2.01 text before reading, so one serializer
    /// type handles both.
    /// </summary>
    public const string XmlSchema200 = "http://www.plcopen.org/xml/tc6_0200";
    public const string XmlSchema201 = "http://www.plcopen.org/xml/tc6_0201";

    /// <summary>
    /// Checks driver folder for any drivers that match the PLCOpen format (*.xml).
    /// </summary>
    /// <returns>True if any drivers are available.</returns>
    public static bool HasOldLibrariesInstalled()
    {
        // A missing folder yields false, where Directory.GetFiles would throw.
        if (Directory.Exists(DriverConstants.RootPathDrivers))
        {
            var filePaths = GetPlcOpenFilePaths(DriverConstants.RootPathDrivers);

            return filePaths.Count > 0;
        }
        
        return false;
    }
    
    /// <summary>
    /// Update function libraries to be available for use
    /// in the template editor.
    /// </summary>
    // We are converting them all into one Media-Lib (with exception of some defined system libraries)
    // Since the Template Editor is driven by
    //    - a new lib file with a flexible amount of templates per file.
    // By updating the functions we do
    //    - map all the drivers to the new driver structure
    //    - create a big driver libray out of it
    public static void UpdateOldLibraries()
    {
        // Only the certified standard templates feed the system library. Only
        // the rest go into a library with a new Guid, so every run that finds such templates
        // writes another file.
        var allTemplates = LoadDriversTemplatesFromDirectory(DriverConstants.RootPathDrivers);
        var certifiedNames = GetNamesCertifiedDriversToUpper();
        
        // Keyed by a fixed id, so once its file exists later runs never rewrite it, even if the
        // templates differ.
        CreateSystemTemplatesLibIfNotExists(allTemplates.Where(t => certifiedNames.Contains(t.Name.ToUpper())).ToList());
        
        var convertibleTemplates = SortOutKnownBridelorDrivers(allTemplates);

        // No custom library file is written when every template is a standard one.
        if (convertibleTemplates.Count > 0)
        {
            FunctionLibraryDto  myLib = PackToLibrary(convertibleTemplates, "Updated Driver Library");
        
            SaveLibrary(myLib);
        }
    }

    private static void CreateSystemTemplatesLibIfNotExists(List<FunctionTemplateDto> bridelorDriverTemplates)
    {
        if (bridelorDriverTemplates.Count > 0)
        {
            FunctionLibraryDto bridelorDriverSystemLibrary = PackToLibrary(bridelorDriverTemplates, "System Driver Library", SystemLibraryId);

            var libPath = GetLibraryFilePath(bridelorDriverSystemLibrary);

            if (File.Exists(libPath))
            {
                // Nothing new did arrive, so the lib is already exported and converted into a lib file
                return;
            }
            
            SaveLibrary(bridelorDriverSystemLibrary);
        }
    }

    /// <summary>
    /// Reads all driver files into an <see cref="IEnumerable{T}"/> of DTO driver templates.
    /// </summary>
    /// <param name="driverDirectoryPath"></param>
    /// <returns></returns>
    public static List<FunctionTemplateDto> LoadDriversTemplatesFromDirectory(string driverDirectoryPath)
    {
        List<FunctionTemplateDto> allDrivers = new List<FunctionTemplateDto>();

        var filePaths = GetPlcOpenFilePaths(driverDirectoryPath);

        foreach (var path in filePaths)
        {
            // Files that fail to parse or hold no POUs are skipped after logging, so one bad file
            // does not stop the rest.
            if (TryDeserializeFromFilePath(path, out var proj) && HasPous(proj))
            {
                foreach (var pou in proj!.types.pous)
                {
                    FunctionTemplateDto functionTemplateDto = PlcOpenToBridelorDriverTemplateMapper.Map(pou);

                    allDrivers.Add(functionTemplateDto);
                }
            }
        }

        return allDrivers;
    }


    private static void SaveLibrary( FunctionLibraryDto lib)
    {
        string filePath = GetLibraryFilePath(lib);

        var content = JsonConvert.SerializeObject(lib);

        // Overwrites any existing file. The target folder must already exist.
        File.WriteAllText(filePath, content, Encoding.UTF8);
    }

    private static string GetLibraryFilePath(FunctionLibraryDto lib)
    {
        // The Guid's default text plus .seolib, so the same library id always maps to the same
        // path.
        string libFileNameWithExtension = $"{lib.Id.Guid}.seolib";
        string libraryDriverFilePath    = Path.Combine(DriverConstants.SubFolderPathLibraries, libFileNameWithExtension);
        return libraryDriverFilePath;
    }

    /// <summary>
    /// Packs all templates into a library DTO object. 
    /// </summary>
    /// <param name="allDrivers"></param>
    /// <param name="libraryName"></param>
    /// <returns></returns>
    private static FunctionLibraryDto PackToLibrary(List<FunctionTemplateDto> allDrivers, string libraryName)
    {
        // A new id on every call, so repeated packing never overwrites an earlier library.
        return PackToLibrary(allDrivers, libraryName, new FunctionLibraryId(Guid.NewGuid()));
    }
    
    /// <summary>
    /// The fixed id lets CreateSystemTemplatesLibIfNotExists find the file written by an earlier
    /// run.
    /// </summary>
    private static FunctionLibraryId SystemLibraryId { get;} = new  FunctionLibraryId(Guid.Parse("e0a4d594-1051-49a5-bd58-4ff8d11d8c94"));

    /// <summary>
    /// Packs all templates into a library DTO object. 
    /// </summary>
    /// <param name="allDrivers"></param>
    /// <param name="libraryName"></param>
    /// <param name="libId"></param>
    /// <returns></returns>
    private static FunctionLibraryDto PackToLibrary(List<FunctionTemplateDto> allDrivers, string libraryName, FunctionLibraryId libId)
    {
        FunctionLibraryDto library = new FunctionLibraryDto(libraryName)
        {
            Description = "Driver Lib auto converted by update",
            Id = libId,
            LibraryVersion = "1.0.0",
            Author = "Bridelor Studio",
            Templates = allDrivers,
        };
        return library;
    }

    /// <summary>
    /// Find BRIDELOR Studio drivers (common ones) and filter them out from the other custom drivers.
    /// </summary>
    /// <param name="allDrivers"></param>
    /// <returns></returns>
    public static List<FunctionTemplateDto> SortOutKnownBridelorDrivers(List<FunctionTemplateDto> allDrivers)
    {
        List<FunctionTemplateDto> convertibleDrivers = new List<FunctionTemplateDto>();
        
        var bridelorDrivers = GetNamesCertifiedDriversToUpper();

        foreach (var driver in allDrivers)
        {
            // Both sides are upper-cased with the current culture, so matching stays consistent
            // and ignores case. A null Name throws.
            if (!bridelorDrivers.Contains(driver.Name.ToUpper()))
            {
                convertibleDrivers.Add(driver);
            }
        }

        return convertibleDrivers;
    }

    /// <summary>
    /// Names of the certified standard drivers, in upper case.
    /// </summary>
    /// <returns></returns>
    public static HashSet<string> GetNamesCertifiedDriversToUpper()
    {
        // Templates with these names, in any letter case, are kept out of the converted library.
        var knownDrivers = new []
        {
            "FB_Debounce",
            "FB_CylBistable2LS",
            "FB_CylMonostable2LS",
            "FB_Contactor",
            "FB_PushButton",
            "FB_Click",
            "FB_SRAMP",
            "FB_Template",
            "FB_TUNE",
        };
        
        HashSet<string> names = new HashSet<string>();

        foreach (var knownDriver in knownDrivers)
        {
            names.Add(knownDriver.ToUpper());
        }

        return names;
    }

    /// <summary>
    /// Deletes plcopen file for old settup.
    /// </summary>
    public static void DeleteOldLibraries(string driverDirectoryPath)
    {
        // Deletes every file the filter matches, including ones that never parsed.
        var filePaths = GetPlcOpenFilePaths(driverDirectoryPath);

        foreach (var path in filePaths)
        {
            File.Delete(path);
        }
    }
    
    public static readonly Encoding PlcopenStandardEncoding = Encoding.UTF8;

    public static void SerializeToPlcOpenXmlFile(string destinationFile, List<FunctionTemplateDto> templates, Version studioVersion)
    {
        List<projectTypesPou> pouList = new List<projectTypesPou>();

        foreach (FunctionTemplateDto functionTemplateDto in templates)
        {
            projectTypesPou pou = BridelorDriverTemplateToPlcOpenMapper.Map( functionTemplateDto, studioVersion);
            
            pouList.Add(pou);
        }

        ProjectBuilder builder = ProjectBuilder.New(new Version(1, 0, 0));

        builder.AddProjectPous(pouList);

        PlcOpenModelExtension.Folder[] folders = new PlcOpenModelExtension.Folder[] { };
        builder.SetProjectFolderStructure(folders);

        var result = builder.Build();

        WriteToXmlFile(destinationFile, result);
    }

    private static void WriteToXmlFile(string destinationFile, project result)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(project));
        // FileMode.Create truncates an existing file. Closing the writer also closes this stream.
        Stream fileStream = new FileStream(destinationFile, FileMode.Create);

        XmlTextWriter xmlTextWriter = new XmlTextWriter(fileStream, PlcopenStandardEncoding);

        xmlTextWriter.Formatting = System.Xml.Formatting.Indented;

        xmlSerializer.Serialize(xmlTextWriter, result);

        xmlTextWriter.Close();
    }


    public static bool TryDeserialize(string fileContent, out project proj)
    {
        // On any failure proj stays null, so callers must check the return value.
        proj = null!;

        try
        {
            // Read from the declaration before the text is rewritten. A file without an encoding
            // attribute is read as UTF-8.
            var encoding      = GetXmlEncoding(fileContent);
            var newerContent = UpdateXmlSchemaToNewestVersion(fileContent);

            using (Stream stream = CreateWriteableStream(newerContent, encoding)) // (need encoding, since the schema could have been upgraded)
            {
                using (XmlTextReader xmlTextReader = new XmlTextReader(stream))
                {
                    // No external DTDs or entities are fetched while reading.
                    xmlTextReader.XmlResolver = null;

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(project));

                    proj = (project)xmlSerializer.Deserialize(xmlTextReader)!;

                    return true;
                }
            }
        }
        catch (Exception e)
        {
            _log.Error($"Error in TryDeserialize", e);
            return false;
        }
    }

    private static Encoding GetXmlEncoding(string xmlString)
    {
        using (var stringReader = new StringReader(xmlString))
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment
            };

            XmlReader xmlReader = XmlReader.Create(stringReader, xmlReaderSettings);

            // With Fragment conformance the first Read lands on the XML declaration, if there is
            // one. Without it the attribute is null.
            xmlReader.Read();
            var xmlEncoding = xmlReader.GetAttribute("encoding");

            return xmlEncoding is null ? PlcopenStandardEncoding : Encoding.GetEncoding(xmlEncoding);
        }
    }

    public static string UpdateXmlSchemaToNewestVersion(string fileContent)
    {
        // Plain text replacement: every occurrence is changed, not only the namespace attribute.
        fileContent = fileContent.Replace(XmlSchema200, XmlSchema201);
        return fileContent;
    }


    public static bool TryDeserializeFromFilePath(string filePath, out project proj)
    {
        proj = null!;

        try
        {
            // A missing file throws and is logged as false. StreamReader uses a BOM if present,
            // otherwise the encoding declared in the file.
            var declaredEncoding = GetXmlEncoding(File.ReadAllText(filePath));
            using (Stream stream = new FileStream(filePath, FileMode.Open))
            {
                using (StreamReader streamReader = new StreamReader(stream, declaredEncoding))
                {
                    var fileContent = streamReader.ReadToEnd();

                    return TryDeserialize(fileContent, out proj);
                }
            }
        }
        catch (Exception e)
        {
            _log.Error($"Error in TryDeserializeFromFilePath", e);
            return false;
        }
    }

    /// <summary>
    /// Creates an equivalent memory stream of the provided data.
    /// The name suggests that the new memory stream has the same properties as the file data.
    /// Check <see cref="System.IO.File.Create(String)"/> for reference.
    /// 
    /// But the stream, which holds the xml-data is created in coherence to the files from TryDeserializeFromFilePath.
    /// One stream is needed with writable memory stream.
    /// </summary>
    public static Stream CreateWriteableStream(string s, Encoding encoding)
    {
        // The caller owns and disposes the stream. The writer is not disposed, because that would
        // close it.
        var stream = new MemoryStream();

        var writer = new StreamWriter(stream, encoding); // with encoding from the xml meta data
        writer.Write(s);
        writer.Flush();
        // Rewound so the reader starts at the first byte.
        stream.Position = 0;

        return stream;
    }

    public static bool HasPous(project plcOpenProject)
    {
        // Each level is checked for null. An empty POU array also counts as none.
        return
            plcOpenProject is not null        &&
            plcOpenProject.types is not null  &&
            plcOpenProject.types.pous is not null &&
            plcOpenProject.types.pous.Length > 0;
    }

    public static bool IsPlcOpenFormat(string filepath)
    {
        // Case-sensitive suffix test without a dot: "a.XML" is excluded, "notes_xml" is included.
        return !string.IsNullOrEmpty(filepath) && filepath.EndsWith("xml");
    }

    public static List<string> GetPlcOpenFilePaths(string directory)
    {
        // Only the top folder is searched, not subfolders.
        string[] files = Directory.GetFiles(directory);

        var filteredFilePaths = new List<string>();
        foreach (var file in files)
        {
            if (IsPlcOpenFormat(file))
            {
                filteredFilePaths.Add(file);
            }
        }

        return filteredFilePaths;
    }
}
