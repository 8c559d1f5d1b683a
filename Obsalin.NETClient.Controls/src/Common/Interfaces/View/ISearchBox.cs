/*
 * Contract for a search box that exposes its text, raises a routed event when the text changes,
 * starts and stops a search animation, and matches its text against a list of keywords.
 */
using System.Collections.Generic;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface ISearchBox
  {
    event RoutedEventHandler SearchTextChanged;
  
    bool HasText { get; }

    string Text { get; }
    
    void StartSearchAnimation();

    void StopSearchAnimation();

    bool MatchesKeywords(IList<string> keyWords);
  }
}
