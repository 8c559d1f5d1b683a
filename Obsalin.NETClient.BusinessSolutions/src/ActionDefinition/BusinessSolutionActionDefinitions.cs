/*
 * Builds the list of business solution action definitions for one client profile. The constructor
 * checks that the profile folder exists and derives the profile name from it. When no JSON text is
 * passed in, it reads the text from the profile's action definition file through
 * LoadJsonDefinition. LoadActionDefinitions then parses the text and turns each child of the
 * "definitions" token into an ActionDefinition. Failures are logged instead of thrown: an
 * unreadable file yields "{}", an unparsable text yields an empty list, and a failing entry is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Container for the complete action buttons definition for business solutions for a single client profile.
    /// </summary>
    public class BusinessSolutionActionDefinitions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessSolutionActionDefinitions" /> class.
        /// </summary>
        /// <param name="profileFolderPath">The profile folder path where business solution client config is located.</param>
        /// <param name="actionDefinitionJsonString">The action definition json text.</param>
        /// <exception cref="System.ArgumentException">Given folder path is null, empty or does not exist.</exception>
        public BusinessSolutionActionDefinitions(string profileFolderPath, string actionDefinitionJsonString = null)
        {
            // A null or empty path, or a path with no directory behind it, throws before any
            // reading or logging happens.
            if (string.IsNullOrEmpty(profileFolderPath) || !Directory.Exists(profileFolderPath))
                throw new ArgumentException("Given folder path is null, empty or does not exist.");

            // ProfileName is set before loading because both LoadJsonDefinition and the catch
            // below put it into their log messages.
            ProfileName = BusinessSolutionHelper.GetProfileNameFromPath(profileFolderPath);

            // Only null triggers the file read. An empty string passed in goes straight to the
            // parser, fails there, and ends as an empty list.
            if (actionDefinitionJsonString is null)
                actionDefinitionJsonString = LoadJsonDefinition(profileFolderPath);

            // Any exception from parsing, such as malformed JSON or a top-level array instead of
            // an object, is caught here, so ActionDefinitions is never null after construction.
            try
            {
                ActionDefinitions = LoadActionDefinitions(actionDefinitionJsonString);
            }
            catch (Exception ex)
            {
                this.LogError($"Could not read action definitions for profile {ProfileName}.", ex);
                ActionDefinitions = new List<ActionDefinition>();
            }
        }

        /// <summary>
        /// Gets name of the profile this configuration is applies for
        /// </summary>
        public string ProfileName { get; }

        /// <summary>
        /// Gets all action definitions for the profile
        /// </summary>
        public List<ActionDefinition> ActionDefinitions { get; }

        private string LoadJsonDefinition(string profileFolderPath)
        {
            // This default is also returned when the file is missing or reading fails. It parses
            // to an object without "definitions", which gives an empty list.
            string text = Constants.EMPTY_JSON_STRING;

            string obsalinSolutionsFilePath = BusinessSolutionHelper.GetActionDefinitionFilePath(profileFolderPath);
            if (string.IsNullOrEmpty(obsalinSolutionsFilePath) || !File.Exists(obsalinSolutionsFilePath))
            {
                this.LogDebug($"Action definitions do not exist for profile '{ProfileName}' in path '{obsalinSolutionsFilePath}'");
            }
            else
            {
                try
                {
                    this.LogDebug($"Reading action definitions for profile '{ProfileName}' from \"{obsalinSolutionsFilePath}\"");

                    using (var reader = new StreamReader(obsalinSolutionsFilePath))
                    {
                        text = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    this.LogError($"An error occured while reading action definitions for profile '{ProfileName}' from file path {obsalinSolutionsFilePath}.", ex);
                    text = Constants.EMPTY_JSON_STRING;
                }
            }

            return text;
        }

        private List<ActionDefinition> LoadActionDefinitions(string obsalinSolutionsRibbonDefAsJson)
        {
            // JObject.Parse throws on malformed input rather than returning null, and that
            // exception reaches the constructor's catch.
            JObject ribbonDefinitionJObj = JObject.Parse(obsalinSolutionsRibbonDefAsJson);

            if (ribbonDefinitionJObj is null)
                throw new InvalidOperationException("Parsing action definitions from given json text failed. Parsing passed in json text failed.");

            var actionDefinitionsJToken = ribbonDefinitionJObj["definitions"];
            // Both a missing key and an empty value give an empty list, for example
            // {"definitions": []}, whose HasValues is false.
            if (actionDefinitionsJToken is null || !actionDefinitionsJToken.HasValues)
                return new List<ActionDefinition>();

            var actionDefinitions = new List<ActionDefinition>();
            foreach (var actionDefinitionJToken in actionDefinitionsJToken.Children())
            {
                // The try is per entry, so one bad definition does not discard the others. With
                // three entries where the second throws, the result holds the first and third in
                // their source order.
                try
                {
                    if (actionDefinitionJToken != null)
                    {
                        var definition = new ActionDefinition(actionDefinitionJToken);
                        actionDefinitions.Add(definition);
                    }
                }
                catch (Exception ex)
                {
                    this.LogError($"An error occured when trying to read action definition. {actionDefinitionJToken}.", ex);
                }
            }

            return actionDefinitions;
        }
    }
}
