using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Choice of a document mask of the archive and of one or more of its index lines.
    /// Ok and Cancel close the window that holds the command bindings.
    /// </summary>
    public class IndexFieldSelectionViewModel : INotifyPropertyChanged
    {
        private DocMask _selectedDocMask;
        private bool _includeHiddenLines;

        public IndexFieldSelectionViewModel()
        {
            CommandBindings = new List<CommandBinding>
            {
                new CommandBinding(WindowCommandsBase.Ok, Ok_Executed, (s, e) => e.CanExecute = SelectedDocMask != null && SelectedIndexLines.Count > 0),
                new CommandBinding(WindowCommandsBase.Cancel, Cancel_Executed),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public List<CommandBinding> CommandBindings { get; }

        public ObservableCollection<MaskName> DocMasks { get; } = new ObservableCollection<MaskName>();

        public ObservableCollection<DocMaskLine> IndexLines { get; } = new ObservableCollection<DocMaskLine>();

        /// <summary>
        /// The lines the user marked; the view keeps it in step with its selection.
        /// </summary>
        public ObservableCollection<DocMaskLine> SelectedIndexLines { get; } = new ObservableCollection<DocMaskLine>();

        public MaskName SelectedMaskName
        {
            get { return DocMasks.FirstOrDefault(m => _selectedDocMask != null && m.id == _selectedDocMask.id); }
            set { SelectDocMask(value?.id ?? -1); }
        }

        public DocMask SelectedDocMask => _selectedDocMask;

        /// <summary>
        /// Lists the masks of the archive and selects the current one.
        /// </summary>
        /// <param name="businessLayer">Business layer with the archive connection.</param>
        /// <param name="currentDocMaskId">Mask selected first; -1 for none.</param>
        /// <param name="onlySearchMasks">True to list only the masks meant for searching.</param>
        /// <param name="includeHiddenLines">True to list hidden index lines as well.</param>
        public void Initialize(IBusinessLayer businessLayer, int currentDocMaskId, bool onlySearchMasks, bool includeHiddenLines)
        {
            BusinessLayer = businessLayer;
            _includeHiddenLines = includeHiddenLines;
            DocMasks.Clear();
            var masks = businessLayer.DataBase.IXConnection.MasterData.DocMasks;
            foreach (var maskName in masks.MaskNames.Where(m => !onlySearchMasks || m.searchMask).OrderBy(m => m.name))
            {
                DocMasks.Add(maskName);
            }
            SelectDocMask(currentDocMaskId);
        }

        private void SelectDocMask(int docMaskId)
        {
            IndexLines.Clear();
            SelectedIndexLines.Clear();
            _selectedDocMask = null;
            if (docMaskId >= 0 && DocMasks.Any(m => m.id == docMaskId))
            {
                _selectedDocMask = BusinessLayer.DataBase.IXConnection.MasterData.DocMasks.GetMask(docMaskId).Core;
                foreach (var line in (_selectedDocMask.lines ?? new DocMaskLine[0]).Where(l => _includeHiddenLines || !l.hidden))
                {
                    IndexLines.Add(line);
                }
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedMaskName)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedDocMask)));
        }

        private void Ok_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CommandTargetWindow.Close(sender, true);
        }

        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CommandTargetWindow.Close(sender, false);
        }
    }
}
