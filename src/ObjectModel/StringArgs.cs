using System;

namespace ObjectModel
{
	/// <summary>StringArgs----the text of an item event.
	/// </summary>
	public class StringArgs : EventArgs
	{
		private string _Value;

		/// <summary>
		/// value is kept as given, null included; Value returns it.
		/// </summary>
		public StringArgs(string value)
		{
			_Value = value;
		}

		//Value
		public string Value
		{
			get { return _Value;}
		}
	}
}
