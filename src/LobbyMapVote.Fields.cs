using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class LobbyMapVote
{
	public List<LobbyMapVoteTile> MapTiles = new List<LobbyMapVoteTile>();
	public GameObject ActiveVote;
	public GameObject VoteFinished;
	public UILabel TimerLabelText;
	public UILabel TimerText;
	public UILabel NextMapText;
	public UITexture BigMapImage;
	/// <summary>
	/// Created at declaration, so listeners can attach before any other setup.
	/// </summary>
	public strange.extensions.signal.impl.Signal<string> MapVoteSignal = new strange.extensions.signal.impl.Signal<string>();
	/// <summary>
	/// Both maps are keyed by map id. Keys are unique, so each id has one vote count and one tile.
	/// </summary>
	private Dictionary<string, int> IdToVotes = new Dictionary<string, int>();
	private Dictionary<string, LobbyMapVoteTile> IdToTile = new Dictionary<string, LobbyMapVoteTile>();
}
