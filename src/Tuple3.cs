using System;

/// <summary>
/// Mutable and serializable, with a parameterless constructor for serializers, the same as Tuple2.
/// </summary>
[Serializable]
public class Tuple3<T0, T1, T2>
{
	public T0 First { get; set; }
	public T1 Second { get; set; }
	public T2 Third { get; set; }

	public Tuple3()
	{
	}

	public Tuple3(T0 first, T1 second, T2 third)
	{
		First = first;
		Second = second;
		Third = third;
	}
}
