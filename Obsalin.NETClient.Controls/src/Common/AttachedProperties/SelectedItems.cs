/*
 * Attached two-way property that mirrors a ListBox's SelectedItems into a bindable IList and
 * pushes an assigned list back into the selection. A watcher per ListBox, kept in a private
 * attached property and created on the first change, listens for SelectionChanged and writes a
 * fresh ArrayList copy through SetItems; its State flag keeps that write and the reverse copy from
 * triggering each other. When a list is assigned, ItemsChanged clears and refills SelectedItems
 * between StartSelectionChange and EndSelectionChange, which call the framework's non-public begin
 * and end update methods of the selected-items collection through delegates emitted in the static
 * constructor.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Annotations;


namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
	public static class SelectedItems
	{
		/// <summary>
		/// BindsTwoWayByDefault lets a plain binding receive the copies written back by the watcher
		/// without setting Mode.
		/// </summary>
		public static readonly DependencyProperty ItemsProperty = DependencyProperty.RegisterAttached(
		  "Items",
		  typeof(IList),
		  typeof(SelectedItems),
		  new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ItemsChanged));

		/// <summary>
		/// Holds one SelectedItemsWatcher per ListBox, so the SelectionChanged handler is attached
		/// only once.
		/// </summary>
		private static readonly DependencyProperty WatcherProperty = DependencyProperty.RegisterAttached(
		 "Watcher",
		 typeof(SelectedItemsWatcher),
		 typeof(SelectedItems),
		 new PropertyMetadata(null));

		/// <summary>
		/// Either delegate is null if generating it failed or a later call threw an unexpected
		/// exception; callers then skip the batching call.
		/// </summary>
		private static Action<IList> _beginSelectionChange;
		private static Action<IList> _endSelectionChange;

		/// <summary>
		/// The collection type is looked up by name; if it or either method is missing, generation
		/// throws, the exception is logged, and _beginSelectionChange may be set while
		/// _endSelectionChange stays null.
		/// </summary>
		static SelectedItems()
		{
			try
			{
				// Optimized selection handling for large collections

				var selectedItemCollectionType = typeof(Selector).Assembly.GetType("System.Windows.Controls.SelectedItemCollection");
				_beginSelectionChange = GenerateBeginUpdateDelegate(selectedItemCollectionType);
				_endSelectionChange = GenerateEndUpdateDelegate(selectedItemCollectionType);

			}
			catch (Exception exc)
			{
				typeof(SelectedItems).LogInfo("Couldn't optimize the selection change access. Performance for huge selections is degraded.", exc);
			}
		}

		public static IList GetItems(ListBox listBox)
		{
			return (IList)listBox.GetValue(ItemsProperty);
		}

		public static void SetItems(ListBox listBox, IList value)
		{
			listBox.SetValue(ItemsProperty, value);
		}

		/// <summary>
		/// Argument, null-reference and index exceptions are swallowed and keep the delegate; any
		/// other exception, such as an invalid cast in the emitted code, clears it for the rest of
		/// the process.
		/// </summary>
		private static void EndSelectionChange(ListBox listBox)
		{
			try
			{
				var selectedItems = listBox?.SelectedItems;
				if (selectedItems != null && _endSelectionChange != null)
				{
					_endSelectionChange(selectedItems);
				}
			}
			catch(Exception e) when (e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException)
			{
			} catch
			{
				_endSelectionChange = null;
			}
		}

		/// <summary>
		/// Emits code equivalent to casting the list to the collection type and calling
		/// BeginUpdateSelectedItems on it; the final true argument skips visibility checks, which
		/// is what lets the non-public method be called.
		/// </summary>
		private static Action<IList> GenerateBeginUpdateDelegate(Type selectedItemCollectionType)
		{
			var updateMethod = new DynamicMethod("BeginUpdateSelectedItems", null, new[] { typeof(IList) }, typeof(SelectedItems), true);
			var codeGen = updateMethod.GetILGenerator();
			codeGen.Emit(OpCodes.Nop);
			codeGen.Emit(OpCodes.Ldarg_0);
			codeGen.Emit(OpCodes.Castclass, selectedItemCollectionType);
			var beginInternalSelection = selectedItemCollectionType.GetMethod("BeginUpdateSelectedItems", BindingFlags.NonPublic | BindingFlags.Instance);
			codeGen.EmitCall(OpCodes.Callvirt, beginInternalSelection, null);
			codeGen.Emit(OpCodes.Nop);
			codeGen.Emit(OpCodes.Ret);

			var selectionChange = (Action<IList>)updateMethod.CreateDelegate(typeof(Action<IList>));
			return selectionChange;
		}

		/// <summary>
		/// Same shape as the begin delegate but calls EndUpdateSelectedItems; ItemsChanged pairs
		/// the two around each refill.
		/// </summary>
		private static Action<IList> GenerateEndUpdateDelegate(Type selectedItemCollectionType)
		{
			var updateMethod = new DynamicMethod("EndUpdateSelectedItems", null, new[] { typeof(IList) }, typeof(SelectedItems), true);
			var codeGen = updateMethod.GetILGenerator();
			codeGen.Emit(OpCodes.Nop);
			codeGen.Emit(OpCodes.Ldarg_0);
			codeGen.Emit(OpCodes.Castclass, selectedItemCollectionType);
			var endInternalSelection = selectedItemCollectionType.GetMethod("EndUpdateSelectedItems", BindingFlags.NonPublic | BindingFlags.Instance);
			codeGen.EmitCall(OpCodes.Callvirt, endInternalSelection, null);
			codeGen.Emit(OpCodes.Nop);
			codeGen.Emit(OpCodes.Ret);

			var selectionChange = (Action<IList>)updateMethod.CreateDelegate(typeof(Action<IList>));
			return selectionChange;
		}

		/// <summary>
		/// Created lazily and cached on the list; the watcher subscribes to SelectionChanged in its
		/// constructor.
		/// </summary>
		[NotNull]
		private static SelectedItemsWatcher GetOrCreateWatcher([NotNull] ListBox list)
		{
			SelectedItemsWatcher watcher = (SelectedItemsWatcher)list.GetValue(WatcherProperty);
			if (watcher == null)
			{
				watcher = new SelectedItemsWatcher(list);
				list.SetValue(WatcherProperty, watcher);
			}
			return watcher;
		}

		private static void ItemsChanged(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
		{
			ListBox list = dpObject as ListBox;
			if (list != null)
			{
				SelectedItemsWatcher watcher = GetOrCreateWatcher(list);

				// While the watcher writes its own copy back (InEvent), the refill is skipped when
				// counts match and every new item is already selected; for example selection {A,B}
				// with new list {B,A} returns early, but {A,C} falls through.
				if (watcher.State == State.InEvent)
				{
					// Check if we really changed the values?
					IList newItems = e.NewValue as IList;
					IList selectedItems = list.SelectedItems;

					// setting the item is only relevant if the item lists are really different
					bool skipReSelect = true;

					if (selectedItems.Count == newItems.Count)
					{
						for (int i = 0; i < newItems.Count; i++)
						{
							if (!selectedItems.Contains(newItems[i]))
							{
								skipReSelect = false;
								break;
							}
						}
						if (skipReSelect)
						{
							return;
						}
					}
				}

				IList listValues = e.NewValue as IList;
				// Reference comparison: assigning the SelectedItems collection itself changes
				// nothing.
				if (listValues != null && list.SelectedItems != listValues)
				{
					// Disabled makes the watcher ignore the SelectionChanged events that the
					// refill raises, so partial selections are not written back mid-update.
					watcher.State = State.Disabled;
					try
					{
						StartSelectionChange(list);

						int copyFrom = 0;
						// somehow initially an empty SelectedItems object was created once.
						// This would have lead to an error in the loop below (for (int i = 1; ...)
						// because the no items would have been added to the SelectedItems object
						var selectedItems = list.SelectedItems;

						// With no collection yet, selecting the first item creates one and copying
						// starts at index 1 so that item is not added twice; an empty list
						// returns, and the finally block still runs.
						if (selectedItems == null)
						{
							if (listValues.Count > 0)
							{
								list.SelectedItem = listValues[0];
								selectedItems = list.SelectedItems;
								copyFrom = 1;
							}
							else
							{
								return;
							}
						}

						selectedItems.Clear();
						for (int i = copyFrom; i < listValues.Count; i++)
						{
							selectedItems.Add(listValues[i]);
						}
					}
					finally
					{
						// Runs on every exit, including the early return, so each start call is
						// paired and the watcher always returns to Active.
						EndSelectionChange(list);
						watcher.State = State.Active;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors EndSelectionChange: expected exceptions are ignored, and any other exception
		/// disables the begin delegate permanently.
		/// </summary>
		private static void StartSelectionChange(ListBox listBox)
		{
			try
			{
				var selectedItems = listBox?.SelectedItems;
				if (selectedItems != null && _beginSelectionChange != null)
				{
					_beginSelectionChange(selectedItems);
				}
			}
			catch (Exception e) when (e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException)
			{
			} catch
			{
				_beginSelectionChange = null;
			}
		}

		/// <summary>
		/// Active forwards selection changes, InEvent marks the watcher's own write-back, and
		/// Disabled suppresses forwarding during a refill.
		/// </summary>
		private enum State
		{
			Active,
			InEvent,
			Disabled
		}

		private class SelectedItemsWatcher
		{
			[NotNull]
			private readonly ListBox _list;
			public SelectedItemsWatcher([NotNull] ListBox list)
			{
				if (list == null)
				{
					throw new ArgumentNullException(nameof(list));
				}

				_list = list;
				// handledEventsToo is true, so selection changes already marked handled are still
				// mirrored.
				_list.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(ListOnSelectionChanged), true);
			}

			/// <summary>
			/// Set to the args of the change being written back and restored afterwards, so nested
			/// handling sees its own args.
			/// </summary>
			public SelectionChangedEventArgs CurrentEventArgs { get; private set; }
			public State State { get; set; }

			/// <summary>
			/// Acts only in Active state and sets InEvent so ItemsChanged can recognise its own
			/// echo; a new ArrayList is written each time, since a new reference is what makes the
			/// property change fire, and the previous state and args are restored in finally.
			/// </summary>
			private void ListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
			{
				// The event has 2 phases: It occurs if the selection was empty and items were added and in the case items were removed from a nonempty selection
				// We therefore need to get the "SelectedItems" property after the selection was changed

				// Changes in the selection are ignored if we are inside an other event (the ListBox updates the property after this event)
				if (State == State.Active)
				{
					State = State.InEvent;
					SelectionChangedEventArgs previousValue = CurrentEventArgs;
					try
					{
						CurrentEventArgs = e;
						var selectedItems = _list.SelectedItems;
						if (selectedItems != null)
						{
							SetItems(_list, new ArrayList(selectedItems));
						}
						else
						{
							SetItems(_list, null);
						}
					}
					finally
					{
						State = State.Active;
						CurrentEventArgs = previousValue;
					}
				}
			}
		}
	}
}
