/*
 * Reads the built-in document properties of an Excel workbook into a name-to-text dictionary
 * through Excel COM interop. The caller supplies the Excel application, which is hidden and not
 * released here. The workbook is opened read-only, and its property collection and each property
 * are released in finally blocks, innermost first. A failing property is skipped. A failure while
 * reading the collection discards every value read so far, and a failure to open the workbook is
 * logged; both end in null.
 */
using Obsalin.NETClient.Common.Exceptions;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.StaticData;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Obsalin.NETClient.Business.Services
{
    public partial class DocumentService : DependencyObject, IDocumentService, IDisposable
    {
        #region services

        /// <summary>
        /// Returns null when excelApp is null, when opening fails or when the collection cannot be
        /// read. It returns an empty dictionary when no property has a non-empty name and value.
        /// </summary>
        protected virtual Dictionary<string, string> LoadIndexDataFromExcelFile(Microsoft.Office.Interop.Excel.Application excelApp, string fileName)
        {
            Dictionary<string, string> retVal = null;

            if (excelApp != null)
            {
                excelApp.Visible = false;

                // Missing.Value leaves each optional parameter of Workbooks.Open at Excel's
                // default. Only the third one, ReadOnly, is set.
                object missingValue = System.Reflection.Missing.Value;
                object isReadOnly = true;

                Microsoft.Office.Interop.Excel.Workbooks excelWorkbooks = null;
                Microsoft.Office.Interop.Excel.Workbook excelWorkbook = null;

                try
                {
                    excelWorkbooks = excelApp.Workbooks;
                    excelWorkbook = excelWorkbooks.Open(fileName,
                        missingValue, isReadOnly, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue, missingValue);

                    dynamic documentProperties = null;

                    try
                    {
                        if (excelWorkbook != null)
                        {
                            documentProperties = excelWorkbook.BuiltinDocumentProperties;

                            if (documentProperties != null)
                            {
                                retVal = new Dictionary<string, string>();

                                // Office collections are 1-based, so the loop runs from 1 to Count
                                // inclusive.
                                const int start = 1;

                                for (int i = start; i <= documentProperties.Count; i++)
                                {
                                    dynamic documentProperty = null;

                                    // This per-property try makes a property whose Name or Value
                                    // cannot be read drop out alone, without ending the loop.
                                    try
                                    {
                                        documentProperty = documentProperties[i];
                                                
                                        string propertyName = documentProperty.Name;
                                        dynamic propertyValue = documentProperty.Value;

                                        // A second property with a name already added makes Add
                                        // throw, and the inner catch swallows it, so the first
                                        // value wins.
                                        if (!string.IsNullOrEmpty(propertyName) && propertyValue != null && !string.IsNullOrEmpty(propertyValue.ToString()))
                                        {
                                            retVal.Add(propertyName, propertyValue.ToString());
                                        }
                                    }
                                    catch
                                    {
                                        // do nothing...
                                    }
                                    finally
                                    {
                                        if (documentProperty != null)
                                        {
                                            ComHelper.Release(documentProperty);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A failure outside a single property discards the partial dictionary, so
                        // callers see null rather than an incomplete set.
                        retVal = null;
                    }
                    finally
                    {
                        if (documentProperties != null)
                        {
                            ComHelper.Release(documentProperties);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError($"Opening excel document {fileName} to load values of properties failed.", ex);
                }
                finally
                {
                    // The workbook is released before the Workbooks collection it came from.
                    if (excelWorkbook != null)
                    {
                        ComHelper.Release(excelWorkbook);
                    }

                    if (excelWorkbooks != null)
                    {
                        ComHelper.Release(excelWorkbooks);
                    }
                }
            }

            return retVal;
        }

        #endregion
    }
}
