/*
 * Copies one action event's settings from a JSON token into read-only properties: strings for
 * task, dialog, URL, message, registered function and rule, ints for workflow and node ids, and
 * bools for checkout and permanence. The object id stays a raw JToken, and the params are turned
 * back into JSON text.
 */
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Obsalin.NETClient.BusinessSolutions.ActionExecution.ActionEvents
{
  public class ActionEventConfiguration
  {
    public ActionEventConfiguration(JToken jToken)
    {
      // Unlike ActionEventCondition, a null token is rejected here instead of producing an empty
      // object.
      if (jToken == null)
        throw new ArgumentNullException(nameof (jToken));
      this.ObjectId = jToken["objId"];
      this.TaskId = jToken["taskId"].TryGetStringValue("");
      this.RequiresCheckOut = jToken["checkout"].TryGetBoolValue(false);
      this.DialogTitle = jToken["title"].TryGetStringValue("");
      this.DialogId = jToken["dialogId"].TryGetStringValue("");
      this.Url = jToken["url"].TryGetStringValue("");
      // The defaults passed for both ids are -1.
      this.WorkflowId = jToken["flowId"].TryGetIntValue(-1);
      this.NodeId = jToken["nodeId"].TryGetIntValue(-1);
      this.Message = jToken["msg"].TryGetStringValue("");
      this.RegisteredFunctionName = jToken["registeredFunction"].TryGetStringValue("");
      this.DirectRule = jToken["directRule"].TryGetStringValue("");
      JToken parametersToken = jToken["params"];
      // A missing params key yields "{}"; a present one, such as {"a":1}, is serialized back to
      // JSON text.
      this.Parameter = parametersToken != null ? JsonConvert.SerializeObject(parametersToken) : "{}";
      this.Permanent = jToken["permanent"].TryGetBoolValue(false);
    }

    public string TaskId { get; }

    public JToken ObjectId { get; }

    public bool RequiresCheckOut { get; }

    public string Message { get; }

    public string RegisteredFunctionName { get; }

    public string Parameter { get; }

    public string DirectRule { get; }

    public string DialogTitle { get; }

    public string DialogId { get; }

    public string Url { get; }

    public int WorkflowId { get; }

    public int NodeId { get; }

    public bool Permanent { get; }
  }
}
