using System;
using System.Linq;
using System.Reflection;

namespace Obsalin.NETClient.Common.Extensions
{
   public static class AssemblyExtensions
   {
      /// <summary>
      /// Returns the types of the assembly that can be loaded; types whose dependencies are missing are left out.
      /// </summary>
      public static Type[] GetLoadableTypes(this Assembly assembly)
      {
         if (assembly == null)
         {
            throw new ArgumentNullException(nameof(assembly));
         }

         try
         {
            return assembly.GetTypes();
         }
         catch (ReflectionTypeLoadException exception)
         {
            return exception.Types.Where(t => t != null).ToArray();
         }
      }
   }
}
