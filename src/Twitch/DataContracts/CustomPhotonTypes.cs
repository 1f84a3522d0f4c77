using System;
using System.Collections.Generic;

namespace Twitch.DataContracts
{
    // The types that travel inside Photon messages beyond Photon's own: Guid as its 16 bytes (Guid.ToByteArray),
    // Twitch.Math.Vector3 as 12 bytes (X, Y, Z as little-endian floats).
    public class CustomPhotonTypes
    {
        public Type Type { get; private set; }
        public byte TypeCode { get; private set; }
        public Func<object, byte[]> SerializeFunction { get; private set; }
        public Func<byte[], object> DeserializeFunction { get; private set; }

        public CustomPhotonTypes(Type type, byte typeCode, Func<object, byte[]> serialize, Func<byte[], object> deserialize)
        {
            Type = type;
            TypeCode = typeCode;
            SerializeFunction = serialize;
            DeserializeFunction = deserialize;
        }

        /// <summary>
        /// Each type code must be unique and the same on both ends: (byte)'G' is 71 and (byte)'V'
        /// is 86. new Guid(b) throws unless b is exactly 16 bytes.
        /// </summary>
        public static List<CustomPhotonTypes> GetTypesToRegister()
        {
            return new List<CustomPhotonTypes>
            {
                new CustomPhotonTypes(typeof(Guid), (byte)'G', o => ((Guid)o).ToByteArray(), b => new Guid(b)),
                new CustomPhotonTypes(typeof(Twitch.Math.Vector3), (byte)'V', SerializeVector, DeserializeVector),
            };
        }

        private static byte[] SerializeVector(object o)
        {
            Twitch.Math.Vector3 v = (Twitch.Math.Vector3)o;
            // Fixed size of 12: X at offset 0, Y at 4, Z at 8, four bytes per float.
            byte[] bytes = new byte[12];
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 4), v.X);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 4, 4), v.Y);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 8, 4), v.Z);
            return bytes;
        }

        /// <summary>
        /// Needs at least 12 bytes or BitConverter.ToSingle throws. Any bytes past offset 11 are
        /// ignored.
        /// </summary>
        private static object DeserializeVector(byte[] b)
        {
            return new Twitch.Math.Vector3(BitConverter.ToSingle(b, 0), BitConverter.ToSingle(b, 4), BitConverter.ToSingle(b, 8));
        }
    }
}
