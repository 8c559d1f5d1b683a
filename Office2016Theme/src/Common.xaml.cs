/*
 * Code-behind that loads this resource dictionary's XAML when it is constructed.
 */
using System.Windows;

namespace Office2016Theme
{
    public partial class Common : ResourceDictionary
    {
        public Common()
        {
            InitializeComponent();
        }
    }
}
