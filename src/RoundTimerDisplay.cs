/*
 * Drives the round HUD: team or free-for-all score panels, the round timer, the pre-round
 * countdown and their tick sounds. SetGameType picks which roots are visible, UpdateTeamScores
 * fills the team score bar, and SetRoundState only records the new state and end time. Update
 * applies panel changes once per state transition by comparing currentRoundState with
 * lastRoundState. It refreshes the timer text and plays ticks once per change in the whole seconds
 * left.
 */
using IxroNix;
using Twitch;
using Twitch.DataContracts.GameServer;
using TMPro;
using UnityEngine;

public partial class RoundTimerDisplay : MonoBehaviour
{
    /// <summary>
    /// Whole seconds left as last handled by Update; a different value marks a new second.
    /// </summary>
    int roundEndSecondsLeftCurrent;
    RoundState.StateEnum currentRoundState;
    /// <summary>
    /// State already applied to the panels; when it differs from currentRoundState, a transition is
    /// still to be applied.
    /// </summary>
    RoundState.StateEnum lastRoundState;
    /// <summary>
    /// Time.time at which the current phase ends; for example, 10 seconds remaining received at
    /// Time.time 100 gives 111.
    /// </summary>
    float roundEndTime;
    /// <summary>
    /// Time.time when the Countdown state was applied, used to hold back the numeric countdown for
    /// three seconds.
    /// </summary>
    float countdownStarted;

    public TowerTopbarTimer TowerDefenseTopBarTimer => towerDefenseTopBarTimer;

    public void ResetToDefault()
    {
        // Resets both scores to 0 and both fills to an even 0.5 split.
        blueScore.text = 0.ToString();
        redScore.text = 0.ToString();
        blueFill.SetAmount(0.5f, false);
        redFill.SetAmount(0.5f, false);        
    }

    void ToggleObjects()
    {
    }

    public void SetGameType(GameTypes gameType)
    {
        
        Debug.Log("#### SETTING GAMETYPE :" + gameType);
        
        bool isTeam = gameType.IsTeamGame();
        // Team games show the team root and the others the FFA root; the AiTeamDeathmatch case
        // below overrides both.
        ffaGameRoot.SetActive(!isTeam);
        teamGameRoot.SetActive(isTeam);

        // The tower root is hidden unless this is a TD AI session, and only the AiTeamDeathmatch
        // case turns it on.
        if (!GameSession.Instance.IsTdAISession)
        {
            towerGameRoot.SetActive(false);
        }

        // The timer starts hidden; only Solo, FFA, TeamDeathMatch and KingOfTheHill turn it back
        // on.
        timer.gameObject.SetActive(false);
        
        switch (gameType)
        {
            case GameTypes.Solo:
                ctf.gameObject.SetActive(false);
                timer.gameObject.SetActive(true);
                break;

            case GameTypes.FFA:
                ctf.gameObject.SetActive(false);
                timer.gameObject.SetActive(true);
                break;

            case GameTypes.TeamDeathMatch:
                // TeamDeathMatch is the only type that shows the ctf widget.
                ctf.gameObject.SetActive(true);
                timer.gameObject.SetActive(true);
                break;

            case GameTypes.KingOfTheHill:
                ctf.gameObject.SetActive(false);
                timer.gameObject.SetActive(true);
                break;

            // Training, AiTeamDeathmatch_NPC and unlisted types leave the ctf widget as it was.
            case GameTypes.Training:
                break;

            case GameTypes.AiTeamDeathmatch:
	            ffaGameRoot.SetActive(false);
	            teamGameRoot.SetActive(false);
                ctf.gameObject.SetActive(false);                 
	            towerGameRoot.SetActive(true);			            
                break;

            case GameTypes.AiTeamDeathmatch_NPC:
                break;

            default:
                break;
        }
    }
    
    /// <summary>
    /// Only records the state and end time; Update applies the visible changes on its next frame.
    /// </summary>
    public void SetRoundState(RoundState roundState)
    {
        currentRoundState = roundState.NewState;
        roundEndTime = Time.time + roundState.SecondsRemaining + 1.0f; // 1 extra second to ensure the client receives new state before counting down
    }
    
    public void SetCarryingFlag(bool state)
    {
        ctf.SetCarryingFlag(state);
    }

    public void UpdateTeamScores(TeamScoreData teamScore)
    {
        if (GameSession.Instance == null || GameSession.Instance.ScoreboardData == null)
            return;

        // Blue's share of the bar is team A's fraction of the total, or 0.5 when nobody has
        // scored. Example: A 3 and B 1 give 0.75.
        float total = teamScore.TeamAScore + teamScore.TeamBScore;
        float fill = 0.5f;
        if (total > 0)
            fill = teamScore.TeamAScore / total;

        // With no local player, or on the blue team, team A is shown as blue; otherwise the scores
        // are swapped and the fill is mirrored, so 0.75 becomes 0.25 and the local team reads as
        // blue.
        if (LocalPlayer.Instance == null || LocalPlayer.Instance.Team == TwitchTeams.BLUE)
        {
            blueScore.text = teamScore.TeamAScore.ToString();
            redScore.text = teamScore.TeamBScore.ToString();
            blueFill.TweenAmount(fill);
            redFill.TweenAmount(fill);
        }
        else
        {
            blueScore.text = teamScore.TeamBScore.ToString();
            redScore.text = teamScore.TeamAScore.ToString();
            blueFill.TweenAmount(1 - fill);
            redFill.TweenAmount(1 - fill);
        }
    }
    
    private void Update()
    {
        float timeLeft = roundEndTime - Time.time;
        // Floor, not round: 9.7 seconds left reads 9, and 0.3 seconds past the end reads -1.
        int timeLeftSeconds = Mathf.FloorToInt(timeLeft);
        
        if (currentRoundState != lastRoundState)
        {
            // The exploration-mode panel shows by default; in an offline session with a TD
            // spawner, it shows only while the current wave is 0 or less.
            bool showExplorationMode = true;
            if (GameSession.Instance.IsOfflineSession && ZALDATEC.AiTdSessionSpawner.Instance != null)
            {
                showExplorationMode = ZALDATEC.AiTdSessionSpawner.Instance.GetCurrentWave <= 0;
            }
            
            switch (currentRoundState)
            {
                case RoundState.StateEnum.Lobby:
                    topPanel.SetActive(false);
                    bottomPanel.SetActive(true);
                    bottomExplorationMode.SetActiveInstant(showExplorationMode);
                    bottomCountdown.SetActiveInstant(false);
                    bottomExplorationModeStatus.text = LocDataManager.GetString(LocStrings.CSLOC_ROUND_TIMER_LOBBY);

                    break;
                case RoundState.StateEnum.Countdown:
                    bottomPanel.SetActive(true);
                    bottomExplorationMode.SetActiveInstant(showExplorationMode);
                    bottomCountdown.SetActiveInstant(false);
                    bottomExplorationModeStatus.text = LocDataManager.GetString(LocStrings.CSLOC_ROUNDTIMER_STARTING);                    
                    // Starting point for the three-second delay before the numeric countdown
                    // replaces the status text.
                    countdownStarted = Time.time;
                    topPanel.SetActiveInstant(false);
                    break;
                case RoundState.StateEnum.Playing:                    
                    topPanel.SetActive(true);
                    bottomPanel.SetActive(false);
                    // The round-start sound plays once per transition into Playing, since this
                    // block runs only on state changes.
                    LocSoundPack.Instance.RoundStart.Play();
                    break;
                case RoundState.StateEnum.Awarding:
                case RoundState.StateEnum.Scoreboard:
                case RoundState.StateEnum.GameOver:
                // Awarding, Scoreboard, GameOver and any other state hide both panels instantly.
                default:
                    topPanel.SetActiveInstant(false);
                    bottomPanel.SetActiveInstant(false);
                    break;
            }

            lastRoundState = currentRoundState;
        }

        // Runs once per change in the whole seconds left, so text updates and tick sounds happen
        // at most once a second.
        if (roundEndSecondsLeftCurrent != timeLeftSeconds)
        {       
            roundEndSecondsLeftCurrent = timeLeftSeconds;

            if (currentRoundState == RoundState.StateEnum.Playing)
            {
                // TD AI sessions blank the round timer and get no end ticks.
                if (!GameSession.Instance.IsTdAISession)
                {
                    timer.text = ClientStringUtilities.SecondsToTimeString(timeLeftSeconds);

                    // The test is only an upper bound, so ticks play every second from
                    // secondsToPlayEndCountdownTick downward, including after the time runs out.
                    if (timeLeftSeconds <= secondsToPlayEndCountdownTick)
                    {
                        AudioItem item = GlobalResources.GetGlobalResources().Sounds.Round.RoundEndCountdownTick;
                        if (item != null && Camera.main.transform != null)
                        {
                            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(
                                item.GetComponent<AudioSource>().clip,
                                MasterMixerManager.Instance.gameInfoMixer,
                                WorldAudioManager.AudioSourceType.GUI,
                                Camera.main.transform);
                        }
                    }
                }
                else
                {
                    timer.text = string.Empty;
                }
            
            }
            else if (currentRoundState == RoundState.StateEnum.Countdown)
            {
                // More than three seconds after Countdown began, the numeric countdown replaces
                // the exploration panel; this happens once, because the check is skipped while the
                // countdown is active.
                if (!bottomCountdown.gameObject.activeSelf && countdownStarted + 3 < Time.time)
                {
                    bottomCountdown.SetActive(true);
                    bottomExplorationMode.SetActive(false);

                    if (GameSession.Instance.IsTdAISession)
                    {
                        bottomCountdownText.text = "Wave Starts In...";
                    }
                }
                
                // Clamped so the countdown never shows a negative number.
                bottomCountdownTimer.text = Mathf.Max(0, timeLeftSeconds).ToString();

                if (timeLeftSeconds <= secondsToPlayStartCountdownTick)
                {
                    AudioItem item = GlobalResources.GetGlobalResources().Sounds.Round.RoundStartCountdownTick;
                    if (item != null && Camera.main.transform != null)
                    {
                        SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(
                            item.GetComponent<AudioSource>().clip,
                            MasterMixerManager.Instance.gameInfoMixer,
                            WorldAudioManager.AudioSourceType.GUI,
                            Camera.main.transform);
                    }                       
                }
            }
        }
    }
}
