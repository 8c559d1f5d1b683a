/*
 * Delegate mapping a path string to a sequence of item strings.
 */
using System.Collections.Generic;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate IEnumerable<string> GetItems(string path);
}
