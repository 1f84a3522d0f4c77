using System.Collections.Generic;

namespace Twitch.DataContracts
{
    // A message whose members travel as one Photon parameter each: parameter code i holds the i-th member
    // (public settable properties and public fields, base class first, in declaration order).
    public abstract class DataContract
    {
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
