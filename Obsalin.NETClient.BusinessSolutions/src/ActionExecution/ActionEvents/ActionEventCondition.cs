/*
 * Builds one action-event condition from a JSON token, reading object id, workflow id, value and
 * key as strings and mapping the type text onto ActionExecutionConditionType.
 */
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;
using System;

namespace Obsalin.NETClient.BusinessSolutions.ActionExecution.ActionEvents
{
  public class ActionEventCondition
  {
    public ActionEventCondition(JToken jToken)
    {
      // With a null token every string property stays null and ConditionType keeps its default,
      // Unknown.
      if (jToken == null)
        return;
      this.ObjectId = jToken["objId"].TryGetStringValue("");
      this.WorkflowId = jToken["flowId"].TryGetStringValue("");
      this.ConditionValue = jToken["value"].TryGetStringValue("");
      this.Key = jToken["key"].TryGetStringValue("");
      string conditionTypeName = jToken["type"].TryGetStringValue("");
      // "WF_STATUS" is matched by hand because its underscore stops Enum.TryParse from finding
      // WfStatus; this comparison is ordinal and case-sensitive.
      if (string.Equals("WF_STATUS", conditionTypeName))
      {
        this.ConditionType = ActionExecutionConditionType.WfStatus;
      }
      else
      {
        ActionExecutionConditionType result;
        // The parse ignores case, so "group" gives Group and "" gives Unknown; numeric text such
        // as "4" also parses, to Map.
        this.ConditionType = Enum.TryParse<ActionExecutionConditionType>(conditionTypeName, true, out result) ? result : ActionExecutionConditionType.Unknown;
      }
    }

    public string ObjectId { get; }

    public string WorkflowId { get; }

    public ActionExecutionConditionType ConditionType { get; }

    public string ConditionValue { get; }

    public string Key { get; }
  }
}
