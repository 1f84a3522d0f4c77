using System.Collections.Generic;

namespace Twitch.DataContracts
{
    // A message whose members travel packed together: parameter 0 holds an object[] of the members
    // (public settable properties and public fields, base class first, in declaration order).
    public abstract class CompactDataContract
    {
        public Dictionary<byte, object> ToParams()
        {
            return ContractSerializer.ToParams(this);
        }

        public Dictionary<byte, object> ToDictionary()
        {
            return ContractSerializer.ToParams(this);
        }

        public static T FromParams<T>(Dictionary<byte, object> parameters) where T : new()
        {
            return (T)ContractSerializer.FromParams(typeof(T), parameters);
        }
    }
}
