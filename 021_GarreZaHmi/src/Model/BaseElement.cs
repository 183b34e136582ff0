/*
 * Base for HMI elements that render to XAML or HTML, whose default renderers only return a
 * placeholder text, plus a plain holder for a command, its arguments, path, wait flag and known
 * exit codes.
 */
using System.Text;

namespace GarreZa.Hmi.Model
{
    public class BaseElement
    {       
        public IList<string> ExtraOptions { get; set; } = new List<string>();

        /// <summary>
        /// Each option gets a trailing space and a line break, so ["a","b"] yields the lines "a "
        /// and "b "; a null list yields an empty string.
        /// </summary>
        public string GetExtraOptions()
        {
            if (ExtraOptions == null)
                return "";

            var builder = new StringBuilder();
            foreach (var option in ExtraOptions)
            {
                builder.AppendLine(option + " ");
            }
            return builder.ToString();
        }

        public virtual string ToXaml()
        {
            return "not specific enough";
        }

        public virtual string ToHtml()
        {
            return "not specific enough";
        }        
    }
    public class Commando
    {
        public string Command { get; set; }
        public List<string> Arguments { get; set; }
        public bool WaitForExit { get; set; }
        public string Path { get; set; }
        public List<int> KnownExitCodes { get; set; }

        public Commando() { }
    }
}
