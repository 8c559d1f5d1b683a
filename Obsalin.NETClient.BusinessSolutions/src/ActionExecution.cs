/*
 * Declares the enums used when executing business-solution actions (condition types, server
 * components, action and event types, button sizes, archive entry restrictions) and the callback
 * delegate that receives an ActionExecutionResult.
 */
using Obsalin.NETClient.BusinessSolutions.ActionExecution;
using System;

namespace Obsalin.NETClient.BusinessSolutions
{
  public enum ActionExecutionConditionType
  {
    Unknown,
    WfStatus,
    Group,
    Sord,
    Map,
  }

  public enum ActionExecutionServerComponent
  {
    IX,
    AS,
  }

  public enum BusinessSolutionActionType
  {
    Unknown,
    SimpleAction,
    AdvancedAction,
  }

  /// <summary>
  /// Flag values combine bitwise, so All is 1 | 2 = 3; because NoRestrictions is zero,
  /// HasFlag(NoRestrictions) is true for every value.
  /// </summary>
  [Flags]
  public enum AllowedArchiveEntryTypes
  {
    NoRestrictions = 0,
    Documents = 1,
    Folders = 2,
    All = Documents | Folders,
  }

  public enum ActionEventType
  {
    Unknown,
    Action,
    Refresh,
    GoTo,
    Dialog,
    Error,
    Feedback,
  }

  public enum BusinessSolutionButtonSizeMode
  {
    Unknown,
    Big,
    Small,
  }

  public delegate void ActionResultCallback(ActionExecutionResult executionResult);
}
