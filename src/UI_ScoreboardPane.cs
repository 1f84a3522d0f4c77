/*
 * Renders one scoreboard pane: a header plus a pool of rows cloned from a template, with columns
 * taken from the parent scoreboard's DisplayedFields. Awake measures row spacing and background
 * padding from the prefab. Init then builds the header and the rows, and UpdateData fills rows in
 * order, hides the rest and resizes the background. While the local player's row is shown the
 * component stays enabled, so Update refreshes that row's ping text every frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using System.Collections.Generic;

public partial class UI_ScoreboardPane : MonoBehaviour {
	public partial class ScoreboardPaneRow 
	{
		public ScoreboardPaneRow (GameObject go, List<Tuple3<ScoreboardProperty, string, float>> fields) 
		{
			textFields = new List<Tuple2<ScoreboardProperty, UITextField>>();

			accountId = Guid.Empty;

			gameObject = go;
			playerNameText = gameObject.transform.Find("PlayerNameText").GetComponent<UITextField>();
			backgroundFFA = gameObject.transform.Find("BackgroundFFA").GetComponent<UISprite>();
			backgroundFriendly = gameObject.transform.Find("BackgroundFriendly").GetComponent<UISprite>();
			backgroundEnemy = gameObject.transform.Find("BackgroundEnemy").GetComponent<UISprite>();
			highlight = gameObject.transform.Find("Highlight").GetComponent<UISprite>();
            buildFields(fields);

		}

		public void UpdateAccountName(string newAccountName)
		{
			playerNameText.text = newAccountName;
		}

		public void SetBackgroundColor(ScoreBoardFriendlyStatus friendlyStatus)
		{
			NGUITools.SetActive(backgroundFFA, friendlyStatus == ScoreBoardFriendlyStatus.FFA);
			NGUITools.SetActive(backgroundFriendly, friendlyStatus == ScoreBoardFriendlyStatus.FRIENDLY);
			NGUITools.SetActive(backgroundEnemy, friendlyStatus == ScoreBoardFriendlyStatus.ENEMY);
		}

		public void SetValues(ScoreboardData.PlayerScore data)
		{
            gameObject.SetActive(true);
			accountId = data.AccountId;
			lastPlayerId = data.PlayerId;
			playerNameText.text = data.Name;
            // The name shrinks to fit the width that buildFields left over after placing the
            // columns.
            playerNameText.ShrinkFontToFit(nameWidth);
            foreach (var tuple in textFields)
            {
                tuple.Second.text = data.GetPropertyString(tuple.First);
            }
			highlight.enabled = data.IsLocalPlayer;

		}

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void buildFields(List<Tuple3<ScoreboardProperty, string, float>> fields)
        {
            UITextField field = gameObject.transform.Find("OtherFieldText").GetComponent<UITextField>();

            // Columns are placed from the row's right edge leftward, taking the fields in reverse
            // so that the last field ends up rightmost. A half-width of 200 and widths of 40 and
            // then 60 put the centres at 180 and 130 and leave curX at 100.
            float curX = 0.5f * backgroundFFA.transform.localScale.x;

            for (int i = 0; i < fields.Count; i++)
            {
                var entry = fields[fields.Count - 1 - i];

                if(i > 0)
                {
                    // The template field serves as the first column, and each later column clones
                    // the previous one.
                    field = Instantiate(field.gameObject).GetComponent<UITextField>();
                }

                field.gameObject.AttachToParent(gameObject);
                field.name = entry.Second + "Text";
                field.transform.SetLocalPosition(curX - 0.5f * entry.Third);
                curX -= entry.Third;

                textFields.Add(new Tuple2<ScoreboardProperty, UITextField>(entry.First, field));

                if (entry.First == ScoreboardProperty.Ping)
                {
                    PingField = field;
                }
            }

            // The name gets the space left of the columns, minus its own x and a margin of 10, but
            // never less than 100.
            nameWidth = Mathf.Max(100, curX - playerNameText.transform.localPosition.x - 10);
        }

        

    }
	void Awake()
	{
		// Row pitch is the distance from the header to the template, and the padding is the
		// background height beyond two pitches.
		rowSpacing = Header.transform.localPosition.y - RowTemplate.transform.localPosition.y;
		backgroundPadding = Background.transform.localScale.y - 2 * rowSpacing;
        enabled = false;
    }

	public void Init(int rowCount, ScoreBoardFriendlyStatus friendlyStatus)
	{
		buildHeaderFields();
		buildRows(rowCount, friendlyStatus);
	}

	private void buildHeaderFields()
	{
        var playerNameField = Header.transform.Find("PlayerNameText").GetComponent<UITextField>();
        playerNameField.text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_PLAYERNAME);

        UITextField field = Header.transform.Find("OtherFieldText").GetComponent<UITextField>();

        // Header columns start from half of the background width minus the padding, not from the
        // row background edge that buildFields uses.
        float curX = 0.5f * (Background.transform.localScale.x - backgroundPadding);

        for (int i = 0; i < Scoreboard.DisplayedFields.Count; i++)
        {
            var entry = Scoreboard.DisplayedFields[Scoreboard.DisplayedFields.Count - 1 - i];

            if (i > 0)
            {
                field = Instantiate(field.gameObject).GetComponent<UITextField>();
            }

            field.gameObject.AttachToParent(Header);
            field.name = entry.Second + "Text";
            field.text = entry.Second;
            field.transform.SetLocalPosition(curX - 0.5f * entry.Third);
            curX -= entry.Third;
        }
	}

	private void buildRows(int rowCount, ScoreBoardFriendlyStatus friendlyStatus)
	{
		// Rows are only added up to rowCount, and each new row sits one spacing further below the
		// header than the last.
		while(rows.Count < rowCount)
		{
			var row = Instantiate(RowTemplate);
			row.AttachToParent(gameObject);
			row.name = "Row" + (rows.Count + 1);
			row.transform.SetLocalPosition(0, Header.transform.localPosition.y - (rows.Count + 1) * rowSpacing);
			var rowObject = new ScoreboardPaneRow(row, Scoreboard.DisplayedFields);
			rowObject.SetBackgroundColor(friendlyStatus);
            rowObject.gameObject.SetActive(false);
			rows.Add(rowObject);
		}

		// Hiding the template keeps it from showing as an extra row.
		RowTemplate.SetActive(false);
	}

	public void UpdateAccountName(Guid accountId, string newAccountName)
	{
		// The first matching row is used, and that includes hidden rows, which keep their last
		// account id.
		ScoreboardPaneRow accountRow = rows.FirstOrDefault(r => r.accountId == accountId);
		if(accountRow != null)
		{
			accountRow.UpdateAccountName(newAccountName);
		}
	}

	public void UpdateData(ScoreboardData.PlayerScore[] data)
	{
		// This is reset so that a pane without the local player stops updating ping.
		localPlayerRow = null;
		int i = 0;

		foreach (var row in rows) {
			
			if(i < data.Length)
			{
				row.SetValues(data[i]);
				if (data[i].IsLocalPlayer)
				{
					localPlayerRow = row;
				}
			}
			else
			{
				row.Hide ();
			}
			i++;
		}

        enabled = localPlayerRow != null;
		// The height follows data.Length even when there are more scores than rows. Three scores
		// give 4 row spacings plus padding.
		Background.transform.SetLocalScale(float.NaN, (data.Length + 1) * rowSpacing + backgroundPadding);
	}

	private void Update()
	{
		if(localPlayerRow != null && localPlayerRow.PingField != null && GameSession.Instance != null)
        {
			localPlayerRow.PingField.text = GameSession.Instance.ServerPing.ToString();
		}
	}

    public float GetHeight()
    {
	    return Background.transform.localScale.y;
    }
}
