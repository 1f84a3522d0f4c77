using System;

namespace Twitch
{
	/// <summary>
	/// A mutable four-member group with settable members, unlike System.Tuple.
	/// </summary>
	[Serializable]
	public class Tuple4<T0, T1, T2, T3>
	{
		public T0 First { get; set; }
		public T1 Second { get; set; }
		public T2 Third { get; set; }
		public T3 Fourth { get; set; }

		public Tuple4()
		{
		}

		public Tuple4(T0 first, T1 second, T2 third, T3 fourth)
		{
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
		}
	}
}
