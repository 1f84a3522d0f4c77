using System.Collections.Generic;
using Xunit;

public class PriorityUpdateQueueTests
{
	/// <summary>
	/// Logs its name when started and is done after DoneAfter updates.
	/// </summary>
	class Item : IUpdateQueueItem
	{
		public string Name;
		public int Updates;
		public int DoneAfter = 1;
		public List<string> Log;
		public override void Start() { Log.Add(Name); }
		public override void Update() { Updates++; }
		public override bool IsDone() { return Updates >= DoneAfter; }
	}

	[Fact]
	public void StartsHighestPriorityFirstAndKeepsTheSlotLimit()
	{
		var log = new List<string>();
		// With one slot, only the first item added starts; the rest wait.
		var queue = new PriorityUpdateQueue<Item>(1);
		var first = new Item { Name = "first", Log = log, DoneAfter = 2 };
		queue.Add(first);
		queue.Add(new Item { Name = "low", Priority = 1, Log = log });
		queue.Add(new Item { Name = "high", Priority = 5, Log = log });
		Assert.Equal(new[] { "first" }, log);

		queue.Update();
		Assert.Empty(queue.GetDoneItemsThisUpdate());
		queue.Update();
		// First is done after its second update and is reported only for that update.
		Assert.Same(first, Assert.Single(queue.GetDoneItemsThisUpdate()));
		queue.Update();
		// The freed slot goes to priority 5 ahead of priority 1.
		Assert.Equal(new[] { "first", "high" }, log);
		Assert.Equal("low", Assert.Single(queue.GetWaitingItems()).Name);
	}
}
