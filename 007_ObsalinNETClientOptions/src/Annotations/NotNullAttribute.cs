using System;

// Until 004 Controls is referenced: the annotation of Obsalin.NETClient.Controls.Annotations that 007 uses.
namespace Obsalin.NETClient.Controls.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    internal sealed class NotNullAttribute : Attribute
    {
    }
}
