using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interop.ComTypes;
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.CompilerServices;

namespace Obsalin.NETClient.Excel2016.Extensions
{
   public static class ExcelExtensions
   {
      #region Constants

      /// <summary>
      /// Prefer to assign temporary if moniker unavailable
      /// </summary>
      private const int ASSIGN_TEMPORARY = 4;

      /// <summary>
      /// Requests the moniker of the container.
      /// </summary>
      private const int WHICH_CONTAINER = 1;

      #endregion Constants

      #region IsEmbedded

      public static bool IsEmbedded(this _Workbook workbook)
      {
         try
         {
            if (workbook == null)
            {
               return false;
            }

            // Easiest *and* fastest check if not embedded because we don't have to interact with the COM server
            if (string.IsNullOrEmpty(workbook.Path))
            {
               if (workbook is IOleObject workbookAsOleObject)
               {
                  workbookAsOleObject.GetClientSite(out IOleClientSite oleClientSite);

                  if (oleClientSite != null)
                  {
                     ComHelper.Release(oleClientSite);
                     return true;
                  }

                  int result = workbookAsOleObject.GetMoniker(ASSIGN_TEMPORARY, WHICH_CONTAINER, out System.Runtime.InteropServices.ComTypes.IMoniker clientSiteMoniker);

                  if (result == NativeMethods.S_OK)
                  {
                     if (clientSiteMoniker != null)
                     {
                        ComHelper.Release(clientSiteMoniker);
                     }
                  }
                  else
                  {
                     return true;
                  }
               }

               // IOW, this is an embedded object in a MS Word or PowerPoint document
               if (workbook.Name == @"Object")
               {
                  return true;
               }
            }
         }
         catch (Exception ex)
         {
            LoggingExtensions.LogInfo(typeof(ExcelExtensions), FormattableStringFactory.Create(@"Embedded state of the workbook '{0}' is undefined because an error was thrown.", workbook?.Name), ex);
         }

         return false;
      }

      #endregion IsEmbedded
   }
}
