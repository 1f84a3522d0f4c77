// Stand-in for IxroNix SerializableDictionary: a dictionary that serialized assets can fill.
using System.Collections.Generic;

namespace IxroNix
{
	[System.Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
