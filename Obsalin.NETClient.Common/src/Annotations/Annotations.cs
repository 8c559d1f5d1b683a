/*
 * Declares two attributes for properties, fields and parameters, each carrying a Name string; they
 * only hold data and run no logic of their own.
 */
using System;

namespace Obsalin.NETClient.Common.Annotations
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
	public sealed class HtmlElementAttributesAttribute : Attribute
	{
		/// <summary>
		/// Leaves Name unassigned; only the constructor taking a name sets it.
		/// </summary>
		public HtmlElementAttributesAttribute()
		{ }

		public HtmlElementAttributesAttribute([NotNull] string name)
		{
		Name = name;
	}
        
		[NotNull]
		public string Name { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = true)]
	public sealed class HtmlAttributeValueAttribute : Attribute
	{
		public HtmlAttributeValueAttribute([NotNull] string name)
		{
			Name = name;
		}

		[NotNull]
		public string Name { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
	public sealed class NotNullAttribute : Attribute
	{ }

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
	public sealed class CanBeNullAttribute : Attribute
	{ }
}
