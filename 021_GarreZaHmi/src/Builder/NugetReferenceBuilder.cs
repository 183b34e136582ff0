/*
 * Accumulates PackageReference entries for a project file, one line per added package.
 */
using GarreZa.Hmi.Model.Plugin;
using System.Text;

namespace GarreZa.Hmi.Builder
{
    internal class NugetReferenceBuilder
    {
        /// <summary>
        /// The Name "Foo" and the Version "1.2.0" give &lt;PackageReference Include="Foo"
        /// Version="1.2.0"/&gt;.
        /// </summary>
        private const string _defaultNugetText = "<PackageReference Include=\"{0}\" Version=\"{1}\"/>";
        private StringBuilder _nugetBuilder = new StringBuilder();
        internal void AddNuget(HmiPluginNuget nuget)
        {
            _nugetBuilder.AppendLine(string.Format(_defaultNugetText, nuget.Name, nuget.Version));
        }

        public string Build()
        {
            return _nugetBuilder.ToString();
        }
    }
}
