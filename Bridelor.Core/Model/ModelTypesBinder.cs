using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Bridelor.Core
{
    /// <summary>
    /// Binds the type names of a project (.seo) or hardware zone file to the model's own types only:
    /// a type of another assembly, or a generic one, is refused before anything of it is created.
    /// </summary>
    public class ModelTypesBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName) =>
            assemblyName == typeof(ModelTypesBinder).Assembly.GetName().Name && !typeName.Contains('[')
                ? base.BindToType(assemblyName, typeName)
                : throw new JsonSerializationException($"Unexpected type in the file: {typeName}, {assemblyName}");
    }
}
