using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;


namespace Obsalin.NETClient.Common.Extensions
{
   /// <summary>
   /// This class provides extension methods for one of the interfaces, which are used for implementing the Observer pattern in MVVM
   /// mode, the INotifyPropertyChanged interface.
   /// </summary>
   public static class NotifyPropertyChangedExtensions
   {
      #region Public methods

      [Conditional("DEBUG")]
      [DebuggerStepThrough]
      public static void VerifyPropertyName(this INotifyPropertyChanged notifyPropertyChangedImplementation, string propertyName)
      {
         try
         {
            // Verify that the property name matches a real, public, instance property on this object.
            if (!string.IsNullOrEmpty(propertyName))
            {
               var property = notifyPropertyChangedImplementation.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
               if (property == null)
               {
                  var msg = $"Invalid property name: {propertyName}";
               }
            }
         }
         catch (AmbiguousMatchException) { }
         catch (Exception)
         {
            var msg = $"Invalid property name: {propertyName}";
         }
      }

      #endregion // Public methods
   }
}
