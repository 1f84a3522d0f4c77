using UnityEngine;
using Steamworks;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uploads queued scores one at a time by finding each leaderboard and then uploading to it,
/// keeping the best score.
/// </summary>
public class SteamLeaderboardsHandler : SingletonBehaviour<SteamLeaderboardsHandler>
{
    private struct LeaderBoardData
    {
        public string leaderboardName;
        public int iValue;
    }
    // List of different leaderboards, used to track data like kills and pwns seperately
    // Remember to add them on the SODA Leader_Info Scriptable object
    public string[] LeaderBoards  = { "Pwns", "Kills", "WaveDefence" };

    /// <summary>
    /// Keeps a second coroutine from starting while the queue is being processed.
    /// </summary>
    bool uploadJobActive;
    bool leaderBoardSwitched; // bool for knowing when we find a new leaderboard 
    bool leaderBoardFindFailed; // bool for knowing when a leaderboard could not be found
    /// <summary>
    /// Jobs are appended and never removed, so the coroutine index i walks the whole list that has
    /// built up so far.
    /// </summary>
    List<LeaderBoardData> leaderBoardList = new List<LeaderBoardData>();

    // SteamLeaderboard_t = long (leaderboard ID)
    SteamLeaderboard_t PreviousLeaderBoard;
    SteamLeaderboard_t CurrentLeaderBoard;


    // This CallResult is used for finding a leaderboard. 
    CallResult<LeaderboardFindResult_t> leaderboardFindResult = new CallResult<LeaderboardFindResult_t>();
    
    // This call result is used when uploading a new score to a steam leaderboard
    // Use this if you need a log of the event
    CallResult<LeaderboardScoreUploaded_t> scoreUploadedResult = new CallResult<LeaderboardScoreUploaded_t>();

    public SteamLeaderboardsHandler()
    {
        
    }

    public void SyncAllLeaderboards()
    {
        AddUploadJob(LeaderBoards[1], ProfileManager.Profile.Stats.Gameplay.Kills.Total);
        AddUploadJob(LeaderBoards[0], ProfileManager.Profile.Stats.PWNs.Finished);
    }

    protected override void Init()
    {
        base.Init();
        if (SingletonBehaviour<SteamLeaderboardsHandler>.AssertInstance())
        {
        }
        UnityEngine.Debug.Log("_________************STEAM LEADERBOARDS HANDLER************_________");
    }

    IEnumerator HandleUploadScores()
    {
        uploadJobActive = true;
        int i = 0;
        bool running = true;
        // Each job takes two passes: one finds the board and waits for its callback, the next
        // uploads to it.
        while (running)
        {
            // look for the current leaderboard found in the index, this also sets the new leaderboard when found
            if (!leaderBoardSwitched)
            {
                SteamAPICall_t findCall = SteamUserStats.FindLeaderboard(leaderBoardList[i].leaderboardName);
                // Set the call result to the  API callback with 'OnFindLeaderBoard' as the delegate
                leaderboardFindResult.Set(findCall, new CallResult<LeaderboardFindResult_t>.APIDispatchDelegate(onFindLeaderBoard));
                // Waits until onFindLeaderBoard sets a flag; if the board is not found the job
                // is skipped.
                yield return new WaitForExpression(CheckLeaderboardSwitch);
                if (leaderBoardFindFailed)
                {
                    leaderBoardFindFailed = false;
                    i++;
                }
            }
            else
            {
                UploadScore(leaderBoardList[i].iValue);
                leaderBoardSwitched = false;
                i++;
            }

            // Jobs added while this loop runs are handled if they arrive before i reaches the
            // count.
            if(i == leaderBoardList.Count)
            {
                running = false;
            }
            UnityEngine.Debug.Log("running loop");
        }
        leaderBoardSwitched = false;
        uploadJobActive = false;
    }

    public void AddUploadJob(string leaderBoard, int value)
    {
        var leaderboardData = new LeaderBoardData();
        leaderboardData.leaderboardName = leaderBoard;
        leaderboardData.iValue = value;
        leaderBoardList.Add(leaderboardData);

        if(!uploadJobActive)
        {
            StartCoroutine(HandleUploadScores());
        }
    }
    bool CheckLeaderboardSwitch()
    {
        return leaderBoardSwitched || leaderBoardFindFailed;
    }

    /// <summary>
    /// Finds a leaderboard
    /// </summary>
    /// <param name="leaderBoardName">Name of the leaderboard</param>
    void FindLeaderboard( string leaderBoardName)
    {
        SteamUserStats.FindLeaderboard(leaderBoardName);
    }

    /// <summary>
    /// Method for uploading a score to the leaderboard
    /// </summary>
    /// <param name="score">The score you want to upload</param>
    /// <returns>True if succesfullt, False if unseccessfull</returns>
    bool UploadScore(int score)
    {
        // Sets the call result to the API callback with 'OnScoreUploaded' as the delegate.

        UnityEngine.Debug.Log("Uploading Score to leaderboard: " + CurrentLeaderBoard.m_SteamLeaderboard);
        // KeepBest means a lower value never replaces a higher stored score.
        SteamAPICall_t SteamAPICall = SteamUserStats.UploadLeaderboardScore(CurrentLeaderBoard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        scoreUploadedResult.Set(SteamAPICall, new CallResult<LeaderboardScoreUploaded_t>.APIDispatchDelegate(onScoreUploaded));

        return true;
    }

    // This function returns the result of an upload to the leaderboard. You can use this function to test if upload was successful.
    void onScoreUploaded(LeaderboardScoreUploaded_t param, bool success)
    {
        // 0 means failure
        if (param.m_bSuccess == 1)
            UnityEngine.Debug.Log("Leaderboard upload result succefull");
        else
            UnityEngine.Debug.Log("Leaderboard upload result unsuccesfull. CODE: " + param.m_bSuccess);
    }

    // Callback to leaderboard find result. Sets the found leaderboard as the current one.
    void onFindLeaderBoard(LeaderboardFindResult_t param, bool success)
    {
        // A missing board leaves CurrentLeaderBoard and the switch flag unchanged.
        if(param.m_bLeaderboardFound == 0)
        {
            UnityEngine.Debug.Log("Leaderboard not found");
            leaderBoardFindFailed = true;
            return;
        }
        
        PreviousLeaderBoard = CurrentLeaderBoard;
        CurrentLeaderBoard = param.m_hSteamLeaderboard;
        leaderBoardSwitched = true;

        UnityEngine.Debug.Log("Current leaderboard: " + CurrentLeaderBoard.m_SteamLeaderboard);
    }

    private bool downloadScore()
    {
        return true;
    }
}
