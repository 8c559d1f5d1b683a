/*
 * Kinds of access-control list entries; four alias names share values with others.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum AclItemType
	{
		User = 1,
		Group = 0,
		Inherit = 100,
		Owner = 200,
		Key = 10,
		AccessIdentityGroup = Group,
		Inherted = Inherit,
		PlainText = Key,
		NotDeletable = Owner
	}
}
