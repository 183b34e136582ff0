/*
 * Loads function library files from disk and saves them back as JSON. Reading parses each file
 * with Newtonsoft into a FunctionLibraryInstanceEntity and turns it into a
 * FunctionLibraryInstanceDto through FunctionTemplateMapper. Saving maps the DTO back through the
 * same mapper before serializing. No state is kept between calls.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Storage.Repository.RepositoryCommon;

namespace Bridelor.Project.Storage.Repository;

public static class FunctionFileHelper
{
    public static List<FunctionLibraryInstanceDto> ReadItemsFromPath(string folderPath)
    {
        List<FunctionLibraryInstanceDto> result = new List<FunctionLibraryInstanceDto>();
        // Directory.GetFiles lists only the top level of the folder, not subfolders, and files
        // whose extension the project helper rejects are skipped.
        foreach (string file in Directory.GetFiles(folderPath).Where(file=>ProjectFileHelper.IsValidFileExtensionBridelorFunctionLibrary(file)))
        {
            string storageEntityText = System.IO.File.ReadAllText(file);
            FunctionLibraryInstanceEntity? storageEntity = JsonConvert.DeserializeObject<FunctionLibraryInstanceEntity>(storageEntityText);
            // A file whose JSON is the literal null deserializes to null and is left out of the
            // result instead of being mapped.
            if (storageEntity != null)
            {
                result.Add(FunctionTemplateMapper.Map(storageEntity));
            }
        }

        return result;
    }

    public static FunctionLibraryInstanceDto? ReadItemFromPath(string filePath)
    {
        string storageEntityText = System.IO.File.ReadAllText(filePath);
        // Unlike ReadItemsFromPath, there is no null check here, and the deserialized entity goes
        // straight to the mapper.
        return FunctionTemplateMapper.Map(JsonConvert.DeserializeObject<FunctionLibraryInstanceEntity>(storageEntityText)!);
    }

    public static void Save(FunctionLibraryInstanceDto lib, string fullFilePath)
    {
        // The DTO is mapped back to its storage form first, so the file holds the mapper's output
        // rather than the DTO itself.
        string json = JsonConvert.SerializeObject(FunctionTemplateMapper.Map(lib));
        System.IO.File.WriteAllText(fullFilePath, json, System.Text.Encoding.UTF8);
    }
}
