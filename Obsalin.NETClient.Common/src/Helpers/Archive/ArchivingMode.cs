/*
 * Pairs a display name with an IXArchivingMode value, both passed once to the constructor; after
 * that, only this class or a subclass can reassign them through the protected setters.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    public class ArchivingMode : INotifyPropertyChanged
    {
        public ArchivingMode(string name, IXArchivingMode type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; protected set; }

        public IXArchivingMode Type { get; protected set; }

        #region INotifyPropertyChanged Members

        /// <summary>
        ///     Se produit lorsque la valeur d'une propriété est modifiée.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
