/*
 * Holds a project's folder path, its application flag and its inclusion flag. It also derives a
 * short name from the last segment of the path, with the extension removed.
 */
using CSharpToCPlusLogic;

namespace CSharpToCPlusConsole
{
    public sealed class CodeProjectInfo
    {
        public string _folderPath { get; }  // (i.e. "C:\path\subpath")

        public string _folderName { get; }  // (i.e. "projname")

        public bool _isApplication { get; }

        public bool _isIncluded { get; set; }

        public CodeProjectInfo(string path, bool isApplication)
        {
            _folderPath = path;
            _isApplication = isApplication;

            int index = StringExtensions.LastIndexOfSeparatorChar(path, -1);

            string folderName;
            if (index > -1)
            {
                folderName = path.Substring(index + 1);
            }
            else
            {
                folderName = path;
            }

            // Cuts at the last dot, so a last segment "my.app.proj" gives "my.app", and a segment
            // with no dot is kept whole.
            int slashIndex = folderName.LastIndexOf('.');
            if (slashIndex > -1)
            {
                _folderName = folderName.Substring(0, slashIndex);
            }
            else
            {
                _folderName = folderName;
            }
        }
    }
}
