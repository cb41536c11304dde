/*
 * Checks the plain parts of ObjectModel: SelectedItemCollection keeps order and shifts indexes on
 * Remove, Session and DTItem compute their time-out moments, and MESLogInfo writes reach log4net.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using ObjectModel;
using Xunit;

namespace ObjectModel.Tests
{
	/// <summary>SelectedItemCollection, Session and DTItem time-outs, MESLogInfo.
	/// </summary>
	public class ModelTests
	{
		[Fact]
		public void SelectedItemCollectionKeepsItems()
		{
			SelectedItemCollection items = new SelectedItemCollection(this);
			AddressInfo first = new AddressInfo(1, "127.0.0.1", 3000, 5);
			AddressInfo second = new AddressInfo(2, "127.0.0.1", 3001, 5);
			Assert.Equal(0, items.Add(first));
			Assert.Equal(1, items.Add(second));
			Assert.Same(second, items[1]);
			// Removing the first item moves the second from index 1 to index 0.
			items.Remove(first);
			Assert.Equal(1, items.Count);
			Assert.Same(second, items[0]);
		}

		[Fact]
		public void TimeoutsAddMinutesAndSeconds()
		{
			DateTime start = new DateTime(2026, 1, 1, 8, 0, 0);
			// A Session time-out of 30 gives start plus 30 minutes, while a DTItem Timeout of 30
			// below gives start plus 30 seconds.
			Assert.Equal(start.AddMinutes(30), new Session(30, "S1", start).SessionOutTime);
			DTItem item = new DTItem();
			item.TimeoutDateTime = start;
			item.Timeout = 30;
			Assert.Equal(start.AddSeconds(30), item.DTOutTime);
		}

		[Fact]
		public void WriteReachesTheLog()
		{
			MemoryAppender appender = new MemoryAppender();
			// MemoryAppender keeps events in memory, so the test reads back the rendered message
			// from the repository MESLogInfo's assembly uses.
			BasicConfigurator.Configure(LogManager.GetRepository(typeof(MESLogInfo).Assembly), appender);
			new MESLogInfo().Write("station 7 done");
			Assert.Contains(appender.GetEvents(), e => e.RenderedMessage == "station 7 done");
		}
	}
}
