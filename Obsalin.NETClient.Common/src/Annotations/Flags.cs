namespace Obsalin.NETClient.Common.Annotations
{
	// All the *Flags enums are made public since they may be useful for other frameworks
	// without re-implementing the flags internally. If new *Flags members appear, you will
	// want to add them here since they may influence your resharper analysis

	/// <summary>
	///   Usage kinds (flags for source code explorer)
	/// </summary>
	[System.Flags]
	public enum ImplicitUseKindFlags
	{
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}

	/// <summary>
	///   What to mark as implicitly used when an annotated attributes is used (flags for source code explorer)
	/// </summary>
	[System.Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members
	}
}
