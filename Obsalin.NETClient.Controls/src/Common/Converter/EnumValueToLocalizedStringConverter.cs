/*
 * Converts enum values, or collections of them, into localised strings and back. The key is the
 * enum type name, an underscore, then the value name. Each key is looked up in a ResourceManager,
 * or, when none is available, in the application resources. The manager can come from the bindable
 * ResourceManager property or from the converter parameter, and a manager given in the parameter
 * wins. The reverse direction scans every value of the enum until one localises to the given text
 * exactly.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Resources;
using System.Collections.Generic;
using System.Collections;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Derives from DependencyObject so that ResourceManager can be set through a binding.
    /// </summary>
    public class EnumValueToLocalizedStringConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Typed as object so any bound value can be assigned; the value is used only when it is a
        /// ResourceManager.
        /// </summary>
        public static readonly DependencyProperty ResourceManagerProperty = DependencyProperty.Register("ResourceManager", typeof(object), typeof(EnumValueToLocalizedStringConverter), new PropertyMetadata(null));

        public object ResourceManager
        {
            get
            {
                return GetValue(ResourceManagerProperty);
            }
            set
            {
                SetValue(ResourceManagerProperty, value);
            }
        }

        /// <summary>
        /// An enum gives one string; any other IEnumerable gives a List&lt;string&gt; with one
        /// entry per item. Any other value, or an exception, gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnValue = null;
            try
            {
                ResourceManager resourceManager = null;
                // DependencyObject values may only be read on the owning thread. Off that thread
                // the property is skipped, and the lookup falls back to the parameter or the
                // application resources.
                if (CheckAccess()) // only when thread has access the resource manager can be accessed.
                    resourceManager = ResourceManager as ResourceManager;

                if (parameter is object[])
                {
                    object[] parameters = parameter as object[];
                    // An array parameter must hold at least two elements, with the manager at
                    // index 1. A shorter array throws, the error is logged, and null is returned.
                    resourceManager = parameters[1] as ResourceManager;
                }
                else if (parameter is ResourceManager)
                    resourceManager = parameter as ResourceManager;


                if (value != null && value.GetType().IsEnum)
                    returnValue = EnumValueToLocalizedString(value, resourceManager);
                else if (value is System.Collections.IEnumerable)
                {
                    var enumerable = value as System.Collections.IEnumerable;
                    List<string> localizedFields = new List<string>();
                    foreach (var enumItem in enumerable)
                    {
                        localizedFields.Add(EnumValueToLocalizedString(enumItem, resourceManager));
                    }
                    returnValue = localizedFields;
                }
            }
            catch (Exception ex)
            {
                this.LogDebug("An error occured while converting enum value to localized string. ", ex);
            }

            return returnValue;
        }

        /// <summary>
        /// The parameter may be an object[] holding the enum Type at index 0 and the manager at
        /// index 1, a Type alone, or a ResourceManager alone. A Type given in the parameter
        /// replaces the binding's target type. A string gives one enum value and a collection gives
        /// a List&lt;object&gt;; in any other case the result is null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnValue = null;

            ResourceManager resourceManager = ResourceManager as ResourceManager;
            if (parameter is object[])
            {
                object[] parameters = parameter as object[];
                targetType = parameters[0] as Type;
                resourceManager = parameters[1] as ResourceManager;
            }
            else if (parameter is Type)
            {
                targetType = parameter as Type;
            }
            else if (parameter is ResourceManager)
                resourceManager = parameter as ResourceManager;


            if (value is string && targetType != null && targetType.IsEnum)
            {
                returnValue = LocalizedStringToEnumValue(value as string, resourceManager, targetType);
            }
            else if (value is System.Collections.IEnumerable && targetType != null && targetType.IsEnum)
            {
                var enumerable = value as System.Collections.IEnumerable;
                List<object> localizedFields = new List<object>();
                foreach (var enumItem in enumerable)
                {
                    localizedFields.Add(LocalizedStringToEnumValue(enumItem as string, resourceManager, targetType));
                }
                returnValue = localizedFields;
            }

            return returnValue;
        }

        protected virtual string EnumValueToLocalizedString(object value, ResourceManager resourceManager)
        {
            string stringValue = String.Empty;

            // For example, the value Red of an enum named Color gives the key "Color_Red". A
            // missing entry gives an empty string.
            string key = value.GetType().Name + "_" + value;
            if (resourceManager != null)
                stringValue = (resourceManager.GetString(key)) ?? String.Empty;
            else
                stringValue = (Application.Current.TryFindResource(key) as string) ?? String.Empty;

            return stringValue;
        }

        /// <summary>
        /// Returns null when enumType is not an enum, or when an exception is logged.
        /// </summary>
        protected virtual object LocalizedStringToEnumValue(string localizedString, ResourceManager resourceManager, Type enumType)
        {
            if (enumType == null || !enumType.IsEnum)
                return null;
            try
            {
                // If the text is empty or matches no value, the result is the enum value with
                // number 0, even if no such member is declared.
                object returnValue = Enum.ToObject(enumType, 0);
                if (!String.IsNullOrEmpty(localizedString))
                {
                    foreach (var val in Enum.GetValues(enumType))
                    {
                        string key = enumType.Name + "_" + val;
                        string stringValue = string.Empty;
                        if (resourceManager != null)
                            stringValue = (resourceManager.GetString(key));
                        else
                            stringValue = (Application.Current.TryFindResource(key) as string) ?? String.Empty;

                        // This is an exact, case-sensitive match, and the first matching value in
                        // Enum.GetValues order wins.
                        if (localizedString == stringValue)
                        {
                            returnValue = val;
                            break;
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                this.LogDebug("An error occured while converting a localized string to an enum value. ", ex);
            }
            return null;
        }
    }
}
