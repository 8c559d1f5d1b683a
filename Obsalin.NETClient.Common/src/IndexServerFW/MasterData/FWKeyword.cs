/*
 * Wraps one index server Keyword and exposes its fields as properties that write straight into
 * that object and raise PropertyChanged when a value actually changes. The child list is built on
 * first access from the Keyword's child array, with each entry wrapped as an FWKeyword whose
 * parent is this one. When the list is replaced or marked stale, Checkin first rebuilds the child
 * array from the wrapped children and then sends the Keyword to the server. The breadth-first and
 * depth-first searches read Children on every node they descend into, so a walk builds the child
 * lists of the levels it reaches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;

using Obsalin.NETClient.Common.IndexServerFW.Common;

using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
	[DebuggerDisplay("FWKeyword: {Text}")]
	public class FWKeyword : FWMasterDataBase, IComparable<FWKeyword>
	{
		/// <summary>
		/// Taken by InitChildren, Checkin and MarkCoreChildrenOutdated around reads and writes of
		/// _children and _coreChildrenOutdated.
		/// </summary>
		readonly object _childrenLock = new object();
		FWKeywordChildren _children;
		Keyword           _core;
		/// <summary>
		/// True while Core.children may no longer match _children. The Children setter and
		/// MarkCoreChildrenOutdated set it, and Checkin clears it after rebuilding the array.
		/// </summary>
		bool              _coreChildrenOutdated;
		FWKeyword         _parent;

		/// <summary>
		/// Both setters raise PropertyChanged, but no handler can be attached during construction,
		/// so these events reach no one.
		/// </summary>
		public FWKeyword(FWMasterDataInterface ifc, Keyword kw, FWKeyword kwParent) : base(ifc)
		{
			Parent = kwParent;
			Core = kw;
		}

		#region IComparable<FWKeyword> Implementation

		/// <summary>
		/// A null argument gives -1, so null sorts after every keyword. Texts are compared ignoring
		/// case in the current culture, so "Apple" and "apple" give 0.
		/// </summary>
		public int CompareTo(FWKeyword rhs)
		{
			if (rhs == null)
				return -1;
			return string.Compare(Text, rhs.Text, StringComparison.CurrentCultureIgnoreCase);
		}

		#endregion

		#region Properties

		/// <summary>
        /// Die FWKeywords, die unmittelbar dem aktuellen Objekt untergeordnet sind.
        /// </summary>
		public virtual FWKeywordChildren Children
		{
			get
			{
				// Children are only built when the core has a child array. Otherwise this returns
				// null rather than an empty list, which is why both searches test for null.
				if (_children == null && Core.children != null)
					InitChildren();

				return _children;
			}

			set
			{
				// Any other value, including null, marks the core's child array stale so that
				// Checkin rewrites it.
				if (ReferenceEquals(_children, value))
					return;

				_children             = value;
				_coreChildrenOutdated = true;
                
				OnPropertyChanged();
			}
		}


		/// <summary>
        /// Das EloixClient-Keyword, das den Schlüssel darstellt.
        /// </summary>
		public virtual Keyword Core
		{
			get { return _core; }
			private set
			{
				if (ReferenceEquals(_core, value))
					return;

				_core = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
        /// True, wenn der aktivierte Schlüssel einen Attributwert eines Belegs ersetzen soll.
        /// </summary>
		public virtual bool Enabled
		{
			get { return Core.enabled; }
			set
			{
				// Enabled and Prefixed exclude each other. Turning one on turns the other off,
				// while turning one off leaves the other as it is. With Prefixed true, setting
				// Enabled true stores enabled, then sets Prefixed false. That setter sees false
				// and does not call back into Enabled.
				if (Core.enabled == value)
					return;
				
				Core.enabled = value;
				if(value)
					Prefixed = false;

				OnPropertyChanged();
			}
		}

		/// <summary>
        /// Der Text, den ein Benutzer sieht. Diese Eigenschaft ist gleich Text, außer dass ggf. der Text des Parents vorangestellt wird.
        /// </summary>
		public virtual string DisplayText
		{
			get
			{
				// Recurses up the chain while each parent is prefixed and joins the texts with no
				// separator. For root "A" prefixed, child "B" prefixed and grandchild "C", the
				// result is "ABC". If "B" were not prefixed, "C" would give just "C", whatever "A"
				// is set to.
				if(Parent != null && Parent.Prefixed)
                    return Parent.DisplayText + Text;
				return Text;
			}
		}

		/// <summary>
        /// Die interne Id des Schlüssels.
        /// </summary>
		public virtual string Id
		{
			get { return Core.id; }
			set
			{
				if (Core.id == value)
					return;

				Core.id = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
        /// True, wenn der Schlüssel der oberste im Baum ist (Hierarchiewurzel).
        /// </summary>
		public virtual bool IsRoot
		{ 
			get { return (Parent == null); }
		}

		/// <summary>
        /// Der übergeordnete Schlüssel dieses Schlüssels.
        /// </summary>
		public virtual FWKeyword Parent
		{
			get { return _parent; }
			private set
			{
				if (ReferenceEquals(_parent, value))
					return;

				_parent = value;
				OnPropertyChanged();
				// IsRoot is derived from Parent, so listeners must also hear that it may have
				// changed.
				OnPropertyChanged("IsRoot");
			}
		}

		/// <summary>
        /// True, wenn der aktivierte Schlüssel dem Attributwert eines Belegs oder einem anderem Übersetzungsergebnis vorangestellt werden soll.
        /// </summary>
		public virtual bool Prefixed
		{
			get { return Core.add; }
			set
			{
				if (Core.add == value)
					return;

				Core.add = value;
				if (value)
					Enabled = false;

				OnPropertyChanged();
			}
		}

		/// <summary>
        /// True, wenn der Schlüssel unverändert übernommen werden soll.
        /// </summary>
		public virtual bool Raw
		{
			get { return Core.raw; }
			set
			{
				if (Core.raw == value)
					return;

				Core.raw = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
        /// Der unqualifizierte Text des Schlüssels.
        /// </summary>
		public virtual string Text
		{
			get { return Core.text; }
			set
			{
				if (Core.text == value)
					return;

				Core.text = value;
				OnPropertyChanged();
			}
		}

		#endregion


		#region Methods

		/// <summary>
        /// Durchläuft alle Schlüssel, die unter diesem Schlüssel angeordnet sind. Um eine bestimmte Suche zu ermöglichen, können Sie dabei die Suche beenden.
        /// </summary>
        /// <param name="action">Eine vom Anwender definierte Aktion, die mit dem aktuell gefundenen Schlüssel aufgerufen wird. Verwenden Sie das Ergebnis dieser Aktion, um mitzuteilen, ob die Suche fortgesetzt werden soll. Weitere Informationen sehen Sie unter <see cref="SearchBehavior"/>.</param>
		public virtual void BreadthFirstSearch(Func<FWKeyword, SearchBehavior> action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			// The walk starts with this keyword itself, so the action sees it before any
			// descendant.
			Queue<FWKeyword> queue = new Queue<FWKeyword>();
			queue.Enqueue(this);
            
			while (queue.Count > 0)
			{
				FWKeyword current = queue.Dequeue();

				// A value not listed in the switch is treated like ContinueSkipChildren, because
				// there is no default branch.
				switch (action(current))
				{
					case SearchBehavior.Continue:
						// Null entries in a child list are still passed to the action, but nothing
						// is expanded below them.
						if (current != null && current.Children != null)
							foreach (FWKeyword child in current.Children)
								queue.Enqueue(child);
						break;

					case SearchBehavior.Stop:
						return;

					case SearchBehavior.ContinueSkipChildren:
						break;
				}
			}
		}


		/// <summary>
        /// Speichert die Veränderungen am aktuellen Schlüssel auf dem Server wieder ein.
        /// </summary>
		public virtual void Checkin()
		{
			// The array is rebuilt in list order under the lock, so the server receives the
			// current children and the flag is cleared only once they are in place. The server
			// call itself runs outside the lock.
			lock (_childrenLock)
				if (_coreChildrenOutdated)
				{
					Keyword[] kwChildren = null;
					if (_children != null)
					{
						kwChildren = new Keyword[_children.Count];
						for (int i = 0; i < _children.Count; i++)
							kwChildren[i] = _children[i].Core;
					}
					Core.children = kwChildren;

					_coreChildrenOutdated = false;
				}

			// Sends only this keyword's Keyword. The wrapped children's Keyword objects go with it
			// inside its child array.
			Conn.Ix.checkinKeywords(new[] { Core }, LockC.YES);
		}

        /// <summary>
        /// Diese Methode durchläuft alle Schlüssel unter diesem Schlüssel und übergibt Sie an den Predicate-Delegaten, welcher die Methode zurückschickt sobald ein Schlüssel den Suchkriterien entspricht. Danach wird die Suche gestoppt.
        /// </summary>
        /// <param name="predicate">Ein Delegat, dessen Definition besagt, ob der FWKeyword-Parameter dem in this.Find verwendeten Suchkriterium entspricht oder nicht.</param>
        /// <returns>True, wenn der Predicate-Delegat in der Schlüssel unter diesem Schlüssel gefunden hat.</returns>
		public virtual bool Contains(Predicate<FWKeyword> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate");

			// Also tests this keyword itself and stops at the first match, so a match found early
			// spares the rest of the tree from being expanded.
			bool found = false;
			BreadthFirstSearch(
				fwKeyword =>
				{
					if (predicate(fwKeyword))
					{
						found = true;
						return SearchBehavior.Stop;
					}
					return SearchBehavior.Continue;
				});

			return found;
		}

        /// <summary>
        /// Diese Methode prüft, ob dieser Schlüssel oder ein Schlüssel darunter mit dem im ersten Parameter angegebenen Text beginnt.
        /// </summary>
        /// <param name="text">Der Text, mit dem ein Schlüssel beginnen muss, damit die Methode True zurückgibt.</param>
        /// <returns>True, wenn ein Schlüssel mit dem angegebenen Text beginnt. Ansonsten False.</returns>
		public virtual bool Contains(string text)
		{
			// StartsWith here is case-sensitive and culture-sensitive: "Ab" matches "Abc" but not
			// "abc".
			return Contains((keyword) => keyword != null && keyword.Text != null && keyword.Text.StartsWith(text));
		}

        /// <summary>
        /// Diese Methode durchläuft alle Schlüssel unter diesem Schlüssel und übergibt Sie an den Predicate-Delegaten, welcher die Methode zurückschickt sobald ein Schlüssel den Suchkriterien entspricht. Danach wird der durchlauf fortgeführt, um im Anschluß alle FWKeywords, die den Kriterien entsprechen, in einer Liste zu übergeben.
        /// </summary>
        /// <param name="predicate">Ein Delegat, dessen Definition besagt, ob der FWKeyword-Parameter dem in this.Find verwendeten Suchkriterium entspricht oder nicht.</param>
        /// <returns>Eine Liste der Schlüssel, die den Kriterien des <see cref="Predicate{T}"/> Parameters entsprechen. Wenn es keinen Treffer gab, ist diese Liste leer.</returns>
		public virtual IList<FWKeyword> Find(Predicate<FWKeyword> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate");

			// Walks the whole tree without stopping. Results come in breadth-first order and can
			// include this keyword.
			List<FWKeyword> results = new List<FWKeyword>();
			BreadthFirstSearch(
				keyword =>
				{
					if (predicate(keyword))
						results.Add(keyword);
					return SearchBehavior.Continue;
				});

			return results;
		}

        /// <summary>
        /// Durchsucht alle FWKeywords unter dem aktuellen Keyword nach einem speziellen Text.
        /// </summary>
        /// <param name="text">Der Text, nach welchem gesucht wird.</param>
        /// <returns>Eine Liste der Schlüssel, deren Text mit dem angegebenen Text beginnt. Wenn es keinen Treffer gab, ist diese Liste leer.</returns>
        public virtual IList<FWKeyword> Find(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			return Find(keyword => keyword != null && keyword.Text != null && keyword.Text.StartsWith(text));
		}


		/// <summary>
        /// Durchläuft alle Schlüssel, die unter diesem Schlüssel angeordnet sind. Um eine bestimmte Suche zu ermöglichen, können Sie dabei die Suche beenden.
        /// </summary>
        /// <param name="action">Eine vom Anwender definierte Aktion, die mit dem aktuell gefundenen Schlüssel aufgerufen wird. Verwenden Sie das Ergebnis dieser Aktion, um mitzuteilen, ob die Suche fortgesetzt werden soll. Weitere Informationen sehen Sie unter <see cref="SearchBehavior"/>.</param>
		public virtual void DepthFirstSearch(Func<FWKeyword, SearchBehavior> action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			// Pre-order walk. Children are pushed in reverse, so for children [x, y, z] the pushes
			// are z, y, x and x is visited next, keeping the list order.
			Stack<FWKeyword> stack = new Stack<FWKeyword>();
			stack.Push(this);

			while (stack.Count > 0)
			{
				FWKeyword current = stack.Pop();

				switch (action(current))
				{
					case SearchBehavior.Continue:
						if (current != null)
						{
							IList<FWKeyword> children = current.Children;
							if (children != null)
								for (int i = children.Count - 1; i >= 0; i--)
									stack.Push(children[i]);
						}
						break;

					case SearchBehavior.Stop:
						return;

					case SearchBehavior.ContinueSkipChildren:
						break;
				}
			}
		}

		#endregion


		#region Private protected Methods

		/// <summary>
        /// Vermerkt, dass das Core-Objekt nicht mehr mit den Kindelementen synchron ist.
        /// </summary>
		protected internal void MarkCoreChildrenOutdated()
		{
			// Lets code that changes the child list in place, which the Children setter never
			// sees, make Checkin rewrite the core's array.
			lock (_childrenLock)
				_coreChildrenOutdated = true;
		}

        /// <summary>
        /// Initialisierungsmethode für die Children des aktuellen Schlüssels.
        /// </summary>
		protected virtual void InitChildren()
		{
			lock (_childrenLock)
			{
				//Abbruch, wenn bereits initialisiert wurde
				if (_children != null)
					return;

				// Fetches the children from the server only when the core has none, without
				// locking them on the server.
				if (Core.children == null)
					Core.children = Conn.Ix.checkoutKeywords(new[] { Id }, KeywordC.mbView, -1, LockC.NO);

				// The list is filled first and assigned afterwards, so _children is never seen
				// half built.
				FWKeywordChildren children = new FWKeywordChildren(this);
				foreach (Keyword kw in Core.children)
					children.Add(ClassFactory.NewFWKeyword(kw, this));
				_children = children;
			}

			// Raised after the lock is released, so handlers that read Children do not run while
			// the lock is held.
			OnPropertyChanged("Children");
		}

		#endregion
	}
}
