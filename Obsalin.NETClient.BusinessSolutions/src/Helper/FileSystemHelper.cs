using System;
using System.IO;

namespace Obsalin.NETClient.BusinessSolutions.Helper
{
    /// <summary>
    /// Helps when using file system API´s.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// Reads the given file and returns the bytes.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The file bytes.</returns>
        public static byte[] ReadFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                throw new ArgumentException(nameof(filePath));
            }

            byte[] buffer;
            const int MAX_FILE_SIZE = Int32.MaxValue;
            using (StreamReader sr = new StreamReader(filePath))
            {
                Stream stream = sr.BaseStream;

                if (stream.Length > MAX_FILE_SIZE)
                {
                    return null;
                }

                int length = (int)stream.Length;
                int offset = 0;

                buffer = new byte[length];

                while (offset < length)
                {
                    int read = stream.Read(buffer, offset, length - offset);

                    if (read == 0)
                    {
                        break;
                    }

                    offset += read;
                }
            }

            return buffer;
        }

        /// <summary>
        /// Deletes the directory´s files and sub directories
        /// </summary>
        /// <param name="pathToDirectory">The path to the directory whose content should be deleted.</param>
        public static void DeleteDirectoryContent(string pathToDirectory)
        {
            if (string.IsNullOrEmpty(pathToDirectory) || !Directory.Exists(pathToDirectory))
            {
                throw new ArgumentException("Directory path is not valid.", pathToDirectory);
            }

            DirectoryInfo dirInfo = new DirectoryInfo(pathToDirectory);

            foreach (var fileInfo in dirInfo.GetFiles())
            {
                fileInfo.Delete();
            }

            foreach (var subDirInfo in dirInfo.GetDirectories())
            {
                subDirInfo.Delete(true);
            }
        }
    }
}
