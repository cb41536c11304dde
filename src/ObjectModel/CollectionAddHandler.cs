/*
 * Declares delegate signatures that take a CollectionBase as sender; add and remove carry
 * ItemEventArgs, while clear gets only plain EventArgs.
 */
using System;

namespace ObjectModel
{
	#region delegate declarations
	// Collection event delegate.

	public delegate void CollectionAddHandler(CollectionBase collection, ItemEventArgs e);

	public delegate void CollectionClearHandler(CollectionBase collection, EventArgs e);

	public delegate void CollectionRemoveHandler(CollectionBase collection, ItemEventArgs e);
	#endregion
}
