using Obsalin.NETClient.Common.Manager.WeakEvents;
using Obsalin.NETClient.Controls.Common.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.Common.Manager.WeakEvents {
	/// <summary>
	/// Implements a manager for registering and deregistering from event FilterConditionChanged of an object
	/// that is implementing the interface IArchiveEntryViewModelFilter.
	/// </summary>
	public class ArchiveEntryFilterConditioinChangedEventWeakEventManager : WeakEventManagerBase<ArchiveEntryFilterConditioinChangedEventWeakEventManager, IArchiveEntryViewModelFilter> {

		#region Fields

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of ArchiveEntryFilterConditioinChangedEventWeakEventManager.
		/// </summary>
		public ArchiveEntryFilterConditioinChangedEventWeakEventManager() {
		}

		#endregion

		#region Properties

		#endregion

		#region Methods

		protected override void StartListeningTo(IArchiveEntryViewModelFilter source) {
			source.FilterConditionChanged += DeliverEvent;
		}

		protected override void StopListeningTo(IArchiveEntryViewModelFilter source) {
			source.FilterConditionChanged -= DeliverEvent;
		}

		#endregion

	} // ENDOF ArchiveEntryFilterConditioinChangedEventWeakEventManager
} // ENDOF NAMESPACE
