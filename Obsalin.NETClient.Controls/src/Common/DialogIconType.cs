namespace Obsalin.NETClient.Controls.Common
{
	// continuously counts numbers of icons

	public enum DialogIconType : uint
	{
		Custom,
		Warning,
		Information,
		Error,
		Question,
		Shield,
		None
	}
}
