using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Obsalin.NETClient.Controls.Common.Interfaces.View;

namespace Obsalin.NETClient.Controls
{
    /// <summary>
    /// Text box for search terms. SearchTextChanged is raised once the text has not changed for
    /// DelaySearchTextInterval milliseconds; SearchTerms holds the words of the text.
    /// </summary>
    public class SearchBox : TextBox, ISearchBox
    {
        public static readonly RoutedEvent SearchTextChangedEvent =
            EventManager.RegisterRoutedEvent("SearchTextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchBox));

        private readonly DispatcherTimer _delayTimer;

        public SearchBox()
        {
            _delayTimer = new DispatcherTimer();
            _delayTimer.Tick += DelayTimer_Tick;
        }

        public event RoutedEventHandler SearchTextChanged
        {
            add { AddHandler(SearchTextChangedEvent, value); }
            remove { RemoveHandler(SearchTextChangedEvent, value); }
        }

        /// <summary>
        /// Milliseconds to wait after the last change before SearchTextChanged is raised.
        /// </summary>
        public int DelaySearchTextInterval { get; set; }

        public bool HasText => !string.IsNullOrEmpty(Text);

        public IList<string> SearchTerms => SplitSearchTerms(Text);

        public bool IsSearching { get; private set; }

        public void StartSearchAnimation()
        {
            IsSearching = true;
        }

        public void StopSearchAnimation()
        {
            IsSearching = false;
        }

        /// <summary>
        /// True if every search term is contained in one of the key words (case is ignored).
        /// </summary>
        public bool MatchesKeywords(IList<string> keyWords)
        {
            return SearchTerms.All(term => keyWords != null && keyWords.Any(k => k != null && k.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        public static IList<string> SplitSearchTerms(string text)
        {
            return (text ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            _delayTimer.Stop();
            if (DelaySearchTextInterval <= 0)
            {
                RaiseEvent(new RoutedEventArgs(SearchTextChangedEvent, this));
                return;
            }
            _delayTimer.Interval = TimeSpan.FromMilliseconds(DelaySearchTextInterval);
            _delayTimer.Start();
        }

        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            _delayTimer.Stop();
            RaiseEvent(new RoutedEventArgs(SearchTextChangedEvent, this));
        }
    }
}
