using System;
using System.IO;
using System.Threading;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.StaticData;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Utils
{
  /// <summary>
  /// Helper methods for files.
  /// </summary>
  public static class FileUtils
  {
    private const int MAX_LENGTH_OF_FILE_PATH = 248; //because of some bug in the Windows API some programms do not work, if the file path is to long. To avoid problems with this bug, we set the MAX_LENGTH_OF_FILE_PATH to 248 instead of 260

    /// <summary>
    /// Tries file deleting.
    /// </summary>
    /// <param name="filesToDelete">Files to delete.</param>
    public static void TryDeleteFiles(IList<string> filesToDelete)
    {
      if (filesToDelete == null)
      {
        throw new ArgumentNullException("filesToDelete");
      }

      foreach (string curFile in filesToDelete)
      {
        FileUtils.TryDeleteFile(curFile);
      }
    }

    /// <summary>
    /// Tries file deleting.
    /// </summary>
    /// <param name="fileToDelete">File to delete.</param>
    public static bool TryDeleteFile(string fileToDelete)
    {
      if (fileToDelete == null)
      {
        throw new ArgumentNullException("fileToDelete");
      }

      bool success = false;
      try
      {
        File.Delete(fileToDelete);
        success = true;
      }
      catch (Exception ex)
      {
        typeof(FileUtils).LogDebug($"Could not delete file {fileToDelete}.", ex);
      }

      return success;
    }

    /// <summary>
    /// Validates the name of the file.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>Validated filename.</returns>
    public static string ValidateFileName(string fileName)
    {
      string resultFilename = string.Empty;

      //validation: if no filename is given, we set a new generic filename
      //but only, if the user has entered a valid filename
      if (string.IsNullOrEmpty(fileName))
      {
        resultFilename = Messages.Unnamed;
      }
      else
      {
        //remove forbidden chars
        resultFilename = RemoveFileNameForbiddenChars(fileName);
        resultFilename = resultFilename.Trim();

        if (resultFilename.Length == 0)
        {
          resultFilename = Messages.Unnamed;
        }
      }
      return resultFilename;

    }

    /// <summary>
    /// Removes the file name forbidden chars.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>Valid filename.</returns>
    public static string RemoveFileNameForbiddenChars(string fileName)
    {
      string resultFileName = fileName;

      char[] forbiddenChars = Path.GetInvalidFileNameChars();

      if (string.IsNullOrEmpty(fileName))
      {
        return resultFileName;
      }

      foreach (char cur in forbiddenChars)
      {
        if (resultFileName.Contains(cur.ToString()))
        {
          resultFileName = resultFileName.Replace(cur, ' ');
        }
      }

      return resultFileName;
    }

    /// <summary>
    /// Verifies new file path.
    /// </summary>
    /// <param name="pathToDirectoryOfNewFile">The path to directory of new file (without the filename).</param>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>Verified path of the file.</returns>
    public static string VerifyNewFilePath(string pathToDirectoryOfNewFile, string fileName)
    {
      string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
      string fileExt = Path.GetExtension(fileName);
      return VerifyNewFilePath(pathToDirectoryOfNewFile, fileNameWithoutExt, fileExt);
    }

    /// <summary>
    /// Verifies new file path.
    /// </summary>
    /// <param name="pathToDirectoryOfNewFile">The path to directory of new file (without the filename).</param>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="fileExt">The file ext.</param>
    /// <returns>Verified path of the file.</returns>
    public static string VerifyNewFilePath(string pathToDirectoryOfNewFile, string fileName, string fileExt)
    {
      string newFilePath = string.Empty;

      bool directoryPathIsNotEmpty = !string.IsNullOrEmpty(pathToDirectoryOfNewFile);
      try
      {
        if (directoryPathIsNotEmpty) //first step: check if there is a valid directory path
        {
          int modifier = 1; //the modifier, which is added to the filename, if a file already exists
          string verfiedFileName;
          string verfiedFileExt;
          string verifiedDirectoryPath;
          int maximumFilePathLength = MAX_LENGTH_OF_FILE_PATH;

          verfiedFileName = FileUtils.ValidateFileName(fileName);

          //ensure that the fileExt starts with a point
          verfiedFileExt = fileExt;
          if (fileExt.Length > 0 && fileExt.StartsWith(".") == false)
          {
            verfiedFileExt = "." + fileExt;
          }

          verifiedDirectoryPath = pathToDirectoryOfNewFile;
          //ensure that the directory ends with a backslash
          if (pathToDirectoryOfNewFile.EndsWith("\\") == false)
          {
            verifiedDirectoryPath = pathToDirectoryOfNewFile + "\\";
          }

          maximumFilePathLength = maximumFilePathLength - verifiedDirectoryPath.Length - verfiedFileExt.Length;

          if (verfiedFileName.Length > maximumFilePathLength)
          {
            verfiedFileName = verfiedFileName.Shorten(maximumFilePathLength, false);
          }

          //create the default value
          newFilePath = verifiedDirectoryPath + verfiedFileName + verfiedFileExt;

          //we must shorten the filename to have a free space for up to 50 modified filenames
          maximumFilePathLength = maximumFilePathLength - 50;

          if ((maximumFilePathLength > 0) && File.Exists(newFilePath))
          {
            verfiedFileName = verfiedFileName.Shorten(maximumFilePathLength, false);
          }

          //add a modifier a the end of the filename (but before the filename extension), if the file already exists
          while (File.Exists(newFilePath))
          {
            if (modifier <= 1000)
            {
              try
              {
                newFilePath = string.Format("{0}{1}-" + Messages.Copy_Noun + " ({2}){3}", verifiedDirectoryPath, verfiedFileName, modifier, verfiedFileExt);
              }
              catch
              {
                //if by chance the format function fails
              }
              finally
              {
                modifier++;
              }
            }
            else
            {

              //Hack: Falls der Benutzer ein und das selbe Attribut 1000-mal hinzufügt, killt dieser Code die UI weil in der
              //While-Schleife die Bedingung NotExists(newFilePath) nie erfüllt wird.
              //Dabei handelt es sich um einen bekannten Fehler. Hat aber bisher noch niemand angestoßen.]
              //Daher wird der Hack nicht durch eine vernünftige Lösung ersetzt (zumal die wohl auch 1h brauchte)

              var aGUID = Guid.NewGuid();
              newFilePath = string.Format("{0}{1}-" + Messages.Copy_Noun + " ({2}){3}", verifiedDirectoryPath, verfiedFileName, aGUID.ToString(), verfiedFileExt);
            }
          }
        }
      }
      catch (Exception ex)
      {
        typeof(FileUtils).LogError("While verifing path for a new file an error has occured.", ex);
      }

      return newFilePath;
    }

    public static FileStream CreateFileAuto(ref string path, int maxTries = 100, CancellationToken token = default)
    {
      var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
      var extension = Path.GetExtension(path);
      var directory = Path.GetDirectoryName(path);
      var currentPath = path;
      var triesNeeded = 0;
      while (maxTries == -1 || triesNeeded < maxTries)
      {
        token.ThrowIfCancellationRequested();
        if (!File.Exists(currentPath))
        {
          try
          {
            var fileStream = new FileStream(currentPath, FileMode.CreateNew, FileAccess.Write);
            path = currentPath;
            return fileStream;
          }
          catch (IOException ex) when (!(ex is DirectoryNotFoundException) && !(ex is PathTooLongException))
          {
            // ignore and try again
          }
        }

        triesNeeded++;
        currentPath = directory != null
          ? Path.Combine(directory, $@"{fileNameWithoutExtension} ({triesNeeded}){extension}")
          : $@"{fileNameWithoutExtension} ({triesNeeded}){extension}";
      }

      throw new InvalidOperationException($@"Could not create a temporary file at {path}. Exceeded the number of allowed tries ({maxTries}).");
    }

    /// <summary>
    /// Creates a file stream and auto path withut rehashing the filename.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="token">Cancellation token to cancel the file creation.</param>
    /// <param name="maxTries">The maximum number of tries until exception.</param>
    /// <returns>A tuple containing the file stream and path.</returns>
    public static Tuple<FileStream, string> CreateFileAuto(string path, int maxTries = 100, CancellationToken token = default)
    {
      FileStream fileStream = CreateFileAuto(ref path, maxTries, token);
      return Tuple.Create(fileStream, path);
    }

    /// <summary>
    /// Asynchronously creates a file stream and auto path withut rehashing the filename.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="maxTries">The maximum number of tries until exception.</param>
    /// <param name="token">Cancellation token to cancel the file creation.</param>
    /// <returns>A tuple containing the file stream and path.</returns>
    public static System.Threading.Tasks.Task<Tuple<FileStream, string>> CreateFileAutoAsync(string path, int maxTries = 100,
                                                                CancellationToken token = default)
    {
      return System.Threading.Tasks.Task.Run(() => CreateFileAuto(path, maxTries, token), token);
    }
  }
}
