using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// View model of one option (or a few options edited together) of a user or option group.
    /// </summary>
    public interface IOptionViewModel : INotifyPropertyChanged, IDisposable
    {
        bool IsDisposed { get; }

        bool IsInitialized { get; }

        int UserId { get; }

        /// <summary>
        /// Gets the title of the group the option is shown in.
        /// </summary>
        string GroupTitle { get; }

        /// <summary>
        /// Gets whether the value was changed since it was loaded or saved.
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// Gets the name of the table the loaded value comes from.
        /// </summary>
        string OptionSourceText { get; }

        /// <summary>
        /// Gets whether the loaded value is set for the user or group itself (and can be deleted to inherit it).
        /// </summary>
        bool IsDeletable { get; }

        bool OnlyEditableForCurrentUser { get; }

        event EventHandler ValueChanged;

        void Initialize(IBusinessLayer businessLayer, int userId);

        void LoadFrom(IBasicOptionsValueProvider provider);

        void Save(IOptionsValueProvider provider);

        void Delete(IOptionValuesDataBase dataBase);

        bool SearchText(IOptionsMetaDataBase dataBase, string text);

        IEnumerable<OptionValuePair> GetCurrentValues();
    }
}
