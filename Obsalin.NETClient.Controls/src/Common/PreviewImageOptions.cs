/*
 * Five preview content choices numbered from zero; OnlyDocument is the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum PreviewImageOptions : int
	{
		OnlyDocument,
		OnlyAnnotations,
		Both,
		BothWithMetadata,
		OnlyAnnotationsWithMetadata
	}
}
