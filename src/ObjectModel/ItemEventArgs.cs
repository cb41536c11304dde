using System;

namespace ObjectModel
{
	/// <summary>ItemEventArgs----the item of an item or collection event.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private ItemBase _Item;

		/// <summary>
		/// item is kept as given, null included; Item returns it.
		/// </summary>
		public ItemEventArgs(ItemBase item)
		{
			_Item = item;
		}

		//Item
		public ItemBase Item
		{
			get { return _Item;}
		}
	}
}
