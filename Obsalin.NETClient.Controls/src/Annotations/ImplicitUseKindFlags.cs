using System;


namespace Obsalin.NETClient.Controls.Annotations
{
	[Flags]
	public enum ImplicitUseKindFlags
	{
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		// Mark as used as "Get" is used 
		Access = 1,
		// Mark as uses as "Set" is used
		Assign = 2,
		// Mark an instantiated class (in multiple settings) as used, for which we know that the constructor resembles some kind of constructor-signature:
		InstantiatedWithFixedConstructorSignature = 4,
		// Mark as instantiated by an other manner
		InstantiatedNoFixedConstructorSignature = 8,
	}

	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,
		// Marks the class as used. Also marks all members as used
		WithMembers = Itself | Members,
	}
}
