// Stand-in for Photon's wire protocol (ExitGames.Client.Photon.Protocol): the stand-in's own binary form, shared by PhotonPeer and the stand-in servers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	// Frame on the stream: int32 length (little-endian) + body.
	// Body: kind byte, code byte (operation or event code; for Disconnect unused), int16 return code (responses; the
	// StatusCode for Disconnect), debug message (a value: null or string), parameter count int32, then per parameter
	// key byte + value. A value is a type tag byte followed by its data (see Tag).
	public enum MessageKind : byte
	{
		Init = 0,       // client -> server, first frame; DebugMessage = application name
		Request = 1,
		Response = 2,
		Event = 3,
		Ping = 4,       // client -> server; parameter 0 = client time (int)
		Pong = 5,       // server -> client; parameter 0 = the echoed client time, 1 = server time in ms (int)
		Disconnect = 6  // server -> client; ReturnCode = the StatusCode the client reports
	}

	public class Frame
	{
		public MessageKind Kind;
		public byte Code;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	// A custom-typed value whose code has no registered serializer on this side: kept as its bytes and written back unchanged
	// (an array of them arrives as CustomValue[] and goes back as an array of that code).
	public class CustomValue
	{
		public byte Code;
		public byte[] Data;
	}

	public class CustomTypes
	{
		internal class Custom
		{
			public Type Type;
			public byte Code;
			public SerializeMethod Serialize;
			public DeserializeMethod Deserialize;
		}

		internal readonly ConcurrentDictionary<Type, Custom> byType = new ConcurrentDictionary<Type, Custom>();
		internal readonly ConcurrentDictionary<byte, Custom> byCode = new ConcurrentDictionary<byte, Custom>();

		public bool TryRegister(Type type, byte typeCode, SerializeMethod serializeFunction, DeserializeMethod deserializeFunction)
		{
			lock (this)
			{
				if (type == null || byType.ContainsKey(type) || byCode.ContainsKey(typeCode)) return false;
				Custom c = new Custom { Type = type, Code = typeCode, Serialize = serializeFunction, Deserialize = deserializeFunction };
				byType[type] = c;
				byCode[typeCode] = c;
				return true;
			}
		}
	}

	public static class Protocol
	{
		enum Tag : byte
		{
			Null = 0,        // in a type descriptor: object (any value)
			Bool = 1,
			Byte = 2,
			Short = 3,
			Int = 4,
			Long = 5,
			Float = 6,
			Double = 7,
			String = 8,
			ByteArray = 9,   // int32 length + bytes
			ObjectArray = 10, // int32 count + values
			TypedArray = 11, // element type descriptor + int32 count + values
			Dictionary = 12, // key and value type descriptors + int32 count + key/value values
			Hashtable = 13,  // int32 count + key/value values
			Custom = 14      // code byte + int32 length + bytes from the registered SerializeMethod
		}

		// The custom types the game registers (PhotonPeer.RegisterType); ServerPeer.CustomTypes is a separate set, so servers
		// read the same bytes the same way in the game's process and in their own.
		public static readonly CustomTypes ClientTypes = new CustomTypes();

		public static bool TryRegisterType(Type type, byte typeCode, SerializeMethod serializeFunction, DeserializeMethod deserializeFunction)
		{
			return ClientTypes.TryRegister(type, typeCode, serializeFunction, deserializeFunction);
		}

		/// <summary>
		/// The bytes are this stub's own form (little-endian numbers, BinaryWriter strings), not
		/// Photon's big-endian binary protocol, so they differ from what Photon's
		/// Protocol.Serialize gives.
		/// </summary>
		public static byte[] Serialize(object value, CustomTypes types = null)
		{
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8, true)) Write(w, value, types);
			return ms.ToArray();
		}

		public static object Deserialize(byte[] data, CustomTypes types = null)
		{
			using (BinaryReader r = new BinaryReader(new MemoryStream(data), Encoding.UTF8)) return Read(r, types);
		}

		public static void Write(BinaryWriter w, object value, CustomTypes types = null)
		{
			types = types ?? ClientTypes;
			if (value == null) { w.Write((byte)Tag.Null); return; }
			Type t = value.GetType();
			if (t.IsEnum) { value = Convert.ChangeType(value, Enum.GetUnderlyingType(t)); t = value.GetType(); }
			CustomTypes.Custom custom;
			CustomValue raw = value as CustomValue;
			if (raw != null) { w.Write((byte)Tag.Custom); w.Write(raw.Code); w.Write(raw.Data.Length); w.Write(raw.Data); }
			else if (types.byType.TryGetValue(t, out custom))
			{
				byte[] data = custom.Serialize(value) ?? new byte[0];
				w.Write((byte)Tag.Custom); w.Write(custom.Code); w.Write(data.Length); w.Write(data);
			}
			else if (value is bool) { w.Write((byte)Tag.Bool); w.Write((bool)value); }
			else if (value is byte) { w.Write((byte)Tag.Byte); w.Write((byte)value); }
			else if (value is short) { w.Write((byte)Tag.Short); w.Write((short)value); }
			else if (value is int) { w.Write((byte)Tag.Int); w.Write((int)value); }
			else if (value is long) { w.Write((byte)Tag.Long); w.Write((long)value); }
			else if (value is float) { w.Write((byte)Tag.Float); w.Write((float)value); }
			else if (value is double) { w.Write((byte)Tag.Double); w.Write((double)value); }
			else if (value is string) { w.Write((byte)Tag.String); w.Write((string)value); }
			else if (value is byte[]) { byte[] b = (byte[])value; w.Write((byte)Tag.ByteArray); w.Write(b.Length); w.Write(b); }
			else if (t == typeof(object[]))
			{
				object[] a = (object[])value;
				w.Write((byte)Tag.ObjectArray); w.Write(a.Length);
				foreach (object o in a) Write(w, o, types);
			}
			else if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)value;
				w.Write((byte)Tag.TypedArray);
				if (t == typeof(CustomValue[]) && a.Length > 0) { w.Write((byte)Tag.Custom); w.Write(((CustomValue)a.GetValue(0)).Code); }
				else WriteType(w, t.GetElementType(), types);
				w.Write(a.Length);
				foreach (object o in a) Write(w, o, types);
			}
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary d = (IDictionary)value;
				Type[] args = t.GetGenericArguments();
				w.Write((byte)Tag.Dictionary); WriteType(w, args[0], types); WriteType(w, args[1], types); w.Write(d.Count);
				foreach (DictionaryEntry e in d) { Write(w, e.Key, types); Write(w, e.Value, types); }
			}
			else if (value is Hashtable)
			{
				Hashtable h = (Hashtable)value;
				w.Write((byte)Tag.Hashtable); w.Write(h.Count);
				foreach (DictionaryEntry e in h) { Write(w, e.Key, types); Write(w, e.Value, types); }
			}
			else throw new InvalidOperationException("Photon stand-in cannot serialize a value of type " + t.FullName + "; register it with PhotonPeer.RegisterType.");
		}

		public static object Read(BinaryReader r, CustomTypes types = null)
		{
			types = types ?? ClientTypes;
			Tag tag = (Tag)r.ReadByte();
			switch (tag)
			{
				case Tag.Null: return null;
				case Tag.Bool: return r.ReadBoolean();
				case Tag.Byte: return r.ReadByte();
				case Tag.Short: return r.ReadInt16();
				case Tag.Int: return r.ReadInt32();
				case Tag.Long: return r.ReadInt64();
				case Tag.Float: return r.ReadSingle();
				case Tag.Double: return r.ReadDouble();
				case Tag.String: return r.ReadString();
				case Tag.ByteArray: return r.ReadBytes(r.ReadInt32());
				case Tag.ObjectArray:
				{
					object[] a = new object[r.ReadInt32()];
					for (int i = 0; i < a.Length; i++) a[i] = Read(r, types);
					return a;
				}
				case Tag.TypedArray:
				{
					Type et = ReadType(r, types);
					Array a = Array.CreateInstance(et, r.ReadInt32());
					for (int i = 0; i < a.Length; i++) a.SetValue(Read(r, types), i);
					return a;
				}
				case Tag.Dictionary:
				{
					Type kt = ReadType(r, types), vt = ReadType(r, types);
					IDictionary d = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(kt, vt));
					int n = r.ReadInt32();
					for (int i = 0; i < n; i++) { object k = Read(r, types); d[k] = Read(r, types); }
					return d;
				}
				case Tag.Hashtable:
				{
					Hashtable h = new Hashtable();
					int n = r.ReadInt32();
					for (int i = 0; i < n; i++) { object k = Read(r, types); h[k] = Read(r, types); }
					return h;
				}
				case Tag.Custom:
				{
					byte code = r.ReadByte();
					byte[] data = r.ReadBytes(r.ReadInt32());
					CustomTypes.Custom custom;
					if (types.byCode.TryGetValue(code, out custom)) return custom.Deserialize(data);
					return new CustomValue { Code = code, Data = data };
				}
				default: throw new InvalidDataException("Photon stand-in: unknown type tag " + (byte)tag);
			}
		}

		static void WriteType(BinaryWriter w, Type t, CustomTypes types)
		{
			CustomTypes.Custom custom;
			if (t.IsEnum) t = Enum.GetUnderlyingType(t);
			if (t == typeof(object) || t == typeof(CustomValue)) w.Write((byte)Tag.Null);
			else if (types.byType.TryGetValue(t, out custom)) { w.Write((byte)Tag.Custom); w.Write(custom.Code); }
			else if (t == typeof(bool)) w.Write((byte)Tag.Bool);
			else if (t == typeof(byte)) w.Write((byte)Tag.Byte);
			else if (t == typeof(short)) w.Write((byte)Tag.Short);
			else if (t == typeof(int)) w.Write((byte)Tag.Int);
			else if (t == typeof(long)) w.Write((byte)Tag.Long);
			else if (t == typeof(float)) w.Write((byte)Tag.Float);
			else if (t == typeof(double)) w.Write((byte)Tag.Double);
			else if (t == typeof(string)) w.Write((byte)Tag.String);
			else if (t == typeof(Hashtable)) w.Write((byte)Tag.Hashtable);
			else if (t.IsArray && t.GetArrayRank() == 1) { w.Write((byte)Tag.TypedArray); WriteType(w, t.GetElementType(), types); }
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				Type[] args = t.GetGenericArguments();
				w.Write((byte)Tag.Dictionary); WriteType(w, args[0], types); WriteType(w, args[1], types);
			}
			else throw new InvalidOperationException("Photon stand-in cannot serialize an array or dictionary of " + t.FullName + "; register it with PhotonPeer.RegisterType.");
		}

		static Type ReadType(BinaryReader r, CustomTypes types)
		{
			Tag tag = (Tag)r.ReadByte();
			switch (tag)
			{
				case Tag.Null: return typeof(object);
				case Tag.Bool: return typeof(bool);
				case Tag.Byte: return typeof(byte);
				case Tag.Short: return typeof(short);
				case Tag.Int: return typeof(int);
				case Tag.Long: return typeof(long);
				case Tag.Float: return typeof(float);
				case Tag.Double: return typeof(double);
				case Tag.String: return typeof(string);
				case Tag.Hashtable: return typeof(Hashtable);
				case Tag.TypedArray: return ReadType(r, types).MakeArrayType();
				case Tag.Dictionary: { Type k = ReadType(r, types); return typeof(Dictionary<,>).MakeGenericType(k, ReadType(r, types)); }
				case Tag.Custom:
				{
					CustomTypes.Custom custom;
					return types.byCode.TryGetValue(r.ReadByte(), out custom) ? custom.Type : typeof(CustomValue);
				}
				default: throw new InvalidDataException("Photon stand-in: unknown type tag " + (byte)tag);
			}
		}

		public static byte[] EncodeFrame(Frame frame, CustomTypes types = null)
		{
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8, true))
			{
				w.Write((byte)frame.Kind);
				w.Write(frame.Code);
				w.Write(frame.ReturnCode);
				Write(w, frame.DebugMessage, types);
				Dictionary<byte, object> p = frame.Parameters ?? new Dictionary<byte, object>();
				w.Write(p.Count);
				foreach (KeyValuePair<byte, object> kv in p) { w.Write(kv.Key); Write(w, kv.Value, types); }
			}
			return ms.ToArray();
		}

		public static Frame DecodeFrame(byte[] body, CustomTypes types = null)
		{
			using (BinaryReader r = new BinaryReader(new MemoryStream(body), Encoding.UTF8))
			{
				Frame f = new Frame();
				f.Kind = (MessageKind)r.ReadByte();
				f.Code = r.ReadByte();
				f.ReturnCode = r.ReadInt16();
				f.DebugMessage = (string)Read(r, types);
				int n = r.ReadInt32();
				for (int i = 0; i < n; i++) { byte k = r.ReadByte(); f.Parameters[k] = Read(r, types); }
				return f;
			}
		}

		// Writes one frame (length + body). Callers sharing a stream between threads must serialize the calls.
		public static void WriteFrame(Stream stream, Frame frame, CustomTypes types = null)
		{
			WriteFrameBytes(stream, EncodeFrame(frame, types));
		}

		public static void WriteFrameBytes(Stream stream, byte[] body)
		{
			byte[] buf = new byte[4 + body.Length];
			BitConverter.TryWriteBytes(new Span<byte>(buf, 0, 4), body.Length);
			if (!BitConverter.IsLittleEndian) Array.Reverse(buf, 0, 4);
			Buffer.BlockCopy(body, 0, buf, 4, body.Length);
			stream.Write(buf, 0, buf.Length);
			stream.Flush();
		}

		// Reads one frame's body; null when the stream ended cleanly before a frame started.
		public static byte[] ReadFrameBytes(Stream stream)
		{
			byte[] len = new byte[4];
			if (!ReadFully(stream, len, true)) return null;
			if (!BitConverter.IsLittleEndian) Array.Reverse(len);
			int n = BitConverter.ToInt32(len, 0);
			if (n < 0) throw new InvalidDataException("Photon stand-in: bad frame length " + n);
			byte[] body = new byte[n];
			ReadFully(stream, body, false);
			return body;
		}

		public static Frame ReadFrame(Stream stream, CustomTypes types = null)
		{
			byte[] body = ReadFrameBytes(stream);
			return body == null ? null : DecodeFrame(body, types);
		}

		static bool ReadFully(Stream stream, byte[] buf, bool eofAllowedAtStart)
		{
			int off = 0;
			while (off < buf.Length)
			{
				int k = stream.Read(buf, off, buf.Length - off);
				if (k <= 0)
				{
					if (off == 0 && eofAllowedAtStart) return false;
					throw new EndOfStreamException("Photon stand-in: connection closed inside a frame");
				}
				off += k;
			}
			return true;
		}
	}
}
