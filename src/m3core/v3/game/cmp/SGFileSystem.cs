/*
 * Reads a config file's whole text, returning null when the path does not exist. The folder
 * helpers test for a directory and create it when it is missing.
 */
using System.IO;

namespace m3core.v3.game.cmp
{
    public class SGFileSystem
    {
        public SGFileSystem()
        {
        }

        /// <summary>
        /// Existence is checked first, so a missing file yields null instead of an exception from
        /// File.ReadAllText.
        /// </summary>
        public string readFileConfig(string path)
        {
            if (File.Exists(path))
                return readAllText(path);
            return null;
        }

        private bool isFolderExist(string folder)
        {
            return Directory.Exists(folder);
        }

        private void createFolder(string folder)
        {
            Directory.CreateDirectory(folder);
        }

        private void checkFolder(string folder)
        {
            if (!isFolderExist(folder))
                createFolder(folder);
        }

        private string readAllText(string path)
        {
            
            return System.IO.File.ReadAllText(path);
        }
    }
}
