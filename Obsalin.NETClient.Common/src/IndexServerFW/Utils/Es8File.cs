/*
 * Loads a sidecar metadata text file, pulls its OBJID, DOCID and INITIALHASH values out with
 * regular expressions, and can write a new initial hash back to it. The constructor reads and
 * parses the file once and keeps the raw text, and AddInitialHash rewrites that cached text rather
 * than rereading the file.
 */
using System;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    using System.IO;
    using System.Text.RegularExpressions;
    /// <summary>
    /// This Class representes the .es8 file
    /// </summary>
    public class Es8File
    {
        /// <summary>
        /// Path given to the constructor; AddInitialHash overwrites this same file.
        /// </summary>
        private string _filename;
        /// <summary>
        /// Full text read at construction; it stays null when the file did not exist.
        /// </summary>
        private string _fileContent;
        public Es8File(string filename)
        {
            this._filename = filename;
            // A missing file is not an error: the properties stay null, and a later AddInitialHash
            // hits the null text and its outer catch returns false.
            if (File.Exists(filename))
            {
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader(filename);
                    _fileContent = sr.ReadToEnd();

                    this.ParseInformation(_fileContent);
                }
                catch (Exception ex)
                {
                    // Read and parse failures both surface as InvalidDataException, with the cause
                    // kept as the inner exception.
                    throw new InvalidDataException("Could not initialize the Es8File Objekt", ex);
                }
                finally
                {
                    if (sr != null)
                        sr.Close();
                }
            }


        }

        public string ObjId { get; private set; }

        public string DocId { get; private set; }

        public string InitalHash { get; private set; }

        public bool AddInitialHash(string hashValue)
        {
            // Only the two catch blocks set this to false.
            bool returnVal = true;
            string fileValue = _fileContent;
            try
            {
                // An existing hash is swapped in place by text replacement, so any other
                // occurrence of the same text is replaced too.
                if (!string.IsNullOrEmpty(this.InitalHash))
                {
                    fileValue = _fileContent.Replace(this.InitalHash, hashValue);
                    this.SaveFile(fileValue);
                }
                else
                {
                    // Appends on a new line: "OBJID=1" followed by a newline gives "OBJID=1", a
                    // newline, then "INITIALHASH=ab"; without a trailing newline one is inserted
                    // first.
                    if (fileValue.EndsWith(Environment.NewLine))
                        fileValue = string.Format("{0}{1}{2}", fileValue, "INITIALHASH=", hashValue);
                    else
                        fileValue = string.Format("{0}{1}{2}{3}", fileValue, Environment.NewLine, "INITIALHASH=", hashValue);
                }
                FileStream stream = null;
                TextWriter writer = null;
                try
                {
                    // FileMode.Create truncates an existing file, so the whole cached text is
                    // written back.
                    stream = new FileStream(_filename, FileMode.Create);
                    writer = new StreamWriter(stream);
                    writer.Write(fileValue);
                }
                catch (Exception)
                {
                    returnVal = false;
                }
                finally
                {
                    if (writer != null)
                        writer.Close();
                    if (stream != null)
                        stream.Close();
                }


                if (returnVal)
                {
                    _fileContent = fileValue;
                    this.InitalHash = hashValue;
                }
            }
            catch (Exception)
            {
                returnVal = false;
            }
            return returnVal;

        }

        private void SaveFile(string content)
        {

        }

        private void ParseInformation(string fileValue)
        {
            // Match.Value is empty when nothing matches, so a missing key yields an empty string;
            // "OBJID=42" yields "42".
            this.ObjId = Regex.Match(fileValue, @"OBJID=[0-9]+").Value.Replace(@"OBJID=", string.Empty);
            this.DocId = Regex.Match(fileValue, @"DOCID=[0-9]+").Value.Replace(@"DOCID=", string.Empty);
            this.InitalHash = Regex.Match(fileValue, @"INITIALHASH=[0-9a-zA-Z]+").Value.Replace(@"INITIALHASH=", string.Empty);
        }

    }
}
