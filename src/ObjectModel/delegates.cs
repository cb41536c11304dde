/*
 * Declares event signatures for an item's update, change, close, detach, select and show, plus a
 * collection-level selection change. Change and begin update carry a StringArgs, and the
 * query-close handler takes DialogResultArgs by ref so it can answer back.
 */
using System;

namespace ObjectModel
{
	#region delegate declarations
	// Item event delegates.

	public delegate void ItemBeginUpdateHandler(ItemBase item, StringArgs s);

	public delegate void ItemChangeHandler(ItemBase item, StringArgs s);

	public delegate void ItemCloseHandler(ItemBase item, EventArgs e);

	public delegate void ItemDetachHandler(ItemBase item, EventArgs e);

	public delegate void ItemEndUpdateHandler(ItemBase item, EventArgs e);

	public delegate void ItemQueryCloseHandler(ItemBase item, ref DialogResultArgs e);

	public delegate void ItemSelectHandler(ItemBase item, EventArgs e);

	public delegate void ItemShowHandler(ItemBase item, EventArgs e);

	// Collection event delegate.

	public delegate void SelectionChangeHandler(CollectionBase collection, ItemEventArgs e);
	#endregion
}
