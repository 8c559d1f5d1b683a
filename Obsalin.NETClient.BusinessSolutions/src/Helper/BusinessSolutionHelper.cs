/*
 * Stateless helpers for business solutions. The path methods build per-user locations under
 * roaming AppData. GetProfilesRootDirectory gives the root, GetProfileFolderPaths lists one folder
 * per profile, and the name and action-definition-file helpers work on each of those folders.
 * ExecuteRegisteredFunction is the single call into the index server; TranslateKey builds its JSON
 * parameter and parses the reply through it. The remaining methods turn JSON text into typed
 * values and swallow or report bad input as each one documents.
 */
using Obsalin.NETClient.BusinessSolutions.ActionExecution;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using EloixClient.IndexServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Obsalin.NETClient.BusinessSolutions.Helper
{
    public static class BusinessSolutionHelper
    {
        /// <summary>
        /// Path.Combine appends the relative part to the roaming AppData folder, and the trailing
        /// backslash marks it as a directory path; the separators are hard-coded as backslashes.
        /// </summary>
        public static string GetProfilesRootDirectory(string applicationName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                $"OBSALIN Digital Office\\{applicationName}\\Archives\\");
        }

        public static IList<string> GetProfileFolderPaths(string profilesRootDirectory)
        {
            if (profilesRootDirectory == null)
            {
                throw new ArgumentNullException(nameof(profilesRootDirectory));
            }

            // A missing root folder is not an error: callers get an empty list instead of the
            // exception Directory.GetDirectories would throw.
            if (Directory.Exists(profilesRootDirectory))
            {
                return Directory.GetDirectories(profilesRootDirectory);
            }

            return new List<string>();
        }

        public static string GetProfileNameFromPath(string profileFolderPath)
        {
            // The path must contain a backslash, because the name is taken from what follows the
            // last one; forward-slash-only paths are rejected here.
            if (string.IsNullOrEmpty(profileFolderPath) || !profileFolderPath.Contains("\\"))
            {
                throw new ArgumentException(nameof(profileFolderPath));
            }

            // For "C:\\Archives\\Sales" this yields "Sales"; for "C:\\Archives\\" the text after
            // the last backslash is empty, so the default below is used.
            string profileName = profileFolderPath.Substring(profileFolderPath.LastIndexOf('\\') + 1);
            if (string.IsNullOrEmpty(profileName))
            {
                // incorrect path given so return a default
                profileName = "PROFILE_NAME";
            }

            return profileName;
        }

        public static string GetActionDefinitionFilePath(string profileFolderPath)
        {
            if (string.IsNullOrEmpty(profileFolderPath))
            {
                throw new ArgumentException(nameof(profileFolderPath));
            }

            // The folder name here must match the one BusinessSolutionActionDefinitionManager
            // creates and clears before writing this file.
            return Path.Combine(profileFolderPath, "BusinessSolutionData", "ActionDefinitions.json");
        }

        public static ActionExecutionServerComponent GetServerComponent(string typeString)
        {
            // default value
            if (!Enum.TryParse(typeString, true, out ActionExecutionServerComponent actionExecutionServerComponent))
            {
                // Any string that does not parse, including null or empty, falls back to IX, and
                // the case-insensitive parse accepts "ix" or "Ix" as valid.
                actionExecutionServerComponent = ActionExecutionServerComponent.IX;
                typeof(ActionExecutionServerComponent).LogDebug($"Could not parse action execution server component '{typeString}'. Ix will be taken as default.");
            }

            return actionExecutionServerComponent;
        }

        /// <summary>
        /// Executes the given registered function with the given parameter.
        /// </summary>
        /// <param name="ixConn">The archive connection.</param>
        /// <param name="functionName">The name of the registered function.</param>
        /// <param name="parameter">The parameter for the registered function.</param>
        /// <returns>Returns the result from the registered function execution or an empty json.</returns>
        public static string ExecuteRegisteredFunction(FWConnection ixConn, string functionName, string parameter)
        {
            if (ixConn == null)
            {
                throw new ArgumentNullException(nameof(ixConn));
            }

            if (string.IsNullOrEmpty(functionName))
            {
                throw new ArgumentException(nameof(functionName));
            }

            // A null parameter is sent as an empty string rather than as a missing value.
            Any executeParameter = new Any
            {
                type = 8,
                stringValue = parameter ?? string.Empty
            };

            Any result = ixConn.Ix.executeRegisteredFunction(functionName, executeParameter);
            // A null reply or an empty string both become "{}", so callers always receive
            // parseable JSON text and never null from this method.
            if (string.IsNullOrEmpty(result?.stringValue))
            {
                return "{}";
            }

            return result.stringValue;
        }

        public static T GetPropertyValueFromJson<T>(string jsonString, string propertyName) where T : class
        {
            // Because T is a class, the default is null, which is returned for empty input, a
            // missing property or any parse or conversion error.
            T result = default(T);
            object value = null;
            if (!string.IsNullOrEmpty(jsonString))
            {
                try
                {
                    JObject jObject = JObject.Parse(jsonString);

                    if (jObject != null)
                    {
                        // Indexing a JObject with a name it lacks yields null, which leaves result
                        // at its default.
                        value = jObject[propertyName];
                    }

                    if (value != null)
                    {
                        // The conversion works on the JToken found, not on its underlying value;
                        // any failure lands in the catch below.
                        result = (T)Convert.ChangeType(value, typeof(T));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged together with the full JSON text and then swallowed.
                    typeof(BusinessSolutionHelper).LogError($"An error occured while getting property value from json string. name: '{propertyName}', string: '{jsonString}'.", ex);
                }
            }

            return result;
        }

        public static List<SolutionType> GetSolutionTypes(string solutionTypesJson)
        {
            // Empty input and an empty array both give null rather than an empty list, so callers
            // must check for null.
            if (string.IsNullOrEmpty(solutionTypesJson))
            {
                return null;
            }

            // JArray.Parse throws for text that is not a JSON array; that exception is not caught
            // here and reaches the caller.
            JArray arr = JArray.Parse(solutionTypesJson);
            if (arr == null || !arr.HasValues)
            {
                return null;
            }

            List<SolutionType> typeList = new List<SolutionType>();
            // Each array element is handed unchanged to the SolutionType constructor, keeping the
            // server's order.
            foreach (var child in arr.Children())
            {
                typeList.Add(new SolutionType(child));
            }

            return typeList;
        }

        /// <summary>
        /// Translate an MLS key from server with ELOixFunction RF_sol_common_service_DMSDesktopTranslate
        /// </summary>
        public static String TranslateKey(FWConnection ixConn, string key)
        {
            // Stays null on any failure, so null means translation failed, while an empty string
            // means the reply had no text.
            String keyTrans = null;
            try
            {
                List<String> list = new List<String>();
                list.Add(key);
                JObject inner = new JObject();
                // The parameter is an object with one property whose value is a one-element array
                // holding the key.
                inner.Add(Constants.TRANSLATE_FROM_SERVER_PROPERTY_NAME, JToken.FromObject(list));

                string parameterString = JsonConvert.SerializeObject(inner);

                // When the server returns nothing, ExecuteRegisteredFunction gives "{}", which
                // makes the JArray.Parse below throw; that is logged and null is returned.
                string ret = ExecuteRegisteredFunction(ixConn, "RF_sol_common_service_DMSDesktopTranslate", parameterString);
                JArray array = JArray.Parse(ret);
                // Only the first element is read, matching the single key sent; a missing "text"
                // property casts to null and becomes an empty string.
                keyTrans = (string)array[0]["text"] ?? String.Empty;
            }
            catch (Exception ex)
            {
                // A null connection also ends here, because ExecuteRegisteredFunction's
                // ArgumentNullException is caught and logged at debug level.
                typeof(BusinessSolutionHelper).LogDebug($"Could not get translated text of key {key}.", ex);
            }
            return keyTrans;
        }
    }
}
