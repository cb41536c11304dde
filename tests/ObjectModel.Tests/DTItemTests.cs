using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ObjectModel;
using Xunit;

namespace ObjectModel.Tests
{
	/// <summary>DTItem against a TcpListener on 127.0.0.1 that plays the DT4000 terminal.
	/// </summary>
	public class DTItemTests : IDisposable
	{
		private const int WaitMs = 3000;
		/// <summary>
		/// Port 0 lets the system pick a free port, read back from LocalEndpoint, so no fixed port
		/// can collide.
		/// </summary>
		private TcpListener _Terminal = new TcpListener(IPAddress.Loopback, 0);
		private DTItem _Item;

		/// <summary>Connect gives the connection 200 ms, which it completes on a pool thread:
		/// the test host keeps the few pool threads of a small machine busy, so allow more.
		/// </summary>
		static DTItemTests()
		{
			ThreadPool.SetMinThreads(16, 16);
		}

		public DTItemTests()
		{
			_Terminal.Start();
			_Item = new DTItem("127.0.0.1", "DT1", ((IPEndPoint)_Terminal.LocalEndpoint).Port, ProtocolType.Tcp, new Session(1));
		}

		public void Dispose()
		{
			_Terminal.Stop();
		}

		/// <summary>Connects the item and returns the terminal's side of the connection.
		/// </summary>
		private Socket ConnectTerminal()
		{
			Assert.Equal(DTStatus.Connected, _Item.Connect());
			// Poll takes microseconds: 3000 * 1000 is 3 seconds to wait for a pending connection,
			// so AcceptSocket below does not block forever.
			Assert.True(_Terminal.Server.Poll(WaitMs * 1000, SelectMode.SelectRead));
			Socket side = _Terminal.AcceptSocket();
			// With this time-out Read throws after 3 seconds instead of hanging when fewer bytes
			// arrive than expected.
			side.ReceiveTimeout = WaitMs;
			return side;
		}

		private static string Read(Socket side, int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			// TCP may deliver a frame in pieces, so this loops until count bytes are in; a 0
			// return means the peer closed, and the shorter result then fails the comparison.
			while (read < count)
			{
				int n = side.Receive(data, read, count - read, SocketFlags.None);
				if (n == 0) break;
				read += n;
			}
			// E.g. the bytes 0x41 0x42 give "41 42".
			return BitConverter.ToString(data, 0, read).Replace("-", " ");
		}

		[Fact]
		public void ConnectTellsTheState()
		{
			ConnectTerminal();
			Assert.True(_Item.GetDTItemStatus());
			Assert.True(_Item.getStatus());

			int port = ((IPEndPoint)_Terminal.LocalEndpoint).Port;
			// With the listener stopped, a Connect to the same port has nothing to reach, so
			// Disconnected is expected.
			_Terminal.Stop();
			DTItem none = new DTItem("127.0.0.1", "DT2", port, ProtocolType.Tcp, new Session(1));
			Assert.Equal(DTStatus.Disconnected, none.Connect());
			Assert.False(none.GetDTItemStatus());
			// DisConnect on an item that never connected is expected not to throw.
			none.DisConnect();
		}

		[Fact]
		public void SendMsg2LEDSendsTheLedFrame()
		{
			Socket side = ConnectTerminal();
			_Item.SendMsg2LED("HELLO");
			// Exactly 13 bytes are read, so the whole frame must arrive and nothing else may come
			// before it.
			Assert.Equal("0D 00 40 00 00 00 61 00 48 45 4C 4C 4F", Read(side, 13));
		}

		[Fact]
		public void ControlFramesAndRawData()
		{
			Socket side = ConnectTerminal();
			// Each control call is expected to return 1 and put its frame on the wire before the
			// next call, so the reads below match in order.
			Assert.Equal(1, _Item.SetHostAliveCheck(0));
			Assert.Equal("09 00 40 00 00 00 12 00 0A", Read(side, 9));
			Assert.Equal(1, _Item.SendHostAlive());
			Assert.Equal("08 00 40 00 00 00 12 01", Read(side, 8));
			Assert.Equal(1, _Item.SetAutoReportTime(5));
			Assert.Equal("08 00 40 00 00 00 11 05", Read(side, 8));
			// Send writes the string's bytes with no frame around them.
			_Item.Send("AB");
			Assert.Equal("41 42", Read(side, 2));
		}

		[Fact]
		public void ReceiveRaisesOnReceiveThenOnDisconnect()
		{
			string received = null;
			ManualResetEvent gotData = new ManualResetEvent(false);
			ManualResetEvent connected = new ManualResetEvent(false);
			ManualResetEvent closed = new ManualResetEvent(false);
			_Item.OnReceive += (sender, rcv, rcvlen) => { received = BitConverter.ToString(rcv, 0, rcvlen); gotData.Set(); };
			_Item.OnConnect += (sender, e) => connected.Set();
			_Item.OnDisconnect += (sender, e) => closed.Set();
			Socket side = ConnectTerminal();

			side.Send(new byte[] { 0x01, 0x02, 0x03 });
			Assert.True(gotData.WaitOne(WaitMs));
			Assert.Equal("01-02-03", received);
			Assert.True(connected.WaitOne(WaitMs));

			// Closing the terminal side ends the item's stream, which is expected to raise
			// OnDisconnect.
			side.Close();
			Assert.True(closed.WaitOne(WaitMs));
		}

		[Fact]
		public void DisConnectClosesTheSocket()
		{
			ConnectTerminal();
			_Item.DisConnect();
			Assert.Equal(DTStatus.Disconnected, _Item.Status);
			Assert.True(_Item.IsStop);
			Assert.False(_Item.GetDTItemStatus());

			ManualResetEvent closed = new ManualResetEvent(false);
			// The handler is attached only now, so the event can come only from the second
			// connection, which also shows the item connects again after DisConnect.
			_Item.OnDisconnect += (sender, e) => closed.Set();
			ConnectTerminal().Close();
			Assert.True(closed.WaitOne(WaitMs));
			// DisConnect after the terminal already closed must still leave the status
			// Disconnected.
			_Item.DisConnect();
			Assert.Equal(DTStatus.Disconnected, _Item.Status);
		}

		[Fact]
		public void GetConnectStatusIsOneWhileTheTerminalIsUp()
		{
			// No Connect precedes this; 1 is expected just from the listener being up.
			Assert.Equal(1, _Item.GetConnectStatus(1));
		}

		[Fact]
		public void GetDataFromEthernetCountsWhatTheTerminalWrote()
		{
			Assert.Equal(0, _Item.GetDataFromEthernet(0));
			// AcceptSocket blocks until a client connects, so this relies on the
			// GetDataFromEthernet call above having opened a connection to the listener.
			using (Socket side = _Terminal.AcceptSocket())
			{
				side.Send(new byte[] { 0x31, 0x32, 0x33 });
				// The expected result is the count of bytes the terminal wrote, here 3.
				Assert.Equal(3, _Item.GetDataFromEthernet(1));
			}
		}

		[Fact]
		public void ExitDT4000ClosesTheLibraryConnection()
		{
			Assert.Equal(1, _Item.ExitDT4000());
		}

		/// <summary>Reads Connected on a pool thread, failing the test when it does not answer.
		/// </summary>
		private bool ReadConnected()
		{
			// Running the getter on a pool thread lets a getter that blocks fail the Wait after 3
			// seconds instead of stalling the run.
			Task<bool> connected = Task.Run(() => _Item.Connected);
			Assert.True(connected.Wait(WaitMs));
			return connected.Result;
		}

		[Fact]
		public void ConnectedTellsTheLinkState()
		{
			Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			client.Connect(_Terminal.LocalEndpoint);
			// The socket is assigned directly, bypassing Connect, so Connected is read on a link
			// the test controls.
			_Item.DTSocketClient = client;
			Socket side = _Terminal.AcceptSocket();
			Assert.True(ReadConnected());
			side.Send(new byte[] { 0x01 });
			// Once the byte is readable, Connected must still be true with unread data pending.
			client.Poll(WaitMs * 1000, SelectMode.SelectRead);
			Assert.True(ReadConnected());
			// Consuming the byte leaves end of stream as the only readable state after the close.
			client.Receive(new byte[1]);
			side.Close();
			client.Poll(WaitMs * 1000, SelectMode.SelectRead);
			Assert.False(ReadConnected());
			// The read above closed the socket; a read after close answers false as well.
			Assert.False(ReadConnected());
		}

		[Fact]
		public void QueueGivesBackInOrder()
		{
			// An empty queue gives "" rather than null or an exception.
			Assert.Equal("", _Item.Get());
			_Item.Put("first");
			_Item.Put("second");
			Assert.Equal(2, _Item.Size());
			Assert.Equal("first", _Item.Get());
			Assert.Equal("second", _Item.Get());
			Assert.Equal(0, _Item.Size());
			Assert.Equal("", _Item.Get());
		}
	}
}
