/*
 * Code-behind that loads this resource dictionary's XAML when it is constructed.
 */
using System.Windows;

namespace Office2010Theme
{
    public partial class Common : ResourceDictionary
    {
        public Common()
        {
            InitializeComponent();
        }
    }
}
