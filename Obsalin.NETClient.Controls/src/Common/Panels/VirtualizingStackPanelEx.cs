using System;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Panels
{
    /// <summary>
    /// Model a <see cref="VirtualizingStackPanel"/> that provides more methods.
    /// </summary>
    public class VirtualizingStackPanelEx : VirtualizingStackPanel
	{
        #region **Properties & Fields - Public

        /// <summary>
        /// Brings an item by its index to view.
        /// </summary>
        /// <param name="index">The index of the item to bring to view.</param>
		public void BringIntoView( int index )
		{
			if( index < 0 )
				throw new ArgumentException( "Index of entry must be greater or equal 0." );

			BringIndexIntoView( index );
		}

        #endregion
    }
}
