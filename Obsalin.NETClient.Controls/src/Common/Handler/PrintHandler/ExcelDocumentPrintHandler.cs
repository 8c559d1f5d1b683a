using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler
{
	/// <summary>
	/// Model an helper class that provides methods for printing Excel workbooks.
	/// To print Excel workbooks the Microsoft Excel software must be installed.
	/// </summary>
	public class ExcelDocumentPrintHandler: PrintHandlerBase
    {
        #region **Fields & Properties

        /// <summary>
        /// The name of the Excel process.
        /// </summary>
        protected const string EXCEL_PROCESS_NAME = "EXCEL";

        /// <summary>
        /// The program identifier of the Excel application.
        /// </summary>
        protected const string EXCEL_PROG_ID = "Excel.Application";

        /// <summary>
        /// Holds the supporting file types.
        /// </summary>
        protected string[] supportingFilesTypes = { ".xlsx", ".xls", ".xlsm", ".xlsb", ".csv" };

        #endregion

        #region **Ctor/Dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelDocumentPrintHandler"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// If the parameter <paramref name="businessLayer"/> is null.
        /// </exception>
        public ExcelDocumentPrintHandler( IBusinessLayer businessLayer )
            : base( businessLayer )
        {
            // nothing to do here
        }

        #endregion

        #region **Interface IPrintHandler

        /// <summary>
        /// Tells if a given file can be printed by this handler instance.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <returns>If the file can be printed or not.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter<paramref name="file"/> is either null or empty.
        /// </exception>
        public override bool CanPrint( string file )
        {
            return CanPrintExcelDocument( file );
        }

        /// <summary>
        /// Prints a file that is associated with this handler.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        public override void Print( string file )
        {
            BeginPrintingExcelDocument( file );
        }

        #endregion

        #region **Protected Methods

        /// <summary>
        /// Tells if a given file can be printed by this handler instance.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <returns>If the file can be printed or not.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        protected virtual bool CanPrintExcelDocument( string file )
        {
            var supportsWordPrinting = RegistryUtils.IsApplicationInstalledWithProgID( EXCEL_PROG_ID ); ;

            var fileExists =  !string.IsNullOrEmpty( file ) && File.Exists( file );
            var supportedFileFormat = false;
            try
            {
                if ( supportsWordPrinting && fileExists)
                {
                    var extension = Path.GetExtension( file );                    
                    foreach (var supportingFilesType in supportingFilesTypes)
                    {
                        if (!string.IsNullOrEmpty(extension) && string.Compare(supportingFilesType, extension, true, CultureInfo.InvariantCulture) == 0)
                        {
                            supportedFileFormat = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError( "An error occured while checking if a file can be printed.", ex );
            }
            return supportedFileFormat;
        }

        /// <summary>
        /// Begins the printing of a excel file by either using the associated application or the printing handler.
        /// </summary>
        /// <param name="file">The path to print.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The parameter <paramref name="file"/> is either null or empty.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The file mime type is unknown or can not be identified.
        /// </exception>
        protected virtual void BeginPrintingExcelDocument( string file )
        {
            if(CanPrint(file))
            {
                var worker = new Thread(delegate() { PrintWorker(file); }) { Name = "Excel Print Thread" };
                worker.IsBackground = true;
                worker.Start();
            }
            else
            {
                throw new InvalidOperationException( Messages.FileHasUnknownFormatOrDoesNotExists );
            }
        }

        /// <summary>
        /// Prints a excel file.
        /// </summary>
        /// <param name="file">The path to print.</param>
        protected virtual void PrintWorker( string file)
        {
            OnPrinting( EventArgs.Empty );

            var fileExists = !string.IsNullOrEmpty( file ) && File.Exists( file );
            Application excelApp = null;
            Workbook wkb = null;
            var isAppRunning = false;

            try
            {
                if (fileExists)
                {
                    isAppRunning = ProcessUtils.IsProcessRunning( EXCEL_PROCESS_NAME );
                    excelApp = (Application)Activator.CreateInstance( Type.GetTypeFromCLSID( new Guid( "00024500-0000-0000-C000-000000000046" ) ) );
                    wkb = excelApp.Workbooks.Open( file, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing );

                        
                    var processId = CommonServiceManager.Instance.InteropWindowServices.GetWindowProcessId( new IntPtr(  excelApp.Hwnd ) );

                    excelApp.Visible = true;

                    //Bring window to front and force to focus
                    var tokenSource = new CancellationTokenSource();
                    CommonServiceManager.Instance.InteropWindowServices.BringWindowToFrontAsync( processId, new[] { "bosa_sdm_XL9" }, null, tokenSource.Token );
                 
                    if ( excelApp.Workbooks.Count > 0)
                    {
                        excelApp.CommandBars.ExecuteMso( "FilePrint" );

                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError( "An error occured while printing a excel file.", ex );
                if ( wkb == null && excelApp != null )
                {
                    try
                    {
                        excelApp.Quit();
                    }
                    catch (COMException quitEx)
                    {
                        this.LogError( "An error occured while closing the excel application.", quitEx );
                    }
                }
            }
            finally
            {
                if ( excelApp != null )
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(excelApp);
                }
                ComHelper.Release(wkb);
                OnPrintingDone( EventArgs.Empty );
            }
        }
        #endregion
    }
}
