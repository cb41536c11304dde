// DT4000Example: how a caller uses ObjectModel's DTItem with a DT4000 terminal (or the stand-in in stubs/DT4000).
// Usage: DT4000Example HOST PORT
using System;
using System.Net.Sockets;
using System.Text;
using log4net;
using log4net.Config;
using ObjectModel;

namespace DT4000Example
{
	/// <summary>Program----the example.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			// Missing arguments or a non-numeric port throw here, before anything connects.
			AddressInfo address = new AddressInfo(1, args[0], int.Parse(args[1]), 5);
			// Sets up log4net on the repository of the assembly that holds MESLogInfo, with the
			// console appender BasicConfigurator installs, so log.Write output shows on the
			// console.
			BasicConfigurator.Configure(LogManager.GetRepository(typeof(MESLogInfo).Assembly));
			MESLogInfo log = new MESLogInfo();
			// The name is "DT" plus the index, e.g. "DT1" for index 1.
			DTItem terminal = new DTItem(address.Address, "DT" + address.Index, address.Port, ProtocolType.Tcp, new Session(address.Timeout));
			terminal.OnReceive += (sender, rcv, rcvlen) =>
			{
				// Only the first rcvlen bytes of the buffer are decoded as ASCII.
				string text = Encoding.ASCII.GetString(rcv, 0, rcvlen);
				Console.WriteLine("received: " + text);
				log.Write(terminal.Name + " sent " + text);
			};
			terminal.OnConnect += (sender, e) => { };//raised after each chunk received.
			terminal.OnDisconnect += (sender, e) => Console.WriteLine("the terminal closed the connection");

			// Handlers are attached before Connect, so any event raised once the link is up
			// already has a subscriber.
			DTStatus status = terminal.Connect();
			Console.WriteLine("status: " + status);
			// Any status other than Connected ends the program without sending anything.
			if (status != DTStatus.Connected) return;
			terminal.SendMsg2LED("HELLO");
			terminal.SendMsg2LED("LINE 2");
			terminal.SetAutoReportTime(1);
			Console.WriteLine("GetConnectStatus: " + terminal.GetConnectStatus(1));
			Console.WriteLine("GetDataFromEthernet: " + terminal.GetDataFromEthernet(1));
			Console.WriteLine("Enter disconnects.");
			// Keeps the process alive, so received chunks go on printing until Enter is pressed.
			Console.ReadLine();
			terminal.DisConnect();
		}
	}
}
