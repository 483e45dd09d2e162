using System.IO;

namespace TalbeLio.Utility.File
{
    /// <summary>
    /// Shortens file names to a column's length, keeping the extension.
    /// </summary>
    public class FileName
    {
        public static string TruncateImageName(string name, int maxLength)
        {
            if (name.Length <= maxLength)
            {
                return name;
            }

            string extension = Path.GetExtension(name);
            return name.Substring(0, maxLength - extension.Length) + extension;
        }
    }
}
