// Stand-in for the Apex Utility AI attributes (Apex.AI.FriendlyNameAttribute, Apex.Serialization.ApexSerializationAttribute): editor and serializer metadata, kept as plain values.
using System;

namespace Apex.AI
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class FriendlyNameAttribute : Attribute
	{
		public FriendlyNameAttribute(string name, string description = null)
		{
			this.name = name;
			this.description = description;
		}

		public string name { get; private set; }
		public string description { get; private set; }
	}
}

namespace Apex.Serialization
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class ApexSerializationAttribute : Attribute
	{
		public object defaultValue { get; set; }
	}
}
