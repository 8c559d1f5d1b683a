/*
 * An option page that starts with an empty Options collection and also holds a list of other
 * OptionPage objects, exposed through FoundPages. Each of the four constructors forwards its
 * arguments to the matching OptionPage constructor and then assigns a new ObservableCollection, so
 * Options is set whichever constructor runs. FoundPages raises a change notification only when the
 * assigned list differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Obsalin.NETClient.Options.Interfaces;

namespace Obsalin.NETClient.Options.Common
{
	/// <summary>Viewmodel to display search results in a dockable pane.</summary>
	/// <threadsafety static="true" instance="false"/>
	public class SearchOptionPage : OptionPage
	{
		#region Private Attributes
		
		[Browsable(false)]
		private IList<OptionPage> _foundPages;

		#endregion

		#region Constructors

		public SearchOptionPage()
		{
			this.Options = new ObservableCollection<IOptionViewModel>();
		}

		public SearchOptionPage(string title) : base(title)
		{
			this.Options = new ObservableCollection<IOptionViewModel>();
		}

		public SearchOptionPage(string title, ImageSource icon, string description) : base(title, icon, description)
		{
			this.Options = new ObservableCollection<IOptionViewModel>();
		}

		public SearchOptionPage(string title, Uri iconUri, string description) : base(title, iconUri, description)
		{
			this.Options = new ObservableCollection<IOptionViewModel>();
		}
		#endregion

		#region Public Properties

		/// <summary>Gets and sets the found pages corresponding to the search string.</summary>
		public IList<OptionPage> FoundPages
		{
			get { return _foundPages; }
			set
			{
				// object.Equals treats two nulls as equal; otherwise it uses the list's own
				// Equals, which for ordinary lists is reference identity. Assigning the same list
				// instance again after changing its contents therefore raises no notification.
				if(object.Equals(value, _foundPages))
				{
					return;
				}
				_foundPages = value;
				OnPropertyChanged("FoundPages");
			}
		}
		#endregion
	}
}
