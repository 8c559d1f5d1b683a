/*
 * Contract for disposable preview data that reports property changes. It carries the raw data,
 * extra properties and document details, and can decrypt itself or write a temporary preview file.
 */
using System;
using System.ComponentModel;

using Obsalin.NETClient.Common.Helpers.Generic;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Wrapper
{
  public interface IPreviewDataWrapper : INotifyPropertyChanged, IDisposable
  {
    #region Properties
    bool IsDisposed { get; }

    object PreviewData { get; }

    Properties<object> AdditionalPropertiesForPreview { get; }

    bool? Encrypted { get; }

    bool IsDocument { get; }

    long? DocumentSizeInMB { get; }

    string TemporaryDocumentPreviewFile { get; }

    #endregion

    #region

    /// <summary>
    /// Both operations return a FunctionResult that pairs a bool with an Exception.
    /// </summary>
    FunctionResult<bool, Exception> Decrypt(string password);

    FunctionResult<bool, Exception> CreateTemporaryPreviewDocumentFile();

    #endregion
  }
}
