// Stand-in for UnityEngine.Ping (engine): an ICMP echo to the address, answered in the background.
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		public bool isDone { get; private set; }
		public int time { get; private set; } = -1;

		public Ping(string address)
		{
			Task.Run(() =>
			{
				try
				{
					var reply = new System.Net.NetworkInformation.Ping().Send(address, 1000);
					if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) time = (int)reply.RoundtripTime;
				}
				catch (System.Exception) { }
				isDone = true;
			});
		}
	}
}
