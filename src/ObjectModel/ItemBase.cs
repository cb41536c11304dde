namespace ObjectModel
{
	/// <summary>ItemBase----base of the items (AddressInfo, DTItem).
	/// </summary>
	public class ItemBase
	{
		private object _Parent;

		/// <summary>
		/// Parent is fixed here; null is accepted and never checked.
		/// </summary>
		public ItemBase(object parent)
		{
			_Parent = parent;
		}

		//Parent
		public object Parent
		{
			get { return _Parent;}
		}
	}
}
