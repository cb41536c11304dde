/*
 * Wraps System.Collections.CollectionBase, keeping the owner object given at construction and
 * letting only derived collections add, remove and index items.
 */
namespace ObjectModel
{
	/// <summary>CollectionBase----base of the item collections (SelectedItemCollection).
	/// </summary>
	public class CollectionBase : System.Collections.CollectionBase
	{
		private object _Parent;

		public CollectionBase(object parent)
		{
			_Parent = parent;
		}

		//Parent
		public object Parent
		{
			get { return _Parent;}
		}

		/// <summary>
		/// Returns the index the item got in the inner list, e.g. 0 for the first Add and 1 for the
		/// second.
		/// </summary>
		protected int Add(object item)
		{
			return List.Add(item);
		}

		protected void Remove(object item)
		{
			List.Remove(item);
		}

		protected object this[int index]
		{
			get { return List[index];}
			set { List[index] = value;}
		}
	}
}
