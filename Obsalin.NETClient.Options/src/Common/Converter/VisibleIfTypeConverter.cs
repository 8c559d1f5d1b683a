namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converts any reference type value to <see cref="Visibility"/>.
    /// The converter parameter is interpreted as expected type. If the given value matches the type, <see cref="Visibility.Visible"/> is returned.
    /// Otherwise <see cref="Visibility.Collapsed"/> is returned.
    /// </summary>
    /// <example>
    /// The following shows how to use the converter to show an UIElement only in special contexts.
    /// <code>
    /// <ComboBox Width="150" HorizontalAlignment="Left"
    ///           VerticalAlignment="Center" ItemsSource="{Binding MyCollection}" 
    ///           SelectedItem="{Binding SelectedItem}"
    ///           Visibility="{Binding SelectedItem, Converter={StaticResource VisibleIfTypeConverter}, ConverterParameter={x:Type model:MyType}}" >
    ///     <ComboBox.ItemTemplate>
    ///         <DataTemplate>
    ///             <StackPanel>
    ///                 <TextBlock Text="{Binding Name}" />
    ///                 <StackPanel Visibility="{Binding ., Converter={StaticResource VisibleIfTypeConverter}, ConverterParameter={x:Type model:MyType}}">
    ///                     <Border Background="Red" BorderBrush="Black" BorderThickness="2" Height="5" Width="5" />
    ///                 </StackPanel>
    ///             </StackPanel>
    ///         </DataTemplate>
    ///     </ComboBox.ItemTemplate>
    /// </ComboBox>
    /// </code>
    ///     In the example each combo box item of type <c>model:MyType</c> displays a colored rectangle of size 5x5.
    /// </example>
    [ValueConversion(typeof(object), typeof(Visibility))]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class VisibleIfTypeConverter : IValueConverter
    {
        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type expectedType = parameter as Type;

            if (expectedType != null && value != null)
            {
                return expectedType.IsInstanceOfType(value) ? Visibility.Visible : Visibility.Collapsed;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
