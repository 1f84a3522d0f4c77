using System;

namespace Twitch
{
	/// <summary>
	/// A mutable pair with settable members, unlike System.Tuple.
	/// </summary>
	[Serializable]
	public class Tuple<T0, T1>
	{
		public T0 First { get; set; }
		public T1 Second { get; set; }

		public Tuple()
		{
		}

		public Tuple(T0 first, T1 second)
		{
			First = first;
			Second = second;
		}
	}
}
