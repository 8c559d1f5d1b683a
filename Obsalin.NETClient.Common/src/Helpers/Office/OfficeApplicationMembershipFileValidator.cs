/*
 * Sorts files into Office applications by their file name extension alone, using four static
 * lists. FileCanBeOpenedBy lower-cases the extension, drops its dot and ORs together the flag of
 * every list that contains it, giving Unknown when no list does. CanOpenFile instead reports
 * whether any application flag set in the given value has a list containing the extension. The
 * lists share no entries, so an extension matches at most one application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Obsalin.NETClient.Common.Helpers.Office
{
    public static class OfficeApplicationMembershipFileValidator
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private static IList<string> _excelExtensions = new List<string>
        {
            "xls",
            "xlsx",
            "xar",
            "xl",
            "xla",
            "xlam",
            "xlb",
            "xlc",
            "xll",
            "xlm",
            "xlsb",
            "xlsm",
            "xlt",
            "xltm",
            "xltx",
            "xlw",
            "csv"
        };

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private static IList<string> _wordExensions = new List<string>
        {
            "ad",
            "cnv",
            "doc",
            "docm",
            "docx",
            "dot",
            "dotm",
            "dotx",
            "svd",
            "wbk",
            "wll"
        };

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private static IList<string> _powerPointExtensions = new List<string>
        {
            "pa",
            "pot",
            "potm",
            "potx",
            "ppa",
            "ppam",
            "pps",
            "ppsm",
            "ppsx",
            "ppt",
            "pptm",
            "pptx",
            "sldm",
            "sldx"
        };

        private static IList<string> _outlookExtension = new List<string>
        {
            "msg"
        };

        /// <summary>
        /// These properties expose the same list instances the methods read, so entries added or
        /// removed through them change every later classification.
        /// </summary>
        public static IList<string> WordExtensions => _wordExensions;
        public static IList<string> ExcelExtensions => _excelExtensions;
        public static IList<string> PowerPointExtensions => _powerPointExtensions;
        public static IList<string> OutlookExtension => _outlookExtension;

        /// <summary>
        /// Declared as an extension method, so it can also be called as
        /// filename.FileCanBeOpenedBy().
        /// </summary>
        public static OfficeApplication FileCanBeOpenedBy(this string filename)
        {
            // FileInfo throws on a null or empty path before any lookup. Only the extension of the
            // name is used, and the file need not exist.
            var file = new FileInfo(filename);
            var application = OfficeApplication.Unknown;

            // For example, "Report.DOCX" gives "docx", which only the Word list contains, so the
            // result is Word. A name without an extension gives "" and stays Unknown.
            var extension = file.Extension.TrimStart('.').ToLower();
            var extensionContains = new List<OfficeApplication>();

            if (_wordExensions.Contains(extension))
                extensionContains.Add(OfficeApplication.Word);

            if (_excelExtensions.Contains(extension))
                extensionContains.Add(OfficeApplication.Excel);

            if (_powerPointExtensions.Contains(extension))
                extensionContains.Add(OfficeApplication.PowerPoint);

            if (_outlookExtension.Contains(extension))
                extensionContains.Add(OfficeApplication.Outlook);

            // With no match, application keeps its initial Unknown value.
            if (extensionContains.Count > 0)
                foreach (var officeApplication in extensionContains)
                    application |= officeApplication;

            return application;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public static bool CanOpenFile(string filename, OfficeApplication application)
        {
            var file = new FileInfo(filename);
            var extension = file.Extension.TrimStart('.').ToLower();
            // For example, "sheet.csv" with Word | Excel returns true through the Excel test, but
            // with Word alone it returns false.
            var toReturn = ((application.HasFlag(OfficeApplication.Word) && _wordExensions.Contains(extension)) ||
                            (application.HasFlag(OfficeApplication.Excel) && _excelExtensions.Contains(extension)) ||
                            (application.HasFlag(OfficeApplication.PowerPoint) && _powerPointExtensions.Contains(extension)) ||
                            (application.HasFlag(OfficeApplication.Outlook) && _outlookExtension.Contains(extension)));

            return toReturn;
        }
    }
}
