// Stand-in for the server side of a Photon connection (Photon Server's peer), used by the stand-in servers (stubs/Servers): reads a client's frames and answers in the same form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ExitGames.Client.Photon
{
	public class ServerPeer : IDisposable
	{
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly object writeLock = new object();

		public ServerPeer(TcpClient client)
		{
			this.client = client;
			client.NoDelay = true;
			stream = client.GetStream();
		}

		// The custom types the servers know (code -> their own type); an unregistered code arrives as a CustomValue.
		public static readonly CustomTypes CustomTypes = new CustomTypes();

		// The time base of PhotonPeer.ServerTimeInMilliSeconds on the clients of this process.
		public static int ServerTimeInMilliSeconds { get { return Environment.TickCount; } }

		public string ApplicationName { get; private set; }
		public EndPoint RemoteEndPoint { get { return client.Client.RemoteEndPoint; } }
		public bool IsConnected { get; private set; } = true;
		public object UserData { get; set; }

		// Reads frames until the client goes away (or Disconnect/Dispose), answering pings itself and handing each
		// operation request to onRequest on this thread. Blocks; run it on a task per connection.
		public void Run(Action<ServerPeer, OperationRequest> onRequest)
		{
			try
			{
				while (IsConnected)
				{
					Frame f = Protocol.ReadFrame(stream, CustomTypes);
					if (f == null) break;
					switch (f.Kind)
					{
						case MessageKind.Init:
							ApplicationName = f.DebugMessage;
							break;
						case MessageKind.Ping:
							Frame pong = new Frame { Kind = MessageKind.Pong };
							pong.Parameters[0] = f.Parameters[0];
							pong.Parameters[1] = ServerTimeInMilliSeconds;
							Send(pong);
							break;
						case MessageKind.Request:
							onRequest(this, new OperationRequest { OperationCode = f.Code, Parameters = f.Parameters });
							break;
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
			Dispose();
		}

		public bool SendResponse(OperationResponse response)
		{
			return Send(new Frame { Kind = MessageKind.Response, Code = response.OperationCode, ReturnCode = response.ReturnCode, DebugMessage = response.DebugMessage, Parameters = response.Parameters });
		}

		public bool SendResponse(byte operationCode, short returnCode, Dictionary<byte, object> parameters, string debugMessage = null)
		{
			return Send(new Frame { Kind = MessageKind.Response, Code = operationCode, ReturnCode = returnCode, DebugMessage = debugMessage, Parameters = parameters });
		}

		public bool SendEvent(EventData eventData)
		{
			return SendEvent(eventData.Code, eventData.Parameters);
		}

		public bool SendEvent(byte eventCode, Dictionary<byte, object> parameters)
		{
			return Send(new Frame { Kind = MessageKind.Event, Code = eventCode, Parameters = parameters });
		}

		// Tells the client why it is dropped (it reports that status) and closes the connection.
		public void Disconnect(StatusCode reason = StatusCode.DisconnectByServerLogic)
		{
			Send(new Frame { Kind = MessageKind.Disconnect, ReturnCode = (short)reason });
			Dispose();
		}

		public void Dispose()
		{
			IsConnected = false;
			client.Dispose();
		}

		bool Send(Frame frame)
		{
			byte[] body = Protocol.EncodeFrame(frame, CustomTypes);
			try
			{
				lock (writeLock) Protocol.WriteFrameBytes(stream, body);
				return true;
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
			Dispose();
			return false;
		}
	}
}
