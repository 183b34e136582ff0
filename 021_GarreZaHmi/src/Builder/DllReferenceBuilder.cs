/*
 * Accumulates project-file Reference entries, one per added DLL, each with its hint path pointing
 * into a Libs folder.
 */
using GarreZa.Hmi.Model.Plugin;
using System.Text;

namespace GarreZa.Hmi.Builder
{
    internal class DllReferenceBuilder
    {
        /// <summary>
        /// {0} appears twice, so the Name "Foo.dll" gives Include="Foo.dll" and the hint path
        /// Libs\Foo.dll.
        /// </summary>
        private const string _defaultDllText = "<Reference Include=\"{0}\">\n\t<HintPath>Libs\\{0}</HintPath>\n</Reference>\n";
        private StringBuilder _dllBuilder = new StringBuilder();
        internal void AddDll(HmiPluginDll dll)
        {
            // The template ends with "\n" and AppendLine adds another break, which leaves an empty
            // line between entries.
            _dllBuilder.AppendLine(string.Format(_defaultDllText, dll.Name));
        }

        public string Build()
        {
            return _dllBuilder.ToString();
        }
    }
}
