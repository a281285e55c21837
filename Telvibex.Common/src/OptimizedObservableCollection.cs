using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Telvibex.Common
{
	/// <summary>
	/// Observable list that can batch many changes into a single Reset notification instead of one
	/// event per item.
	/// </summary>
	public class OptimizedObservableCollection<T> : ObservableCollection<T>
	{
		private bool _suppressEvents = false;

		/// <summary>
		/// Gets or sets a value indicating whether [suppress events].
		/// </summary>
		public bool SuppressEvents
		{
			get { return _suppressEvents; }
			set
			{
				// Raises PropertyChanged only on a real change, so setting the same value twice
				// stays silent.
				if (_suppressEvents != value)
				{
					_suppressEvents = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(SuppressEvents)));
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OptimizedObservableCollection&lt;T&gt;"/> class.
		/// </summary>
		public OptimizedObservableCollection() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OptimizedObservableCollection&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="items">The items.</param>
		public OptimizedObservableCollection(IEnumerable<T> items) : base(items)
		{
		}

		/// <summary>
		/// Removes all <paramref name="items"/> from this collection.
		/// </summary>
		/// <param name="items">Collection of items to be removed from this collection.</param>
		/// <exception cref="System.ArgumentNullException">items</exception>
		public void RemoveRange(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			try
			{
				SuppressEvents = true;

				foreach (var item in items)
				{
					// Only the first equal occurrence of each item is removed; items not present
					// are ignored.
					this.Remove(item);
				}
			}
			finally
			{
				// Runs in finally so a throwing enumerator still re-enables events and listeners
				// still get a Reset for any partial change.
				SuppressEvents = false;

				// reset instead of remove (because performance)
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <summary>
		/// Adds all <paramref name="items"/> to this collection.
		/// </summary>
		/// <param name="items">Collection of items to be added to this collection.</param>
		/// <exception cref="System.ArgumentNullException">items</exception>
		public void AddRange(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			try
			{
				SuppressEvents = true;

				foreach (var item in items)
				{
					this.Add(item);
				}
			}
			finally
			{
				SuppressEvents = false;

				// reset instead of add range (because performance)
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		/// <summary>
		/// Replaces all items in this collection by the given <paramref name="items"/>.
		/// </summary>
		/// <param name="items">The new item collection that should replace all items in this collection.</param>
		/// <exception cref="System.ArgumentNullException">items</exception>
		public void ReplaceWith(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			// Clear would otherwise raise its own Reset; AddRange switches suppression back off
			// and sends one Reset for the whole swap.
			SuppressEvents = true;

			this.Clear();
			this.AddRange(items);
		}

		/// <summary>
		/// Switches to list of <paramref name="items"/> by analyzing changes between old and new list.
		/// </summary>
		/// <param name="items">List with all items that should be switched to.</param>
		/// <exception cref="System.ArgumentNullException">items</exception>
		public void SwitchTo(IEnumerable<T> items)
		{
			if (items == null)
				throw new ArgumentNullException(nameof(items));

			// index of current item
			var index = 0;

			// total count of this collection
			var count = this.Count;

			foreach (var newItem in items)
			{
				// new list is longer than the old one, so just add
				if (index >= count)
				{
					this.Add(newItem);
				}
				else if (!object.Equals(this[index], newItem))
				{
					this[index] = newItem;
				}

				index++;
			}

			// remaining items at the end are no longer in the new list, so remove them
			while (count > index)
			{
				// Removes from the end so the indexes of the items still to be removed stay valid.
				this.RemoveAt(--count);
			}
		}

		/// <summary>
		/// Suppression drops every collection event, including the Reset from Clear in ReplaceWith.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// suppress all events while in RemoveRange/AddRange mode
			if (this.SuppressEvents)
			{
				return;
			}

			base.OnCollectionChanged(e);
		}

		/// <summary>
		/// Clears and re-adds items one by one, so listeners see a Reset followed by one Add per
		/// item.
		/// </summary>
		public static void Sort<TKey>(OptimizedObservableCollection<T> source, Func<T, TKey> keySelector, bool isAZ)
		{
			if (isAZ)
			{
				// ToList materialises the order before Clear; sorting lazily would read the list
				// after it has been emptied.
				var sortedList = source.OrderBy(keySelector).ToList();

				// set a sorted list to collection
				source.Clear();

				foreach (var itemInList in sortedList)
					source.Add(itemInList);
			}
			else
			{
				var sortedList = source.OrderByDescending(keySelector).ToList();

				// set a sorted list to collection
				source.Clear();

				foreach (var itemInList in sortedList)
					source.Add(itemInList);
			}
		}

		/// <summary>
		/// Same as the overload above, for a plain ObservableCollection.
		/// </summary>
		public static void Sort<TKey>(ObservableCollection<T> source, Func<T, TKey> keySelector, bool isAZ)
		{
			if (isAZ)
			{
				var sortedList = source.OrderBy(keySelector).ToList();

				// set a sorted list to collection
				source.Clear();

				foreach (var itemInList in sortedList)
					source.Add(itemInList);
			}
			else
			{
				var sortedList = source.OrderByDescending(keySelector).ToList();

				// set a sorted list to collection
				source.Clear();

				foreach (var itemInList in sortedList)
					source.Add(itemInList);
			}
		}
	}
}
