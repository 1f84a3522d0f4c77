// Stand-in for ExitGames.Client.Photon.PhotonPeer (Photon client): a small working client over TCP that speaks the stand-in's own form (Protocol).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		readonly IPhotonPeerListener listener;
		readonly object sync = new object();
		readonly object writeLock = new object();
		readonly Queue<Action> queue = new Queue<Action>();
		TcpClient client;
		NetworkStream stream;
		int generation;
		int serverTimeOffset;
		bool serverTimeKnown;

		/// <summary>
		/// protocolType is ignored: this stub always uses TCP, where Photon's peer uses UDP for
		/// ConnectionProtocol.Udp.
		/// </summary>
		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			this.listener = listener;
		}

		public PeerStateValue PeerState { get; private set; }
		public int RoundTripTime { get; private set; }
		public int ServerTimeInMilliSeconds { get { lock (sync) return serverTimeKnown ? Environment.TickCount + serverTimeOffset : 0; } }

		public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
		{
			return Protocol.TryRegisterType(customType, code, serializeMethod, constructor);
		}

		public bool Connect(string serverAddress, string applicationName)
		{
			int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
			{
				listener.DebugReturn(DebugLevel.ERROR, "Connect() failed: the address '" + serverAddress + "' is not host:port.");
				return false;
			}
			string host = serverAddress.Substring(0, colon);
			TcpClient c = new TcpClient();
			int gen;
			lock (sync)
			{
				if (PeerState != PeerStateValue.Disconnected) return false;
				PeerState = PeerStateValue.Connecting;
				gen = ++generation;
				client = c;
				serverTimeKnown = false;
			}
			Task.Run(async () =>
			{
				NetworkStream s;
				try
				{
					await c.ConnectAsync(host, port);
					c.NoDelay = true;
					s = c.GetStream();
					Protocol.WriteFrame(s, new Frame { Kind = MessageKind.Init, DebugMessage = applicationName });
					Protocol.WriteFrame(s, PingFrame());
				}
				catch (Exception e)
				{
					c.Dispose();
					// As Photon does: the failed connect is reported, then the peer's disconnect.
					Enqueue(gen, () =>
					{
						Report(e is System.Security.SecurityException || e is UnauthorizedAccessException ? StatusCode.SecurityExceptionOnConnect : StatusCode.ExceptionOnConnect, "Connect failed: " + e.Message);
						listener.OnStatusChanged(StatusCode.Disconnect);
					}, true);
					return;
				}
				lock (sync)
				{
					if (gen != generation) { c.Dispose(); return; }
					stream = s;
				}
				Enqueue(gen, () => { PeerState = PeerStateValue.Connected; listener.OnStatusChanged(StatusCode.Connect); }, false);
				ReadLoop(gen, s);
			});
			return true;
		}

		/// <summary>
		/// Writes at once on the caller's thread and ignores sendReliable and channelId; Photon
		/// queues operations until Service() sends them.
		/// </summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId = 0)
		{
			if (PeerState != PeerStateValue.Connected) return false;
			return Send(new Frame { Kind = MessageKind.Request, Code = customOpCode, Parameters = customOpParameters ?? new Dictionary<byte, object>() });
		}

		public void FetchServerTimestamp()
		{
			if (PeerState == PeerStateValue.Connected) Send(PingFrame());
		}

		public void Service()
		{
			while (true)
			{
				Action a;
				lock (sync)
				{
					if (queue.Count == 0) return;
					a = queue.Dequeue();
				}
				a();
			}
		}

		public void Disconnect()
		{
			lock (sync)
			{
				if (PeerState == PeerStateValue.Disconnected) return;
				Close();
				queue.Clear();
				queue.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
			}
		}

		static Frame PingFrame()
		{
			Frame f = new Frame { Kind = MessageKind.Ping };
			f.Parameters[0] = Environment.TickCount;
			return f;
		}

		bool Send(Frame frame)
		{
			NetworkStream s;
			int gen;
			lock (sync) { s = stream; gen = generation; }
			if (s == null) return false;
			byte[] body = Protocol.EncodeFrame(frame);
			try
			{
				lock (writeLock) Protocol.WriteFrameBytes(s, body);
				return true;
			}
			catch (Exception e)
			{
				Enqueue(gen, () => Report(StatusCode.Exception, "Send failed: " + e.Message), true);
				return false;
			}
		}

		void ReadLoop(int gen, NetworkStream s)
		{
			while (true)
			{
				byte[] body;
				try { body = Protocol.ReadFrameBytes(s); }
				catch (Exception e)
				{
					Enqueue(gen, () => Report(StatusCode.ExceptionOnReceive, "Receive failed: " + e.Message), true);
					return;
				}
				if (body == null) { Enqueue(gen, () => Report(StatusCode.DisconnectByServer, null), true); return; }
				Frame f;
				try { f = Protocol.DecodeFrame(body); }
				catch (Exception e)
				{
					Enqueue(gen, () => listener.DebugReturn(DebugLevel.ERROR, "Could not read a message: " + e.Message), false);
					continue;
				}
				switch (f.Kind)
				{
					case MessageKind.Response:
						OperationResponse r = new OperationResponse { OperationCode = f.Code, ReturnCode = f.ReturnCode, DebugMessage = f.DebugMessage, Parameters = f.Parameters };
						Enqueue(gen, () => listener.OnOperationResponse(r), false);
						break;
					case MessageKind.Event:
						EventData ev = new EventData { Code = f.Code, Parameters = f.Parameters };
						Enqueue(gen, () => listener.OnEvent(ev), false);
						break;
					case MessageKind.Pong:
						int now = Environment.TickCount;
						int rtt = Math.Max(0, now - (int)f.Parameters[0]);
						int server = (int)f.Parameters[1];
						lock (sync)
						{
							if (gen != generation) return;
							RoundTripTime = rtt;
							serverTimeOffset = server + rtt / 2 - now;
							serverTimeKnown = true;
						}
						break;
					case MessageKind.Disconnect:
						StatusCode code = (StatusCode)f.ReturnCode;
						Enqueue(gen, () => Report(code, null), true);
						return;
				}
			}
		}

		// Queues a callback for the next Service(), if the connection it belongs to is still the current one;
		// a closing callback ends that connection at once (PeerState Disconnected).
		void Enqueue(int gen, Action a, bool closes)
		{
			lock (sync)
			{
				if (gen != generation) return;
				if (closes) Close();
				queue.Enqueue(a);
			}
		}

		void Close()
		{
			generation++;
			PeerState = PeerStateValue.Disconnected;
			if (client != null) client.Dispose();
			client = null;
			stream = null;
		}

		void Report(StatusCode code, string message)
		{
			if (message != null) listener.DebugReturn(DebugLevel.ERROR, message);
			listener.OnStatusChanged(code);
		}
	}
}
