using System;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using System.Collections.Generic;

public partial class UI_ScoreboardPane
{
	public partial class ScoreboardPaneRow
	{
		public GameObject gameObject;
		public Guid accountId;
		public int lastPlayerId;
		public UITextField playerNameText;
		public UISprite backgroundFFA;
		public UISprite backgroundFriendly;
		public UISprite backgroundEnemy;
		public UISprite highlight;
		/// <summary>
		/// Null until assigned, unlike the outer rows list, which is created empty.
		/// </summary>
		public List<Tuple2<ScoreboardProperty, UITextField>> textFields;
		public UITextField PingField;
		public float nameWidth;
	}

	public UI_InGameScoreboard Scoreboard;
	public GameObject Header;
	public GameObject RowTemplate;
	public GameObject Background;
	public float rowSpacing;
	public float backgroundPadding;
	public List<ScoreboardPaneRow> rows = new List<ScoreboardPaneRow>();
	/// <summary>
	/// Stays null until a row is assigned to it.
	/// </summary>
	public ScoreboardPaneRow localPlayerRow;
}
