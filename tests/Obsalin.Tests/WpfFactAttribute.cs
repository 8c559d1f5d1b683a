using System;
using Xunit;

namespace Obsalin.Tests
{
    // Runs a test only where WPF's PresentationCore loads (not under Mono): its types use WPF event args.
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.RoutedEventArgs, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "needs WPF (PresentationCore), which Mono lacks";
        }
    }
}
