/*
 * Reads a routing file sent with a workflow item and exposes its object number, user number and
 * path. The constructor checks that the file exists and ends in .esw, then LoadFileData parses it
 * line by line, INI style, into a map of sections to key/value pairs. ObjectId is parsed from the
 * GENERAL section on every read, while UserId is captured once during loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Obsalin.NETClient.Common.IndexServerFW.Common
{
    /// <summary>
    /// Provided functionaltiy for accessing OBSALIN esw file data, this is used for 
    /// some functions of routing specific to OBSALIN for sent Objects.
    /// </summary>
    public class EswFile
    {
        private static readonly string GeneralSectionKey = "GENERAL";
        private static readonly string ObjIdKey = "OBJID";
        private static readonly string UserIdKey = "USER";
        /// <summary>
        /// Maps each section name to that section's key/value pairs; lookups are case-sensitive
        /// because the default comparer is used.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _properties;
        /// <summary>
        /// Set by LoadFileData from a USER line with an integer value; stays null if no such line
        /// is found.
        /// </summary>
        private int? _userId;
        /// <summary>
        /// Create a new esw file instance.
        /// </summary>
        /// <param name="eswFilePath">Esw file path.</param>
        public EswFile(string eswFilePath)
        {
            _properties = new Dictionary<string, Dictionary<string, string>>();

            // A null, empty or missing path fails here with InvalidOperationException before any
            // reading is done.
            bool loadFile = !string.IsNullOrEmpty(eswFilePath) && File.Exists(eswFilePath);
            if (!loadFile)
            {
                throw new InvalidOperationException("Loading esw file data from specific file path was not possible. Esw file not found or does not exist.");
            }
            else
            {
                string extension = System.IO.Path.GetExtension(eswFilePath);
                // The comparison ignores case, so .ESW is accepted as well; any other extension
                // throws.
                if (String.Compare(extension, ".esw", true) == 0)
                {
                    LoadFileData(eswFilePath);
                    this.Path = eswFilePath;
                }
                else
                {
                    throw new InvalidOperationException("Loading esw file data from specific file is not possible. File is not a esw file.");
                }
            }

        }

        /// <summary>
        /// OBSALIN Object ident number of esw file. 
        /// </summary>
        /// <remarks>
        /// Route functions use the ObjectId to identify workflow events e.g. accept.
        /// </remarks>
        public int? ObjectId
        {
            get
            {
                // Both the GENERAL section and the OBJID key must be present, spelled in that
                // exact case; otherwise the result is null.
                if (_properties.ContainsKey(GeneralSectionKey) && _properties[GeneralSectionKey].ContainsKey(ObjIdKey))
                {
                    int tempOutObjectId;
                    // A value that is not a whole number, for example OBJID=abc, also gives null
                    // instead of an exception.
                    if (Int32.TryParse(_properties[GeneralSectionKey][ObjIdKey], out tempOutObjectId))
                    {
                        return tempOutObjectId;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// OBSALIN User number of esw file.
        /// </summary>
        public int? UserId { get { return _userId; } }

        /// <summary>
        /// OBSALIN file path of esw file. 
        /// </summary>
        public string Path { get; private set; }

        private void LoadFileData(string filePath)
        {
            string line = null;
            string section = null;

            using (StreamReader eswFile = new StreamReader(filePath))
            {
                try
                {
                    while ((line = eswFile.ReadLine()) != null)
                    {
                        // A line such as [GENERAL] gives the section name GENERAL, because the
                        // first and last characters are cut off. That section then receives the
                        // key lines that follow it.
                        if (line.StartsWith("["))
                        {
                            section = line.Substring(1, line.Length - 2);
                            if (!_properties.ContainsKey(section))
                            {
                                _properties.Add(section, new Dictionary<string, string>());
                            }

                        }
                        else if (section != null && line.IndexOf('=') >= 0)
                        {
                            // A line such as OBJID=4711 yields the key OBJID and the value 4711.
                            // If the same key appears again in a section, the first value is kept.
                            string[] keyValue = line.Split('=');
                            if (!_properties[section].ContainsKey(keyValue[0]))
                            {
                                _properties[section].Add(keyValue[0], keyValue[1]);
                            }

                            int out_userId;

                            // USER is checked on every key line in any section, so the last USER
                            // line with an integer value decides UserId.
                            if (keyValue[0].Equals(UserIdKey) && int.TryParse(keyValue[1], out out_userId))
                            {
                                _userId = out_userId;
                            }

                        }
                    }
                }
                catch
                {
                }
            }

        }
    }
}
