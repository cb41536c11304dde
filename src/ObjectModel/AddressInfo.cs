/*
 * Plain data holder pairing an index with an address, port and timeout. Each property reads and
 * writes only its own field, and both constructors hand a fresh object to ItemBase.
 */
namespace ObjectModel
{
	/// <summary>AddressInfo----for interface test flow.
	/// </summary>
	public class AddressInfo : ItemBase
	{
		private int _Index;
		private string _Address;
		private int _Port;
		private int _Timeout;

		/// <summary>
		/// Leaves Address null and the three numbers at zero until they are set.
		/// </summary>
		public AddressInfo() : base(new object ())
		{
		}

		public AddressInfo (int index, string address, int port, int timeout) : base(new object ())
		{
			_Index = index;
			_Address = address;
			_Port = port;
			_Timeout = timeout;
		}

		//Index
		public int Index
		{
			get { return _Index;}
			set { _Index = value;}
		}

		//Address
		public string Address
		{
			get { return _Address;}
			set { _Address = value;}
		}

		//Port
		public int Port
		{
			get { return _Port;}
			set { _Port = value;}
		}

		//Timeout
		public int Timeout
		{
			get { return _Timeout;}
			set { _Timeout = value;}
		}
	}
}
