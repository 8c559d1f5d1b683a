/*
 * Values start at 1, so default(FWUserTaskType) is 0 and names no member.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Workflow;

public enum FWUserTaskType
{
    Workflow = 1,
    Reminder = 2,
    Activity = 3
}
