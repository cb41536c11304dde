/*
 * Mutable Yes, No and Cancel flags, all false when constructed; ItemQueryCloseHandler takes it by
 * ref, so a handler can set flags or replace the object.
 */
namespace ObjectModel
{
	/// <summary>DialogResultArgs
	/// </summary>
	public class DialogResultArgs
	{
		#region Members
		private bool yes;
		private bool no;
		private bool cancel;
		#endregion
		#region Properties
		public bool Yes
		{
			get { return yes;}
			set { yes = value;}
		}
		public bool No
		{
			get { return no;}
			set { no = value;}
		}
		public bool Cancel
		{
			get { return cancel;}
			set { cancel = value;}
		}
		#endregion
		#region Constructor
		public DialogResultArgs()
		{
		}
		#endregion
	}
}
