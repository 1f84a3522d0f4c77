using System.Collections.Generic;

namespace Twitch.DataContracts
{
    public static class DataContractExtensions
    {
        /// <summary>
        /// Throws InvalidCastException if ContractSerializer returns an object that is not a T.
        /// </summary>
        public static T FromParams<T>(this Dictionary<byte, object> parameters) where T : new()
        {
            return (T)ContractSerializer.FromParams(typeof(T), parameters);
        }
    }
}
