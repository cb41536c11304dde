/*
 * Typed wrapper over CollectionBase that narrows Add, Remove and the indexer to ItemBase, casting
 * on read; the parent object goes straight to the base constructor.
 */
namespace ObjectModel
{
	/// <summary>SelectedItemCollection.
	/// </summary>
	public class SelectedItemCollection : CollectionBase
	{
		public SelectedItemCollection(object parent) : base(parent)
		{
		}
		public int Add(ItemBase item)
		{
			return base.Add(item);
		}
		public void Remove(ItemBase item)
		{
			base.Remove(item);
		}
		public ItemBase this[int index]
		{
			get { return (ItemBase) base[index];}
			set { base[index] = value;}
		}
	}
}
