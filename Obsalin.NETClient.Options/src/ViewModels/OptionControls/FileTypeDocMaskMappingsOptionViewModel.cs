/*
 * Edits a list of file type to document mask assignments stored as the FileTypeDocMaskMappings
 * option. InitializeCore loads the document masks offered for selection and sets the group title.
 * LoadValueCore turns the stored FileDocMaskMappingItem list into row view models and then appends
 * one placeholder row for entering a new assignment. WPF routed commands exposed through
 * CommandBindings save, edit and remove rows, and saving the placeholder turns it into a real row
 * and appends a fresh placeholder. Changes to MappingItems raise NotifyValueChanged through the
 * collection subscription, and GetCurrentValues and SaveValueCore both write every row except
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Options.Common;
using EloixClient.IndexServer;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class FileTypeDocMaskMappingsOptionViewModel : OptionViewModel
    {
        #region private fields

        /// <summary>
        /// Built on the first read of CommandBindings and reused afterwards.
        /// </summary>
        private ICollection<CommandBinding> _commandBindings;
        private ObservableCollection<DocMask> _documentMasks;
        /// <summary>
        /// Rows shown in the editor; the setter moves the CollectionChanged subscription so that
        /// only the current collection reports changes.
        /// </summary>
        private ObservableCollection<FileTypeDocMaskMappingViewModel> _mappingItems;
        /// <summary>
        /// GetItemToProcess falls back to this index when the command source has no row as its
        /// DataContext. RemoveAssignment_Executed uses it to restore the selection after a removal.
        /// </summary>
        private int _selectedMappingIndex;
        #endregion

        #region ctor

        public FileTypeDocMaskMappingsOptionViewModel()
        {
            DocumentMasks = new ObservableCollection<DocMask>();
            MappingItems = new ObservableCollection<FileTypeDocMaskMappingViewModel>();
        }

        #endregion

        #region public properties

        public ICollection<CommandBinding> CommandBindings
        {
            get
            {
                // The same list instance is returned on later reads, so the three bindings are
                // created only once.
                if (_commandBindings != null)
                    return _commandBindings;

                _commandBindings = new List<CommandBinding>();
                // Each command is paired with its CanExecute and Executed handlers defined below.
                _commandBindings.Add(new CommandBinding(FileTypeDocumentMaskAssignmentCommands.SaveAssignment, SaveAssignment_Executed, SaveAssignment_CanExecute));
                _commandBindings.Add(new CommandBinding(FileTypeDocumentMaskAssignmentCommands.RemoveAssignment, RemoveAssignment_Executed, RemoveAssignment_CanExecute));
                _commandBindings.Add(new CommandBinding(FileTypeDocumentMaskAssignmentCommands.EditAssignment, EditAssignment_Executed, EditAssignment_CanExecute));
                return _commandBindings;
            }
        }

        public ObservableCollection<DocMask> DocumentMasks
        {
            get
            {
                return _documentMasks;
            }
            set
            {
                if (_documentMasks == value)
                    return;
                _documentMasks = value;
                OnPropertyChanged("DocumentMasks");
            }
        }

        public ObservableCollection<FileTypeDocMaskMappingViewModel> MappingItems
        {
            get
            {
                return _mappingItems;
            }
            set
            {
                if (_mappingItems == value)
                    return;
                // Unsubscribing the old collection stops changes to a replaced collection from
                // raising NotifyValueChanged here.
                if (_mappingItems != null)
                {
                    _mappingItems.CollectionChanged -= MappingItemsOnCollectionChanged;
                }
                _mappingItems = value;
                if (_mappingItems != null)
                {
                    _mappingItems.CollectionChanged += MappingItemsOnCollectionChanged;
                }
                OnPropertyChanged("MappingItems");
            }
        }

        public int SelectedMappingIndex
        {
            get
            {
                return _selectedMappingIndex;
            }
            set
            {
                if (_selectedMappingIndex == value)
                    return;
                _selectedMappingIndex = value;
                OnPropertyChanged("SelectedMappingIndex");
            }
        }
        #endregion

        #region protected properties

        protected IDataBase DataBaseLayer
        {
            get
            {
                // Returns null, rather than throwing, when no business layer is set.
                if (BusinessLayer == null)
                    return null;
                return BusinessLayer.DataBase;
            }
        }
        #endregion

        #region public methods
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            // Deletes the whole mapping list stored for UserId.
            dataBase.DeleteOptionValue(ObsalinOptions.FileTypeDocMaskMappings, UserId);
        }

        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            // Collects the MappingItem of each non-placeholder row in display order. The single
            // yielded pair carries that list, which may be empty.
            List<FileDocMaskMappingItem> mappingItemsToSave = new List<FileDocMaskMappingItem>();
            foreach (FileTypeDocMaskMappingViewModel item in MappingItems)
            {
                if (!item.IsPlaceholder)
                {
                    mappingItemsToSave.Add(item.MappingItem);
                }
            }
            yield return new OptionValuePair(ObsalinOptions.FileTypeDocMaskMappings, mappingItemsToSave);
        }
        #endregion

        #region protected methods

        protected override void InitializeCore()
        {
            // If IsUserAGroup is true and a current user exists, masks are loaded for the current
            // user's id; otherwise they are loaded for UserId.
            int userId = (!IsUserAGroup() || BusinessLayer.UserService?.CurrentUser == null)
                ? UserId
                : BusinessLayer.UserService.CurrentUser.id;
#pragma warning disable 0612
            DocumentMasks = BusinessLayer.ArchiveServices.LoadDocMasks(true, false, false, userId).Result;
#pragma warning restore 0612
            IPredefinedOptionDescriptor newOptionDescriptor = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.FileTypeDocMaskMappings);
            if (newOptionDescriptor == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.FileTypeDocMaskMappings));
            GroupTitle = newOptionDescriptor.OptionTitle;
        }


        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue result = provider.GetExtendedOptValue(ObsalinOptions.FileTypeDocMaskMappings, false, userId);
            // The stored value must be an IList<FileDocMaskMappingItem> or null. A null value
            // leaves MappingItems unchanged before the placeholder is appended.
            IList<FileDocMaskMappingItem> mappingItems = (IList<FileDocMaskMappingItem>)result.Value;
            if (mappingItems != null)
            {
                SetMappingItems(mappingItems);
            }
            // This trailing placeholder is the entry row for new assignments, and
            // SaveAssignment_Executed turns it into a real row.
            MappingItems.Add(new FileTypeDocMaskMappingViewModel());
            return result;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // Filters the same way as GetCurrentValues, so placeholder rows are never persisted.
            List<FileDocMaskMappingItem> mappingItemsToSave = new List<FileDocMaskMappingItem>();
            foreach (FileTypeDocMaskMappingViewModel item in MappingItems)
            {
                if (!item.IsPlaceholder)
                {
                    mappingItemsToSave.Add(item.MappingItem);
                }
            }
            provider.SetValue(ObsalinOptions.FileTypeDocMaskMappings, mappingItemsToSave, UserId);
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            IPredefinedOptionDescriptor metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.FileTypeDocMaskMappings);
            return metaData.Search(text);
        }
        #endregion

        #region public methods

        public void SetMappingItems(IEnumerable<FileDocMaskMappingItem> mappingItems)
        {
            // Replaces all rows. Clear and each Add raise CollectionChanged and therefore
            // NotifyValueChanged. No placeholder is added here.
            MappingItems.Clear();
            foreach (FileDocMaskMappingItem mappingItem in mappingItems)
            {
                MappingItems.Add(new FileTypeDocMaskMappingViewModel(mappingItem));
            }
        }
        #endregion

        #region Command handling methods

        /// <summary>
        /// Returns true and shows an information message when another non-placeholder row already
        /// maps the same file type. The row being saved is excluded, so saving it again with its
        /// own type is not a conflict.
        /// </summary>
        protected virtual bool CheckMultipleAssignmentsToFileType(string fileType, FileTypeDocMaskMappingViewModel viewModel)
        {
            foreach (FileTypeDocMaskMappingViewModel item in MappingItems)
            {
                if (!item.IsPlaceholder && item.MappingItem.FileType.Equals(fileType) && item != viewModel)
                {
                    CustomMessageBoxWindow.Show(Messages.InfoMessage_Title, Messages.AssignmentAlreadyExists, Messages.Message_FileTypeAlreadyAssigned, MessageBoxImage.Asterisk);
                    return true;
                }
            }
            return false;
        }

        protected virtual void EditAssignment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
            if (itemToProcess != null)
            {
                // Editing is offered only for a row that is not already being edited. When no row
                // is found, CanExecute keeps its default of false.
                e.CanExecute = !itemToProcess.IsEditing;
            }
        }

        protected virtual void EditAssignment_Executed(object sender, ExecutedRoutedEventArgs e)
        {
			FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
			if (itemToProcess != null)
            {
                itemToProcess.IsEditing = true;
            }
        }

        /// <summary>
        /// Prefers the row bound to the element that raised the command, so a control inside a row
        /// acts on that row even when another row is selected. Otherwise it uses
        /// SelectedMappingIndex, and returns null when that index is out of range, for example -1
        /// when nothing is selected.
        /// </summary>
        protected FileTypeDocMaskMappingViewModel GetItemToProcess(RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                FileTypeDocMaskMappingViewModel formatEntry = ((FrameworkElement)e.OriginalSource).DataContext as FileTypeDocMaskMappingViewModel;
                if (formatEntry != null)
                    return formatEntry;
            }
            if (SelectedMappingIndex >= 0 && SelectedMappingIndex < MappingItems.Count)
            {
                return MappingItems[SelectedMappingIndex];
            }
            return null;
        }

        protected virtual void RemoveAssignment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
            if (itemToProcess != null)
            {
                // The placeholder row cannot be removed, because it is the entry row for new
                // assignments.
                e.CanExecute = !itemToProcess.IsPlaceholder;
                return;
            }
            e.CanExecute = false;
        }

        protected virtual void RemoveAssignment_Executed(object source, ExecutedRoutedEventArgs e)
        {
			FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
			try
            {
                if (itemToProcess != null)
                {
                    // The selected index is captured before Remove and restored afterwards only if
                    // it is still in range. For example, with 4 rows and index 2 selected, 3 rows
                    // remain and index 2 is restored. With index 3 selected, it is not restored.
                    itemToProcess.Reset();
                    int selectedIndex = SelectedMappingIndex;
                    MappingItems.Remove(itemToProcess);
                    NotifyValueChanged();
                    if (selectedIndex < MappingItems.Count)
                    {
                        SelectedMappingIndex = selectedIndex;
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures here are logged only and not shown to the user.
                this.LogError("A file type to document mask mapping couldn't be deleted.", exc);
            }
        }

        protected virtual void SaveAssignment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
			if (itemToProcess != null)
			{
				// Saving is allowed only while the row reports no validation error.
				e.CanExecute = string.IsNullOrEmpty(itemToProcess.Error);
				return;
			}
			e.CanExecute = false;
        }



		protected virtual void SaveAssignment_Executed(object source, ExecutedRoutedEventArgs e)
        {
			FileTypeDocMaskMappingViewModel itemToProcess = GetItemToProcess(e);
			try
            {
                // Error is checked again here, so a row with a validation error is not saved
                // through this path.
                if (itemToProcess != null && string.IsNullOrEmpty(itemToProcess.Error))
                {
				FileDocMaskMappingItem mappingItem;
                    // Normalises the file type: null becomes empty, then the text is lowercased
                    // and leading dots are removed, so ".PDF" and "..pdf" both become "pdf".
                    string fileType = (itemToProcess.FileType ?? "");
                    fileType = fileType.ToLower().TrimStart('.');
                    // A duplicate stops the save after the message is shown, and the row keeps its
                    // edits.
                    if (CheckMultipleAssignmentsToFileType(fileType, itemToProcess))
                    {
                        return;
                    }
                    // A placeholder gets a new mapping item built from the normalised type and the
                    // chosen mask, and becomes a real row. A new placeholder is then appended so
                    // there is again an entry row at the end.
                    if (itemToProcess.IsPlaceholder)
                    {
                        mappingItem = new FileDocMaskMappingItem(fileType, itemToProcess.DocMask);
                        itemToProcess.MappingItem = mappingItem;
                        itemToProcess.IsPlaceholder = false;

                        MappingItems.Add(new FileTypeDocMaskMappingViewModel());
                    }
                    else
                    {
                        // An existing, non-placeholder row is committed through its own Save
                        // method.
                        itemToProcess.Save();
                        NotifyValueChanged();
                    }
                    NotifyValueChanged();
                }
            }
            catch (Exception exc)
            {
                this.LogError("Couldn't add a new file type to document mask mapping.", exc);
                // Unlike removal, a failed save is both logged and shown to the user.
                CustomMessageBoxWindow.Show(Messages.InfoMessage_Title, Messages.AddingFailed, Messages.Exception_AddingNewFileDocMaskAssignment, MessageBoxImage.Hand);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Any add, remove, replace, move or reset of MappingItems marks the option value as
        /// changed.
        /// </summary>
        private void MappingItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyValueChanged();
        }
        #endregion
    }
}
