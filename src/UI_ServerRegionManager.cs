/*
 * Debug overlay that shows the home server's host, region and half its round trip time, plus the
 * game server when a lobby or session client is connected. F5 flips the group between visible and
 * hidden; Instance is only set in Start, so it is null before then.
 */
using UnityEngine;
using Twitch;

public partial class UI_ServerRegionManager : MonoBehaviour {

	static public UI_ServerRegionManager Instance {
		get {
			return _Instance;
		}
	}

	void Start () {
		_Instance = this;
	}
	
	public void ToggleVisibility(bool on) {
		mainGroup.alpha = on ? 1f : 0f;
	}

	void Update () {
	
		if(Input.GetKeyDown(KeyCode.F5)) {
			// Acts as a toggle for alpha 0 or 1; any other value is mirrored, so 0.3 becomes 0.7.
			mainGroup.alpha = 1f - mainGroup.alpha;
		}
	
		if(HomeServerManager.Client != null && HomeServerManager.BasicServerData != null) {
			string gameServerData = string.Empty;
			// The lobby client is used first; the game session client is used only when the lobby
			// client has no peer.
			if(LobbyClient.uglyInstance != null && LobbyClient.uglyInstance.ClientObj != null && LobbyClient.uglyInstance.ClientObj.Peer != null)
            { 
                RegionIDs gameServerRegionID = LobbyClient.uglyInstance.ClientObj.lastServerRegion;
                gameServerData = string.Format("    GS: {0} ({1}) [{2}ms]", 
                    LobbyClient.uglyInstance.ClientObj.lastHostName ?? "<unknown host>", 
                    gameServerRegionID == RegionIDs.None ? "<unknown region>" : gameServerRegionID.ToString(),
                    LobbyClient.uglyInstance.ClientObj.Peer.RoundTripTime / 2);
			}
			else if(GameSession.Instance != null && GameSession.Instance.Client != null && GameSession.Instance.Client.Peer != null)
            {
                RegionIDs gameServerRegionID = GameSession.Instance.Client.lastServerRegion;
                gameServerData = string.Format("    GS: {0} ({1}) [{2}ms]", 
                    GameSession.Instance.Client.lastHostName ?? "<unknown host>", 
                    gameServerRegionID == RegionIDs.None ? "<unknown region>" : gameServerRegionID.ToString(),
                    GameSession.Instance.Client.Peer.RoundTripTime / 2);
			}

			// Only the home server client itself is null-checked, so its peer must already exist
			// here.
			regionText.text = string.Format("HS: {0} ({1}) [{2}ms]{3}", 
				HomeServerManager.BasicServerData.HostName, 
				HomeServerManager.BasicServerData.RegionID, 
				HomeServerManager.Client.Peer.RoundTripTime / 2,
				gameServerData);

		}
		else {
			// The text is cleared whenever the home server client or its data is missing.
			regionText.text = string.Empty;
		} 
	}
}
