/*
 * Gives every object extension methods to write debug, info and error entries, each taking a plain
 * message or a FormattableString plus an optional exception. Each method rejects a null instance
 * with ArgumentNullException. It then gets a logger through GetLogger and writes to it inside a
 * try block that discards any exception, so logging failures never reach the caller. GetLogger
 * picks the logger's type: a Type argument is used as is, and any other object supplies its
 * runtime type.
 */
using System;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Services;

namespace Obsalin.NETClient.Common.Extensions
{
   /// <summary>
   /// This class provides extension method for easier access to log4net functionality.
   /// </summary>
   public static class LoggingExtensions
   {
      public static void LogDebug(this object instance, object message, Exception exception = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         // Failures from the service lookup or from the logger itself are swallowed here; only the
         // null check above can throw.
         try
         {
            var logger = GetLogger(instance);
            logger.Debug(message, exception);
         }
         catch (Exception) { }
      }

      /// <summary>
      /// Follows the same flow as the object overload, passing the FormattableString straight to
      /// the logger's Debug.
      /// </summary>
      public static void LogDebug(this object instance, FormattableString message, Exception exception = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         try
         {
            var logger = GetLogger(instance);
            logger.Debug(message, exception);
         }
         catch (Exception) { }
      }

      public static void LogError(this object instance, object messageStatement, Exception exObj = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         try
         {
            var logger = GetLogger(instance);
            logger.Error(messageStatement, exObj);
         }
         catch (Exception) { }
      }

      public static void LogError(this object instance, FormattableString message, Exception exception = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         try
         {
            var logger = GetLogger(instance);
            logger.Error(message, exception);
         }
         catch (Exception) { }
      }

      public static void LogInfo(this object instance, object message, Exception exception = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         try
         {
            var logger = GetLogger(instance);
            logger.Info(message, exception);
         }
         catch (Exception) { }
      }

      public static void LogInfo(this object instance, FormattableString message, Exception exception = null)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         try
         {
            var logger = GetLogger(instance);
            logger.Info(message, exception);
         }
         catch (Exception) { }
      }

      private static ILogEx GetLogger(object instance)
      {
         if (instance == null)
         {
            throw new ArgumentNullException("instance");
         }

         Type obj;
         // Passing a Type, as in typeof(Foo).LogInfo(...), logs under Foo rather than under the
         // runtime type of the Type object, which lets static code log without an instance.
         if (instance is Type)
         {
            obj = (Type)instance;
         }
         else
         {
            obj = instance.GetType();
         }

         // EnsureLogger on the shared logging service runs on every log call, with
         // typeof(LoggingExtensions) as its second argument.
         var logger = CommonServiceManager.Instance.LoggingService.EnsureLogger(obj, typeof(LoggingExtensions));
         return logger;
      }
   }
}
