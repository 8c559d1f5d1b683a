/*
 * Adds search filters to the active direct search for index fields that the user picks. The
 * constructor sets the filter type to IndexField. AddUIFilter first takes a document mask preset
 * from the current mask filter. It then shows a modal window for choosing a mask and index fields,
 * and turns each chosen field into one UI filter on the search view model.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Add a filter by index field function.
    /// </summary>
    public class AddFilterIndexFieldFunction : AbstractAddFilterFunction
    {
        #region Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("DA95E1BA-0B61-4752-9630-D639088BA1B1");

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AddFilterIndexFieldFunction"/> class.
        /// </summary>
        public AddFilterIndexFieldFunction()
        {
            // The SearchFilterType set here is the type passed with every filter added in
            // AddUIFilter.
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.SearchDialogAddIndexField;
            Name = Messages.ScreenTip_SearchFilter_IndexField;
            GUID = FUNCTION_GUID;
            ToolTip = Messages.ToolTip_SearchFilter_IndexField;
            Command = SearchCommands.FilterIndexFieldTerm;
            SearchFilterType = DirectSearchFilterType.IndexField;
        }

        #endregion

        #region Properties       

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public override ImageSource Icon
        {
            // On the first read, while the icon field is null, the image is assigned through the
            // Icon setter and returned.
            get { return icon ?? (Icon = StaticData.Images.SuchtoolsIndexfeld16); }
        }

        #endregion

        #region Methods   

        /// <summary>
        /// Adds IndexField filter to UI
        /// </summary>
        /// <param name="dataProvider"></param>
        protected override void AddUIFilter(IFunctionExecutionDataProvider dataProvider)
        {
            // The value -1 is kept when there is no active direct search or no mask filter, and it
            // is passed to the selection view model in place of a mask id.
            int currentDocMaskID = -1;

            var activeDirectSearchViewModel = dataProvider.SearchViewModel.ActiveDirectSearch;

            if (activeDirectSearchViewModel != null)
            {
                // Term filters are refreshed before the mask filter is read from the filter
                // dictionary.
                activeDirectSearchViewModel.UpdateTermFilters();

                var maskSearchFilter = activeDirectSearchViewModel.SearchFilterDictionary[DirectSearchFilterType.DocumentMask] as MaskSearchFilter;
                if (maskSearchFilter != null)
                {
                    // Only the id from the first active mask filter is used as the preset, even
                    // when several mask filters are active.
                    currentDocMaskID = maskSearchFilter.GetDocMaskIdOfFirstActiveFilter();
                }
            }

            var indexFieldSelectionViewModel = new IndexFieldSelectionViewModel();
            indexFieldSelectionViewModel.Initialize(FunctionExecutionDataProvider.BusinessLayer, currentDocMaskID, false, false);

            var docMaskAndIndexFieldSelectionWindow = new DocMaskAndIndexFieldSelectionWindow
            {
                DataContext = indexFieldSelectionViewModel
            };

            // The window is registered only when the window state manager exists and is
            // initialized; a null manager fails the property pattern.
            if (dataProvider.BusinessLayer.WindowStateManager is { IsInitialized: true })
            {
                dataProvider.BusinessLayer.WindowStateManager.Register(docMaskAndIndexFieldSelectionWindow);
            }
            
            Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(docMaskAndIndexFieldSelectionWindow);
            
            // ShowDialog returns false or null when the window is not confirmed, and only true
            // goes on to add filters.
            bool? dialogResult = docMaskAndIndexFieldSelectionWindow.ShowDialog();
            if (dialogResult == true)
            {
                // Without a selected mask or a collection of lines, nothing is added, even after
                // the window is confirmed.
                if (indexFieldSelectionViewModel.SelectedDocMask != null && indexFieldSelectionViewModel.SelectedIndexLines != null)
                {
                    foreach (var line in indexFieldSelectionViewModel.SelectedIndexLines)
                    {
                        if (line != null)
                        {
                            // Each non-null line gets its own parameter string built from the mask
                            // and the line, so selecting three fields adds three separate filters
                            // of the same type.
                            string masklineParameter = IndexFieldSearchFilter.GetParameterRepresentationForDocMaskAndLine(indexFieldSelectionViewModel.SelectedDocMask, line);
                            dataProvider.SearchViewModel.AddUIFilter(SearchFilterType, masklineParameter);
                        }
                    }
                }           
            }
        }

        #endregion
    }
}
