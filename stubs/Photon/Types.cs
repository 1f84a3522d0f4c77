// Stand-in for the data and listener types of Photon's client library (ExitGames.Client.Photon): operation requests, responses, events, status codes.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public delegate byte[] SerializeMethod(object customObject);
	public delegate object DeserializeMethod(byte[] serializedCustomObject);

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class OperationRequest
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode] { get { object v; return Parameters.TryGetValue(parameterCode, out v) ? v : null; } set { Parameters[parameterCode] = value; } }
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode] { get { object v; return Parameters.TryGetValue(parameterCode, out v) ? v : null; } set { Parameters[parameterCode] = value; } }

		public override string ToString() { return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + "."; }
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key] { get { object v; return Parameters.TryGetValue(key, out v) ? v : null; } set { Parameters[key] = value; } }

		public override string ToString() { return "Event " + Code + "."; }
	}

	public enum StatusCode
	{
		SecurityExceptionOnConnect = 1022,
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		ExceptionOnReceive = 1039,
		TimeoutDisconnect = 1040,
		DisconnectByServer = 1041,
		DisconnectByServerUserLimit = 1042,
		DisconnectByServerLogic = 1043
	}

	public enum DebugLevel : byte
	{
		OFF = 0,
		ERROR = 1,
		WARNING = 2,
		INFO = 3,
		ALL = 5
	}

	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1
	}

	/// <summary>
	/// Lacks Photon's InitializingApplication (10); this stub's peer goes from Connecting straight
	/// to Connected.
	/// </summary>
	public enum PeerStateValue : byte
	{
		Disconnected = 0,
		Connecting = 1,
		Connected = 3,
		Disconnecting = 4
	}
}

namespace Photon
{
	// Makes the namespace `Photon` exist: src/ names it in `using Photon;` without using a type from it.
	internal static class NamespaceAnchor
	{
	}
}
