/*
 * Event arguments naming an entry to preview, the application section it came from, whether it is
 * a search result, and the words to highlight.
 */
using System;
using System.Collections.Generic;

using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Common.Helpers.Preview
{
  public class PreviewArgs : System.EventArgs
  {
    /// <summary>
    /// Leaves SearchResultEntryPreview at false and WordsToHighlight at null, so handlers must
    /// allow for a null word list.
    /// </summary>
    public PreviewArgs (object entry, ApplicationSections entryFromApplicationSection)
    {
      this.Entry = entry;
      this.ApplicationSection = entryFromApplicationSection;
    }

    public PreviewArgs (object entry, ApplicationSections entryFromApplicationSection, bool isSearchResultEntryPreview)
    {
      this.Entry = entry;
      this.ApplicationSection = entryFromApplicationSection;
      this.SearchResultEntryPreview = isSearchResultEntryPreview;
    }


    public PreviewArgs(object entry, ApplicationSections entryFromApplicationSection, bool isSearchResultEntryPreview, List<string> wordsToHighlight)
    {
      this.Entry = entry;
      this.ApplicationSection = entryFromApplicationSection;
      this.SearchResultEntryPreview = isSearchResultEntryPreview;
      // Keeps the caller's list reference, exposed as IList; later changes to that list show
      // through this property.
      this.WordsToHighlight = wordsToHighlight;
    }

    public object Entry { get; protected set; }
    public ApplicationSections ApplicationSection { get; protected set; }
    public bool SearchResultEntryPreview { get; protected set; }
    public IList<string> WordsToHighlight { get; protected set; }
  }
}
