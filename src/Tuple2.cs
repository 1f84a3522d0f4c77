using System;

/// <summary>
/// Mutable and serializable, with a parameterless constructor for serializers. Unlike System.Tuple,
/// its values can be changed after creation.
/// </summary>
[Serializable]
public class Tuple2<T0, T1>
{
	public T0 First { get; set; }
	public T1 Second { get; set; }

	public Tuple2()
	{
	}

	public Tuple2(T0 first, T1 second)
	{
		First = first;
		Second = second;
	}
}
