// DT4000 stand-in: a small console program that plays the DT4000 shop-floor terminal, which is a device and is not rebuilt here.
// It listens on 127.0.0.1 at the port given as its argument, accepts every connection, prints each chunk
// that it receives as hex bytes as soon as it arrives, and sends each line typed on its standard input to every open connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DT4000
{
	/// <summary>Program----the terminal stand-in.
	/// </summary>
	class Program
	{
		private static List<Socket> _Connections = new List<Socket>();

		static void Main(string[] args)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("DT4000 stand-in listening on " + listener.LocalEndpoint);
			new Thread(() => Accept(listener)) { IsBackground = true }.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				byte[] data = Encoding.ASCII.GetBytes(line);
				lock (_Connections)
				{
					foreach (Socket connection in _Connections)
						connection.Send(data);
				}
			}
			Thread.Sleep(Timeout.Infinite);//without input it goes on serving.
		}

		private static void Accept(TcpListener listener)
		{
			while (true)
			{
				Socket connection = listener.AcceptSocket();
				Console.WriteLine(connection.RemoteEndPoint + " connected");
				lock (_Connections) _Connections.Add(connection);
				new Thread(() => Read(connection)) { IsBackground = true }.Start();
			}
		}

		private static void Read(Socket connection)
		{
			byte[] buffer = new byte[1024];
			int read;
			try
			{
				while ((read = connection.Receive(buffer)) > 0)
					Console.WriteLine(connection.RemoteEndPoint + " > " + BitConverter.ToString(buffer, 0, read).Replace("-", " "));
			}
			catch (SocketException)
			{
			}
			Console.WriteLine(connection.RemoteEndPoint + " closed");
			lock (_Connections) _Connections.Remove(connection);
			connection.Close();
		}
	}
}
