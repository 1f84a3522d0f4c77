using System.Collections.Generic;
using UnityEngine;

public partial class OfflineGameSession
{
	/// <summary>
	/// No initialiser, so the list is null until assigned.
	/// </summary>
	public List<DummyRemotePlayer> players;
}
