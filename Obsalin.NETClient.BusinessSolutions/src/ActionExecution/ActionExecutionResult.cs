namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using System;
    using System.Collections.Generic;
    using ActionEvents;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents the result for an action execution.
    /// </summary>
    public class ActionExecutionResult
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionExecutionResult"/> class based on a json text.
        /// </summary>
        /// <param name="jsonString">Json text.</param>
        /// <param name="localizedActionName">Localized action name in client language.</param>
        /// <exception cref="ArgumentException">Thrown if events json text has invalid type.</exception>
        /// <exception cref="InvalidOperationException">Thrown if parsing the json text fails.</exception>
        public ActionExecutionResult(string jsonString, string localizedActionName)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new ArgumentException($"Given action result as json text is null or empty.");
            }

            var actionResultObj = JObject.Parse(jsonString);

            if (actionResultObj == null)
            {
                throw new InvalidOperationException($"Parsing action result from given json text failed. Parsing passed in json text failed.");
            }

            this.Events = new List<ActionEvent>();

            var eventsToken = actionResultObj["events"];
            if (eventsToken != null)
            {
                var eventChildren = eventsToken.Children(); // array are always jcontainer
                foreach (var child in eventChildren)
                {
                    var eventTokenResult = new ActionEvent(child, localizedActionName);
                    this.Events.Add(eventTokenResult);
                }
            }

            this.Data = actionResultObj["data"];
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the events of the action that should be executed.
        /// </summary>
        public List<ActionEvent> Events { get; }

        /// <summary>
        /// Gets additional data of the action result.
        /// </summary>
        public JToken Data { get; }
        #endregion
    }
}
