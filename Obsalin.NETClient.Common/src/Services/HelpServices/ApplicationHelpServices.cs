/*
 * Builds help page addresses from a base URL, the application key and the major version, and opens
 * them through the shell; it also registers elements for context help through the first provider
 * that accepts their type. ShowHelp does nothing but log until Initialize has run and a base URL
 * is set. The provider list starts with a single provider for UIElement-based elements, and
 * registering, unregistering and disposing all go through that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Obsalin.NETClient.Common.Controls.AttachedProperties;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.Services.HelpServices.VisualElementsContextHelpProvider;

namespace Obsalin.NETClient.Common.Services.HelpServices
{
  /// <summary>
  /// Shows the online help of the application (BaseUrl/ApplicationKey/MajorVersion/topic) in the browser and
  /// registers visual elements for context sensitive help.
  /// </summary>
  public class ApplicationHelpServices : IHelpServices
  {
    /// <summary>
    /// Providers are asked in list order; RegisterContextHelpFor uses the first whose
    /// CanShowContextHelpFor accepts the element's runtime type.
    /// </summary>
    private readonly List<VisualElementContextHelpProvider> _contextHelpProviders = new List<VisualElementContextHelpProvider> { new UIElementContextHelpProvider() };
    private string _baseUrl;

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsInitialized { get; private set; }
    public bool IsDisposed { get; private set; }
    public string ApplicationKey { get; private set; }
    public string MajorVersion { get; private set; }

    public string BaseUrl
    {
      get { return _baseUrl; }
      // PropertyChanged for BaseUrl is raised on every set, even when the value does not change.
      private set { _baseUrl = value; OnPropertyChanged(); }
    }

    public void Initialize(string applicationKey, string majorVersion)
    {
      // A null or empty key throws, but majorVersion may be null; ShowHelp then puts an empty
      // segment in its place.
      if (string.IsNullOrEmpty(applicationKey))
      {
        throw new ArgumentException("The application key is null or empty.", nameof(applicationKey));
      }

      ApplicationKey = applicationKey;
      MajorVersion = majorVersion;
      IsInitialized = true;
      OnPropertyChanged(nameof(IsInitialized));
    }

    public void SetBaseUrl(string baseUrl)
    {
      BaseUrl = baseUrl;
    }

    public void ResetBaseUrl()
    {
      BaseUrl = null;
    }

    public void ShowHelp(string appTopicId = null)
    {
      if (IsDisposed || !IsInitialized || string.IsNullOrEmpty(BaseUrl))
      {
        this.LogDebug("Help can not be shown: help services are not initialized or no help location is set.");
        return;
      }

      // Trailing slashes of the base are trimmed so no double slash appears, and each segment is
      // escaped. Example: base "base/", key "Client", version "3" and topic "My Topic" give
      // "base/Client/3/My%20Topic"; with a null version the result is "base/Client//My%20Topic".
      var url = $"{BaseUrl.TrimEnd('/')}/{Uri.EscapeDataString(ApplicationKey)}/{Uri.EscapeDataString(MajorVersion ?? string.Empty)}";
      if (!string.IsNullOrEmpty(appTopicId))
      {
        url += "/" + Uri.EscapeDataString(appTopicId);
      }
      // Starting a URL as a process hands it to the shell, which opens it in the default browser.
      Process.Start(url);
    }

    public void RegisterContextHelpFor(object visual, string appTopicId = null, ShowContextHelpOnAction showContextHelpOnActions = ShowContextHelpOnAction.ShowContextHelpCommandExecution | ShowContextHelpOnAction.F1)
    {
      if (visual == null)
      {
        throw new ArgumentNullException(nameof(visual));
      }

      var provider = _contextHelpProviders.FirstOrDefault(p => p.CanShowContextHelpFor(visual.GetType()));
      if (provider == null)
      {
        throw new InvalidOperationException("Context help can not be shown for elements of type " + visual.GetType().FullName);
      }

      // The topic is stored as an attached property only on DependencyObjects; a null topic leaves
      // any value set earlier in place.
      if (appTopicId != null && visual is DependencyObject)
      {
        ContextHelpAttachedProperties.SetAppTopicId((DependencyObject)visual, appTopicId);
      }
      provider.RegisterContextHelpFor(visual, appTopicId, showContextHelpOnActions);
    }

    public void UnregisterContextHelpFor(object visual)
    {
      // Every provider is asked to unregister the element, not only the one that registered it.
      _contextHelpProviders.ForEach(p => p.UnregisterContextHelpFor(visual));
    }

    public void Dispose()
    {
      // The providers are disposed but stay in the list; once IsDisposed is set, ShowHelp returns
      // early.
      _contextHelpProviders.ForEach(p => p.Dispose());
      IsDisposed = true;
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
