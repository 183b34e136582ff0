/*
 * Bundles the connection settings builder and the script text a run needs. Instances come only
 * from Create, and both values can be replaced later through the setters.
 */
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Script
{
    public class ScriptExecutionInfo
    {
        //connectivity
        public IConnectionSettingBuilder SettingBuilder { get; set; }

        //script
        public string ScriptContent { get; set; }

        private ScriptExecutionInfo(IConnectionSettingBuilder settingBuilder, string scriptContent)
        {
            SettingBuilder = settingBuilder;
            ScriptContent = scriptContent;
        }

        public static ScriptExecutionInfo Create(IConnectionSettingBuilder settingBuilder, string scriptContent)
        {
            return new ScriptExecutionInfo(settingBuilder, scriptContent);
        }
    }
}
