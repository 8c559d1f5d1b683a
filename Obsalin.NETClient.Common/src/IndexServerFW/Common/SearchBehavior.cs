/*
 * Search control: go on, stop, or go on while skipping the current entry's children.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Common;

public enum SearchBehavior
{
    Continue = 0,
    Stop = 1,
    ContinueSkipChildren = 2
}
