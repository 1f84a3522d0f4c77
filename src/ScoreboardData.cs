/*
 * Holds the scoreboard for the current GameSession: one row per player id, plus two team scores.
 * Callers feed it through the update methods, each of which sets a dirty flag instead of notifying
 * listeners. Update then fills in missing names, teams and pings from GameSession.Instance and
 * raises OnScoreChanged once if anything changed. Sorting and ranking put the highest score first,
 * with names breaking ties.
 */
using Twitch.DataContracts.GameServer;

public class ScoreboardData
{
	/// <summary>
	/// One row. Score fields come from ScoreData, while Name, Ping and sometimes Team are resolved
	/// from the live session players.
	/// </summary>
	public class PlayerScore
	{
		public global::System.Guid AccountId;

		public int PlayerId;

		public int Score;

		public int Kills;

		public int Deaths;

		public int Captures;

		public int Assists;

		public int Pwns;

		public string Name;

		public global::Twitch.TwitchTeams Team;

		public bool IsLocalPlayer;

		public int Ping;

		/// <summary>
		/// Becomes true once the player is found in the session. Until then Name reads Unknown.
		/// </summary>
		private bool hasSessionData;

		public bool HasSessionData
		{
			get
			{
				return hasSessionData;
			}
			private set
			{
				hasSessionData = value;
			}
		}

		public PlayerScore(ScoreData scoreData)
		{
			UpdateScore(scoreData);
		}

		public void UpdateScore(ScoreData scoreData)
		{
			AccountId = scoreData.AccountId;
			PlayerId = scoreData.PlayerId;
			Score = scoreData.Score;
			Team = scoreData.Team;
			Kills = scoreData.Kills;
			Deaths = scoreData.Deaths;
			Assists = scoreData.Assists;
			Captures = scoreData.Captures;
			Pwns = scoreData.PWNs;
			// The placeholder is set only while no session data exists. Once resolved, later
			// updates keep the name but take Team from scoreData, because SetSessionData returns
			// early.
			if (!HasSessionData)
			{
				Name = "Unknown";
			}
			SetSessionData();
		}

		public void UpdateName(string newName)
		{
			Name = newName;
		}

		public void SetSessionData()
		{
			if (HasSessionData)
			{
				return;
			}
			// In non-AI sessions the row is matched to the local player by ServerId, or else
			// looked up in RemotePlayers. If neither matches, HasSessionData stays false and
			// Update retries later.
			if (!GameSession.Instance.IsAISession && !GameSession.Instance.IsTdAISession)
			{
				GameSession instance = GameSession.Instance;
				if (instance.LocalPlayer != null && instance.LocalPlayer.ServerId == PlayerId)
				{
					Name = instance.LocalPlayer.AccountName;
					Team = instance.LocalPlayer.Team;
					Ping = instance.ServerPing;
					IsLocalPlayer = true;
					HasSessionData = true;
				}
				else
				{
					RemotePlayer value;
					if (instance.RemotePlayers.TryGetValue(PlayerId, out value))
					{
						Name = value.AccountName;
						Team = value.Team;
						Ping = value.Ping;
						HasSessionData = true;
					}
				}
				return;
			}
			GameSession session = GameSession.Instance;
			if (session.LocalPlayer != null && session.LocalPlayer.ServerId == PlayerId)
			{
				Name = session.LocalPlayer.AccountName;
				Team = session.LocalPlayer.Team;
				Ping = session.ServerPing;
				IsLocalPlayer = true;
				HasSessionData = true;
			}
			else
			{
				// In AI sessions, non-local rows resolve only through an AiGameSession's
				// BotPlayers. Where only IsTdAISession is true, they stay unresolved.
				if (GameSession.Instance.IsAISession)
				{
					LocalBotPlayer bot;
					if (GameSession.Instance is AiGameSession && (GameSession.Instance as AiGameSession).BotPlayers.TryGetValue(PlayerId, out bot))
					{
						Name = bot.AccountName;
						Team = bot.Team;
						Ping = bot.Ping;
						HasSessionData = true;
					}
				}
			}
		}

		/// <summary>
		/// Zeroes only Score, keeping kills, deaths and the other counts. It also forces name, team
		/// and ping to be looked up again.
		/// </summary>
		public void Reset()
		{
			Score = 0;
			HasSessionData = false;
		}

		public override string ToString()
		{
			return "(" + PlayerId + ") " + Score;
		}

		public string GetPropertyString(ScoreboardProperty type)
		{
			switch (type)
			{
			case ScoreboardProperty.Score:
				return Score.ToString();
			case ScoreboardProperty.Kills:
				return Kills.ToString();
			case ScoreboardProperty.Deaths:
				return Deaths.ToString();
			case ScoreboardProperty.KDR:
				// Divides by 1 when there are no deaths: 5 kills and 0 deaths give 5.00, while 7
				// kills and 2 deaths give 3.50.
				return (Deaths <= 0) ? string.Format("{0:0.00}", (float)Kills / 1f) : string.Format("{0:0.00}", (float)Kills / (float)Deaths);
			case ScoreboardProperty.Assists:
				return Assists.ToString();
			case ScoreboardProperty.Captures:
				return Captures.ToString();
			case ScoreboardProperty.Ping:
				return Ping.ToString();
			case ScoreboardProperty.PWNS:
				return Pwns.ToString();
			default:
				return string.Empty;
			}
		}
	}

	public delegate void ScoreboardEvent();

	public int TeamAScore;

	public int TeamBScore;

	public global::System.Collections.Generic.Dictionary<int, PlayerScore> PlayerScores;

	/// <summary>
	/// Set by the update methods and cleared by Update, so any number of changes between two Update
	/// calls produce a single OnScoreChanged.
	/// </summary>
	private bool isScoreboardUpdated;

	public event ScoreboardEvent OnScoreChanged;

	public ScoreboardData()
	{
		isScoreboardUpdated = false;
		PlayerScores = new global::System.Collections.Generic.Dictionary<int, PlayerScore>();
	}

	public void UpdatePlayerScore(ScoreData newScoreData)
	{
		if (PlayerScores.ContainsKey(newScoreData.PlayerId))
		{
			PlayerScores[newScoreData.PlayerId].UpdateScore(newScoreData);
		}
		else
		{
			PlayerScores[newScoreData.PlayerId] = new PlayerScore(newScoreData);
		}
		isScoreboardUpdated = true;
	}

	/// <summary>
	/// Marks the board dirty even when the id is unknown and nothing changed.
	/// </summary>
	public void UpdatePlayerPing(int playerId, int ping)
	{
		if (PlayerScores.ContainsKey(playerId))
		{
			PlayerScores[playerId].Ping = ping;
		}
		isScoreboardUpdated = true;
	}

	public void UpdatePlayerTeam(int playerId, global::Twitch.TwitchTeams team)
	{
		if (PlayerScores.ContainsKey(playerId))
		{
			PlayerScores[playerId].Team = team;
		}
		isScoreboardUpdated = true;
	}

	public void UpdateTeamScore(TeamScoreData teamScoreData)
	{
		TeamAScore = teamScoreData.TeamAScore;
		TeamBScore = teamScoreData.TeamBScore;
		isScoreboardUpdated = true;
	}

	/// <summary>
	/// The board is marked dirty only when a row was actually removed.
	/// </summary>
	public void RemovePlayerFromScoreboard(int playerId)
	{
		if (PlayerScores.ContainsKey(playerId))
		{
			PlayerScores.Remove(playerId);
			isScoreboardUpdated = true;
		}
	}

	/// <summary>
	/// Keeps every row but resets it, then calls Update at once, which re-resolves session data and
	/// raises OnScoreChanged.
	/// </summary>
	public void Reset()
	{
		TeamAScore = 0;
		TeamBScore = 0;
		foreach (PlayerScore value in PlayerScores.Values)
		{
			value.Reset();
		}
		isScoreboardUpdated = true;
		Update();
	}

	/// <summary>
	/// Unlike Reset, this removes all rows rather than zeroing them.
	/// </summary>
	public void ClearScores()
	{
		TeamAScore = 0;
		TeamBScore = 0;
		PlayerScores.Clear();
		isScoreboardUpdated = true;
		Update();
	}

	public void Update()
	{
		foreach (PlayerScore value in PlayerScores.Values)
		{
			if (!value.HasSessionData)
			{
				value.SetSessionData();
			}
		}
		if (isScoreboardUpdated)
		{
			isScoreboardUpdated = false;
			if (this.OnScoreChanged != null)
			{
				this.OnScoreChanged.Invoke();
			}
		}
	}

	public PlayerScore GetTopPlayer()
	{
		PlayerScore playerScore = null;
		foreach (global::System.Collections.Generic.KeyValuePair<int, PlayerScore> entry in PlayerScores)
		{
			// Returns null for an empty board. On a tie, the first row in dictionary enumeration
			// order is kept, because only a strictly higher score replaces it.
			if (playerScore == null || entry.Value.Score > playerScore.Score)
			{
				playerScore = entry.Value;
			}
		}
		return playerScore;
	}

	public global::Twitch.TwitchTeams GetWinningTeam()
	{
		if (TeamAScore > TeamBScore)
		{
			return global::Twitch.TwitchTeams.TeamA;
		}
		if (TeamAScore < TeamBScore)
		{
			return global::Twitch.TwitchTeams.TeamB;
		}
		return global::Twitch.TwitchTeams.None;
	}

	/// <summary>
	/// Returns the zero-based position in GetSortedScores, or -1 when no row has the local
	/// ServerId. With scores 50, 30 and 10 and the local player on 30, the rank is 1.
	/// </summary>
	public int GetLocalPlayerRank(LocalPlayer localPlayer)
	{
		global::System.Collections.Generic.List<PlayerScore> sortedScores = GetSortedScores();
		PlayerScore playerScore = null;
		foreach (global::System.Collections.Generic.KeyValuePair<int, PlayerScore> entry in PlayerScores)
		{
			if (entry.Value.PlayerId == localPlayer.ServerId)
			{
				playerScore = entry.Value;
			}
		}
		if (playerScore == null)
		{
			return -1;
		}
		return sortedScores.IndexOf(playerScore);
	}

	public global::System.Collections.Generic.List<PlayerScore> GetSortedScores()
	{
		global::System.Collections.Generic.List<PlayerScore> list = new global::System.Collections.Generic.List<PlayerScore>(PlayerScores.Values);
		list.Sort(SortScores);
		return list;
	}

	private int SortScores(PlayerScore entryA, PlayerScore entryB)
	{
		int result = 0;
		// Game types not listed return 0 and treat every pair as equal, so List.Sort gives them no
		// defined order.
		switch (GameSession.Instance.GameType)
		{
		case global::Twitch.GameTypes.CTF:
			result = SortScoresCTF(entryA, entryB);
			break;
		case global::Twitch.GameTypes.DeathMatch:
		case global::Twitch.GameTypes.FreeForAll:
			result = SortScoresFFA(entryA, entryB);
			break;
		case global::Twitch.GameTypes.TeamDeathMatch:
		case global::Twitch.GameTypes.MaxPayneRace:
			result = SortScoresNormal(entryA, entryB);
			break;
		}
		return result;
	}

	/// <summary>
	/// Higher scores sort first, and equal scores fall back to string.CompareTo on Name. Two rows
	/// on 20 named Bo and Al come out Al, then Bo.
	/// </summary>
	private int SortScoresNormal(PlayerScore entryA, PlayerScore entryB)
	{
		if (entryA.Score < entryB.Score)
		{
			return 1;
		}
		if (entryA.Score > entryB.Score)
		{
			return -1;
		}
		return entryA.Name.CompareTo(entryB.Name);
	}

	/// <summary>
	/// Same order as SortScoresNormal: score descending, then name.
	/// </summary>
	private int SortScoresCTF(PlayerScore entryA, PlayerScore entryB)
	{
		if (entryA.Score < entryB.Score)
		{
			return 1;
		}
		if (entryA.Score > entryB.Score)
		{
			return -1;
		}
		return entryA.Name.CompareTo(entryB.Name);
	}

	/// <summary>
	/// Same order as SortScoresNormal: score descending, then name.
	/// </summary>
	private int SortScoresFFA(PlayerScore entryA, PlayerScore entryB)
	{
		if (entryA.Score < entryB.Score)
		{
			return 1;
		}
		if (entryA.Score > entryB.Score)
		{
			return -1;
		}
		return entryA.Name.CompareTo(entryB.Name);
	}
}
