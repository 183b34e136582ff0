using System.Text;

namespace Bridelor.Core
{
    public static class StringExtensions
    {
        /// <summary>
        /// Makes a PLC identifier of a text: characters other than letters, digits, '_' and '.' become '_',
        /// double underscores are merged and a leading digit gets a '_' in front.
        /// </summary>
        public static string ToPlcOpenCompliantString(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                var valid = c is >= 'a' and <= 'z' or >= 'A' and <= 'Z' or >= '0' and <= '9' or '_' or '.';
                var next = valid ? c : '_';
                if (next == '_' && builder.Length > 0 && builder[^1] == '_')
                {
                    continue;
                }

                builder.Append(next);
            }

            if (char.IsDigit(builder[0]))
            {
                builder.Insert(0, '_');
            }

            return builder.ToString();
        }

        /// <summary>Appends random upper-case letters and digits, e.g. "CS_" becomes "CS_7QK2ZD".</summary>
        public static string AddRandomString(this string text, int length = 6)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var builder = new StringBuilder(text);
            for (int i = 0; i < length; i++)
            {
                builder.Append(chars[Random.Shared.Next(chars.Length)]);
            }

            return builder.ToString();
        }
    }
}
