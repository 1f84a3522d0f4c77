/*
 * Drives the in-game scoreboard. A free-for-all game uses one pane of 16 rows. A team game shows
 * the local player's team in the top pane and the other team in a cloned pane below it.
 * OnGameSession sets up the panes, subscribes ScoresUpdated to score changes and fills the panes
 * once. Each update splits the sorted scores by team and stacks the bottom pane under the top pane
 * again. DisplayedFields builds the column list on first use, and the panes read it to lay out
 * their headers and rows.
 */
using System;
using System.Linq;
using Twitch;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_InGameScoreboard : Navigable
{
    public UI_InGameScoreboard()
    {
        // This is the vertical gap kept between the top pane's bottom edge and the bottom pane.
        PanePadding = 5;
    }

    public void UpdateAccountName(Guid accountId, string newAccountName)
    {
        if(TopPane != null)
        {
            TopPane.UpdateAccountName(accountId, newAccountName);
        }
        if(bottomPane != null)
        {
            bottomPane.UpdateAccountName(accountId, newAccountName);
        }
    }

    public override bool IsVisible
    {
        get
        {
            return isVisible;
        }
        set
        {
            // Repeated assignments return early, so activation and the position reset run only on
            // a real change.
            if(isVisible == value)
            {
                return;
            }

            isVisible = value;
            enabled = isVisible;
            NGUITools.SetActive(gameObject, isVisible);

            // for whatever reason, this navigables y offset is moving whenever it is activated
            // this resets the position
            if (isVisible)
            {
                float yOffset = -330f;
                if (TopPane.transform.localPosition.y != yOffset)
                {
                    TopPane.transform.SetLocalPosition(float.NaN, yOffset);
                    if(bottomPane != null)
                    {
                        // The bottom pane is stacked again under the moved top pane. With the top
                        // pane at -330, a height of 200 and padding of 5, it lands at -535.
                        bottomPane.transform.SetLocalPosition(float.NaN, TopPane.transform.localPosition.y - TopPane.GetHeight() - PanePadding);
                    }
                }
            }
        }
    }

    public void OnGameSession()
    {
        if(GameSession.Instance.IsTeamGame)
        {
            // The clone is made before TopPane.Init runs, so both panes start from the same
            // layout, and each team pane gets 8 rows.
            bottomPane = Instantiate(TopPane.gameObject).GetComponent<UI_ScoreboardPane>();
            bottomPane.gameObject.AttachToParent(TopPane.transform.parent);
            bottomPane.Init(8, ScoreBoardFriendlyStatus.ENEMY);
            TopPane.Init(8, ScoreBoardFriendlyStatus.FRIENDLY);
        }
        else
        {
            TopPane.Init(16, ScoreBoardFriendlyStatus.FFA);
        }

        GameSession.Instance.ScoreboardData.OnScoreChanged += ScoresUpdated;
        

        ScoresUpdated();
        // The current visibility is applied again once the panes are built.
        NGUITools.SetActive(gameObject, isVisible);

    }

    public void ScoresUpdated()
    {
        // Scores stay frozen at the end of a round.
        if (GameSession.Instance.GameplayState == GameplayStates.EndOfRound)
        {
            return;
        }

        var data = GameSession.Instance.ScoreboardData.GetSortedScores();
        if (GameSession.Instance.IsTeamGame)
        {
            // Blue is treated as the top team when there is no local player.
            var team = TwitchTeams.BLUE;
            if (LocalPlayer.Instance != null)
            {
                team = LocalPlayer.Instance.Team;
            }

            TopPane.UpdateData(data.Where(s => s.Team == team).ToArray());
            bottomPane.UpdateData(data.Where(s => s.Team != team).ToArray());
            bottomPane.transform.SetLocalPosition(float.NaN, TopPane.transform.localPosition.y - TopPane.GetHeight() - PanePadding);
        }
        else
        {
            TopPane.UpdateData(data.ToArray());
        }
    }

    /// <summary>
    /// Columns are listed left to right. Each width is the header length times
    /// CategoryCharMultiplier, and the points column adds CategoryExtraPadding. Captures appear
    /// only in CTF and DomCTF games, and Assists only in the other game types. A CTF game therefore
    /// lists Score, PWNS, Captures, Kills and Deaths.
    /// </summary>
    protected List<Tuple3<ScoreboardProperty, string, float>> GetDisplayedFields()
    {
        // Tuple format is Property, Name, Width
        var list = new List<Tuple3<ScoreboardProperty, string, float>>();

        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_SCORE);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.Score, text, text.Length * CategoryCharMultiplier));
        }

        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_POINTS);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.PWNS, text, text.Length * CategoryCharMultiplier + CategoryExtraPadding));
        }

        bool isCTF = (GameSession.Instance.GameType == GameTypes.CTF) || (GameSession.Instance.GameType == GameTypes.DomCTF);

        if(isCTF)
        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_CAPTURES);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.Captures, text, text.Length * CategoryCharMultiplier));

        }

        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_KILLS);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.Kills, text, text.Length * CategoryCharMultiplier));
        }

        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_DEATHS);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.Deaths, text, text.Length * CategoryCharMultiplier));
        }

        if(!isCTF)
        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_ASSISTS);
            list.Add(new Tuple3<ScoreboardProperty, string, float>(ScoreboardProperty.Assists, text, text.Length * CategoryCharMultiplier));
        }

        {
            string text = LocDataManager.GetString((LocStrings)StringTable.INGAME_SCOREBOARD_HEADER_PING);
        }

        return list;
    }

    public List<Tuple3<ScoreboardProperty, string, float>> DisplayedFields
    {
        get
        {
            // The list is cached on the first read, so the game type at that moment fixes the
            // columns for every later read.
            if(displayedFields == null)
            {
                displayedFields = GetDisplayedFields();
            }
            
            return displayedFields;
        }
    }
}
