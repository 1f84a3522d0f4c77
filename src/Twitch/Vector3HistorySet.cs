using System.Collections.Generic;

namespace Twitch
{
	public class Vector3HistorySet
	{
		public static int MaxExtrapolationTimeInMS = 250;

		private struct Entry
		{
			public Math.Vector3 Value;
			public int Timestamp;
		}

		private readonly int capacity;
		private readonly List<Entry> entries = new List<Entry>();

		public Vector3HistorySet(int capacity)
		{
			// At least two entries are kept, because extrapolation reads the last two.
			this.capacity = System.Math.Max(2, capacity);
		}

		public int LastTimestamp
		{
			get { return entries.Count > 0 ? entries[entries.Count - 1].Timestamp : 0; }
		}

		public void Add(Math.Vector3 value, int timestamp)
		{
			int index = entries.Count;
			// Entries stay sorted by timestamp. A late sample is inserted in its place, and an
			// equal timestamp goes after the existing one.
			while (index > 0 && entries[index - 1].Timestamp > timestamp)
			{
				index--;
			}
			entries.Insert(index, new Entry { Value = value, Timestamp = timestamp });
			// The oldest entry is dropped, even when the sample just added was that oldest one.
			if (entries.Count > capacity)
			{
				entries.RemoveAt(0);
			}
		}

		public void Reset(Math.Vector3 value)
		{
			entries.Clear();
			// Reset leaves a single entry at timestamp 0, so every query returns this value until
			// more samples arrive.
			entries.Add(new Entry { Value = value, Timestamp = 0 });
		}

		public bool TryGetInterpolatedValue(int time, ref Math.Vector3 value)
		{
			if (entries.Count == 0)
			{
				return false;
			}
			Entry last = entries[entries.Count - 1];
			if (entries.Count == 1 || time <= entries[0].Timestamp)
			{
				// With one entry, or a time at or before the first sample, the value is held
				// rather than extrapolated backwards.
				value = entries.Count == 1 || time >= last.Timestamp ? last.Value : entries[0].Value;
				return true;
			}
			if (time >= last.Timestamp)
			{
				Entry previous = entries[entries.Count - 2];
				int span = last.Timestamp - previous.Timestamp;
				// Extrapolation is capped at MaxExtrapolationTimeInMS. For example, (0,0,0) at 100
				// and (10,0,0) at 200 queried at 500 gives ahead 250 and the value (35,0,0).
				int ahead = System.Math.Min(time - last.Timestamp, MaxExtrapolationTimeInMS);
				value = span > 0 ? last.Value + (last.Value - previous.Value) * ((float)ahead / span) : last.Value;
				return true;
			}
			for (int i = entries.Count - 1; i > 0; i--)
			{
				Entry a = entries[i - 1];
				Entry b = entries[i];
				if (time >= a.Timestamp && time <= b.Timestamp)
				{
					// Equal timestamps give t 1, which takes the later entry's value.
					float t = b.Timestamp > a.Timestamp ? (float)(time - a.Timestamp) / (b.Timestamp - a.Timestamp) : 1f;
					value = a.Value + (b.Value - a.Value) * t;
					return true;
				}
			}
			return false;
		}
	}
}
