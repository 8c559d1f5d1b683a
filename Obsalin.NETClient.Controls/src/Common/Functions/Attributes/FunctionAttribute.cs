using System;

namespace Obsalin.NETClient.Controls.Common.Functions.Attributes
{
    /// <summary>
    /// Describes a function class; the functions manager reads it when it registers the function.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FunctionAttribute : Attribute
    {
        public FunctionAttribute(string description, bool isDisableableByOption)
        {
            Description = description;
            IsDisableableByOption = isDisableableByOption;
        }

        /// <summary>
        /// Gets the description of the function.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets whether the function can be switched off by the option "EnabledFunctions".
        /// </summary>
        public bool IsDisableableByOption { get; private set; }
    }
}
