/*
 * Grid column provider that makes one column per search index field, with the count taken from the
 * options entry passed to the base class. Each cell is a TextBlock bound one-way to the row's Core
 * value through FWSordToIndexFieldValueConverter, with the field index as converter parameter.
 * Each column is also registered with SettingsObserver under a prefix-plus-index ID and its
 * display name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.CustomListView.View;
using Obsalin.NETClient.Controls.Settings;
using Obsalin.NETClient.Controls.Settings.Observer;
using Messages = Obsalin.NETClient.StaticData.Messages;

namespace Obsalin.NETClient.Controls.Common.Provider
{
    public class SearchIndexFieldColumnProvider : OptionDynamicColumnProviderBase
    {

        public SearchIndexFieldColumnProvider() : base(ObsalinOptions.ELOOPTION_NUMBER_SEARCHINDEXFIELDS)
        {
            
        }

        /// <summary>
        /// i is zero-based, but the header, tooltip and setting name show i + 1. Index 2 therefore
        /// formats Messages.SearchIndexField with 3, while ObjectPropertyName becomes "#2" and the
        /// ID ends in 2.
        /// </summary>
        protected override SfgColumn MakeColumn(int i)
        {
            string columnName = string.Format(Messages.SearchIndexField, i + 1);
            var template = CreateNewCellTemplate(i);
            SfgColumn col = new SfgColumn()
            {
                ColumnName = columnName,
                ColumnToolTip = columnName,
                Width = 100,
                Content = columnName,
                ObjectPropertyName = "#" + i,
                IsFilterable = true,
                IsSortable = true,
                IsGroupable=true,
                CellTemplate = template
            };
            // The "#" property prefix and this ID prefix keep these columns apart from the
            // priority-field columns, which use "!" and their own prefix for the same indexes.
            SettingsObserver.SetID(col, ObserverIDsCommonBase.SearchIndexFieldsColumnPrefix + i);
            SettingsObserver.SetSettingName(col, columnName);
            return col;
        }

        protected DataTemplate CreateNewCellTemplate(int i)
        {
            // The template is built in code with FrameworkElementFactory, and each cell gets its
            // own TextBlock from it.
            FrameworkElementFactory itemTemplateFactory=new FrameworkElementFactory(typeof (TextBlock));
            itemTemplateFactory.SetBinding(TextBlock.TextProperty, new Binding("Core")
                { 
                    Converter = new FWSordToIndexFieldValueConverter(), 
                    ConverterParameter = i, 
                    Mode = BindingMode.OneWay 
                });
            // ForegroundBinding comes from the base class. When it is null, the TextBlock keeps
            // its default foreground.
            if (ForegroundBinding != null)
            {
                itemTemplateFactory.SetBinding(TextBlock.ForegroundProperty, ForegroundBinding);
            }
            DataTemplate itemTemplate=new DataTemplate{VisualTree=itemTemplateFactory};
            return itemTemplate;
        }
    }
}
