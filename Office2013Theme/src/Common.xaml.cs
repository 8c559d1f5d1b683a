/*
 * Code-behind for a XAML resource dictionary; its constructor loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Office2013Theme
{
    public partial class Common : ResourceDictionary
    {
        public Common()
        {
            this.InitializeComponent();
        }
    }
}
