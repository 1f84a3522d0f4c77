/*
 * Keeps the running score of every player in a bot match and pushes each change to the session
 * scoreboard. Players must first be registered with AddPlayerToScoreBoard, which creates their
 * PlayerScoreSet and their entries in the two coroutine tables. Kill, death, assist and PWN
 * updates then add points from the Black_Friday score table loaded in Start. Per-player coroutines
 * time the kill-combo and assist windows. DisplayAwardNotification shows awards to the scene's
 * player and adds their coin and GXP loot to the local totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Twitch;
using Twitch.Shared;
using UnityEngine;
using Twitch.DataContracts.GameServer;

namespace ZALDATEC
{
    public class AiScoreManager : SingletonBehaviour<AiScoreManager>
    {
        /// <summary>
        /// Set once a kill is found on the board; after that, the first-blood scan is skipped for
        /// the rest of the session.
        /// </summary>
        private bool firstKill = false;

        /// <summary>
        /// Points for each award code for the Black_Friday game type; every scoring method reads
        /// from it.
        /// </summary>
        private Dictionary<GameplayAwardCodes, ScoreValueDefinition> scoreValueDict;
        /// <summary>
        /// Stays -1 until a player is registered with isLocalPlayer set; GetPlayerScore and the
        /// combo loot depend on it.
        /// </summary>
        private int localPlayerID = -1;
        /// <summary>
        /// Running coin and GXP totals from awards credited to the local player, read through
        /// PlayerCoinsEarned and PlayerGxpEarned.
        /// </summary>
        private int localPlayerCoinsEarned = 0;
        private int localPlayerGxpEarned = 0;

        /// <summary>
        /// Holds one running window coroutine per player id, or null when none is running; entries
        /// are created at registration, so indexing an unregistered id throws.
        /// </summary>
        private Dictionary<int, Coroutine> assistCoroutineDict = new Dictionary<int, Coroutine>();
        private Dictionary<int, Coroutine> killComboCoroutineDict = new Dictionary<int, Coroutine>();


        /// <summary>
        /// Per-player scoring state: the score counters, the current combo length, the last killer
        /// for revenge and the attackers who can earn an assist.
        /// </summary>
        public class PlayerScoreSet
        {
            /// <summary>
            /// Number of kills inside the current combo window, from 0 up to a cap of 10.
            /// </summary>
            public int KillCombo = 0;
            public ScoreData scoreData = new ScoreData();
            /// <summary>
            /// -2 means no killer is waiting to be avenged; -1 is set for the kill that pays a
            /// revenge bonus, so a later kill of the same player gives no second revenge bonus.
            /// </summary>
            public int killedByPlayer = -2;
            /// <summary>
            /// Ids of players who hit this player during the running assist window, each stored
            /// once.
            /// </summary>
            public List<int> assistPlayerIds = new List<int>();
        }

        private Dictionary<int, PlayerScoreSet> scoreKeeper = new Dictionary<int, PlayerScoreSet>();

        public int PlayerCoinsEarned()
        {
            return localPlayerCoinsEarned;
        }
        public int PlayerGxpEarned()
        {
            return localPlayerGxpEarned;
        }

        /// <summary>
        /// Loads the score table once; if the game type has no entry, scoreValueDict stays null.
        /// </summary>
        private void Start()
        {
            GlobalGameData.Data.ScoreValuesByGameType.TryGetValue(GameTypes.Black_Friday, out this.scoreValueDict);
        }

        // Setup a new ScoreData with all stats 0' ed out and player id. Then add it to the score keeping dictionary.
        public void AddPlayerToScoreBoard(int playerId, Guid accountId, TwitchTeams team, bool isLocalPlayer = false)
        {
            // Dictionary.Add throws on a repeated playerId, so each player can be registered only
            // once.
            PlayerScoreSet scoreSet = new PlayerScoreSet();

            this.scoreKeeper.Add(playerId, scoreSet);
            this.scoreKeeper[playerId].scoreData.AccountId = accountId;
            this.scoreKeeper[playerId].scoreData.Team = team;
            this.scoreKeeper[playerId].scoreData.PlayerId = playerId;

            if (isLocalPlayer)
            {
                this.localPlayerID = playerId;
            }

            // Null placeholders let the combo and assist code index these tables without first
            // checking for the key.
            this.assistCoroutineDict.Add(playerId, null);
            this.killComboCoroutineDict.Add(playerId, null);

            GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);
        }

        /// <summary>
        /// Runs before the killer's Kills is incremented, so if no player on the board has a kill,
        /// this kill is the first one.
        /// </summary>
        private void CheckForFirstKill(int playerId)
        {
            if (this.firstKill == false)
            {
                foreach (var kvPair in this.scoreKeeper)
                {
                    if (kvPair.Value.scoreData.Kills > 0)
                    {
                        this.firstKill = true;
                        break;
                    }
                }

                if (this.firstKill == false)
                {
                    // No kills so this must be the first
                    this.scoreKeeper[playerId].scoreData.Score += this.scoreValueDict[GameplayAwardCodes.First_Blood].IndividualPoints;
                    DisplayAwardNotification(playerId, GameplayAwardCodes.First_Blood);
                }
            }
        }

        /// <summary>
        /// Pays Revenge when the victim is the player recorded as this player's last killer, then
        /// sets the marker to -1 so StartKillComboChecker can hide the plain kill notice.
        /// </summary>
        private void CheckForRevengeKill(int playerId, int killedId)
        {
            // Checking if they killed their killer
            if (this.scoreKeeper[playerId].killedByPlayer == killedId)
            {
                // They killed the player who killed them last. Award revenge kill!
                this.scoreKeeper[playerId].scoreData.Score += this.scoreValueDict[GameplayAwardCodes.Revenge].IndividualPoints;
                this.scoreKeeper[playerId].killedByPlayer = -1;
                DisplayAwardNotification(playerId, GameplayAwardCodes.Revenge);
            }
        }

        public void UpdateScoreBoardKills(int playerId, int killedId = -1, GameplayAwardCodes code = GameplayAwardCodes.Black_NA, DamageFlags dmgFlag = DamageFlags.NA)
        {            
            // Kills by an unregistered id are ignored entirely; a suicide skips the scoring block
            // but still sends the kill message and the scoreboard update.
            if (this.scoreKeeper.ContainsKey(playerId) == true)
            {
                // prevents player from taking a point for suicide
                if (playerId != killedId)
                {
                    // Checking if this was the first kill of the game.
                    CheckForFirstKill(playerId);
                    // Must run before StartKillComboChecker, which reads and then clears the -1
                    // revenge marker that this call can set.
                    CheckForRevengeKill(playerId, killedId);

                    if (localPlayerID == playerId)
                    {
                        // achivements
                        SteamAchivementHandler.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.BotKilled, null);
                    }

                    this.scoreKeeper[playerId].scoreData.Kills++;
                    this.scoreKeeper[playerId].scoreData.Score += scoreValueDict[GameplayAwardCodes.Kill_Player].IndividualPoints;

                    // Checking and awarding bonus points for kills with critical hit weapons
                    if (((int)dmgFlag == 160) || (dmgFlag == DamageFlags.Melee))
                    {
                        this.scoreKeeper[playerId].scoreData.Score += scoreValueDict[GameplayAwardCodes.Kill_CritHit].IndividualPoints;
                    }

                    StartKillComboChecker(playerId, killedId);
                }

                // The kill message is sent with an empty weapon id.
                PlayerKilled killMsg = new PlayerKilled();
                killMsg.DeadPlayerId = killedId;
                killMsg.KillerPlayerId = playerId;
                killMsg.KillingWeaponId = string.Empty;

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEventPlayerKilled(killMsg);
                GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);
            }
        }

        /// <summary>
        /// playerId must be registered. Recording the killer makes revenge possible, the assist
        /// check pays the victim's other recent attackers, and resetting drops any running combo
        /// before its bonus points are paid.
        /// </summary>
        public void UpdateScoreBoardDeaths(int playerId, int killerId = -1)
        {            
            this.scoreKeeper[playerId].scoreData.Deaths++;
            this.scoreKeeper[playerId].killedByPlayer = killerId;
            CheckForAssistScore(playerId, killerId);
            ResetKillComboChecker(playerId);

            GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);
        }

        /// <summary>
        /// Adds one assist directly, outside the assist-window bookkeeping.
        /// </summary>
        public void UpdateScoreBoardAssists(int playerId)
        {
            this.scoreKeeper[playerId].scoreData.Assists++;
            this.scoreKeeper[playerId].scoreData.Score += scoreValueDict[GameplayAwardCodes.Assist].IndividualPoints;

            GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);
            DisplayAwardNotification(playerId, GameplayAwardCodes.Assist);
        }

        // update pwns for the player that P W Ned the other player!
        public void UpdateScoreBoardPwns(int playerId)
        {
            this.scoreKeeper[playerId].scoreData.PWNs++;
            this.scoreKeeper[playerId].scoreData.Score += scoreValueDict[GameplayAwardCodes.PWN_Player].IndividualPoints;

            GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);
            DisplayAwardNotification(playerId, GameplayAwardCodes.PWN_Player);
        }

        /// <summary>
        /// A running combo coroutine means the previous kill fell inside the window, so that
        /// coroutine is stopped before it can pay and the combo grows by one. Otherwise this kill
        /// starts a new combo at 1. Either way a fresh coroutine starts, so each kill restarts the
        /// timer: with a 4 s window, kills at 0 s and 2 s give combo 2 and one DOUBLE_KILL bonus at
        /// 6 s.
        /// </summary>
        public void StartKillComboChecker(int playerId, int killedId)
        {
            // player has had a kill in less than the kill combo window clicp
            if (this.killComboCoroutineDict[playerId] != null)
            {
                this.StopCoroutine(this.killComboCoroutineDict[playerId]);
                this.killComboCoroutineDict[playerId] = null;
                this.scoreKeeper[playerId].KillCombo = Mathf.Min(this.scoreKeeper[playerId].KillCombo + 1, 10); // max of 10 killcombo awards;
            }
            else
            {
                // player doesnt have a kill combo
                this.scoreKeeper[playerId].KillCombo = 1;

                // Dont display gun/gadget kill award if this is a revenge kill
                if (this.scoreKeeper[playerId].killedByPlayer != -1)
                {
                    // Only the first kill of a combo shows the plain kill notice; later kills get
                    // their combo notice from KillComboChecker.
                    DisplayAwardNotification(playerId, GameplayAwardCodes.Kill_Player);
                }
            }

            // The revenge marker only applies to the kill that earned it.
            if (this.scoreKeeper[playerId].killedByPlayer == -1)
            {
                this.scoreKeeper[playerId].killedByPlayer = -2;
            }

            this.killComboCoroutineDict[playerId] = this.StartCoroutine(KillComboChecker(playerId));
        }

        IEnumerator KillComboChecker(int playerId)
        {
            int baseKillCombo = (int)GameplayAwardCodes.Kill_Combo_X2;

            // The combo code counts up from Kill_Combo_X2: combo 2 gives Kill_Combo_X2 itself and
            // combo 4 gives Kill_Combo_X2 + 2. With combo 1 the value is computed but not used.
            GameplayAwardCodes killComboCode = (GameplayAwardCodes)(byte)(baseKillCombo + this.scoreKeeper[playerId].KillCombo - 2);
            if (this.scoreKeeper[playerId].KillCombo >= 2)
            {
                DisplayAwardNotification(playerId, killComboCode);

                if (playerId == this.localPlayerID)
                {
                    // For the local player, the Kill_Player award's loot is also added to the
                    // totals, on top of what DisplayAwardNotification credits for the combo award.
                    var awardDef = GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.Kill_Player];
                    AwardData awardData = AwardData.FromGameplayAwardDefinition(awardDef);

                    localPlayerCoinsEarned += awardData.LootPackage.Coins;
                    localPlayerGxpEarned += awardData.LootPackage.GXP;
                    Debug.Log("Player Did A kill Award Coins: " + awardData.LootPackage.Coins);
                }
            }

            // Wait for kill combo timer to expire.
            yield return new WaitForSeconds(GlobalGameData.Data.GameSettings.KillComboWindowInSeconds);

            // Dole out Kill Combo bonus points here
            if (this.scoreKeeper[playerId].KillCombo == 2)
            {
                // Bonus points are paid only if the window runs out with no further kill, because
                // a new kill stops this coroutine. So only the highest tier reached is paid, using
                // the DMIndividualPoints of the matching award.
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.DOUBLE_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 3)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.TRIPLE_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 4)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.MEGA_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 5)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.ULTRA_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 6)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.Killtacular_Kill].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 7)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.MONSTER_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 8)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.LUDICROUS_KILL].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo == 9)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.Holy_Shit].DMIndividualPoints;
            }
            else if (this.scoreKeeper[playerId].KillCombo >= 10)
            {
                this.scoreKeeper[playerId].scoreData.Score += GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.Wicked_Sick].DMIndividualPoints;
            }
            // Clears the combo and this player's coroutine entry, so the next kill starts a new
            // combo at 1.
            ResetKillComboChecker(playerId);
            GameSession.Instance.ScoreboardData.UpdatePlayerScore(this.scoreKeeper[playerId].scoreData);

            yield return null;
        }

        /// <summary>
        /// Shared by death and combo expiry: stops any running window and sets the combo count to
        /// 0.
        /// </summary>
        private void ResetKillComboChecker(int playerId)
        {
            if (this.killComboCoroutineDict[playerId] != null)
            {
                this.StopCoroutine(this.killComboCoroutineDict[playerId]);
            }

            this.killComboCoroutineDict[playerId] = null;
            this.scoreKeeper[playerId].KillCombo = 0;
        }

        /// <summary>
        /// playerId is the player being hit and attackerId the one hitting. Each hit records the
        /// attacker once and restarts the window, so with a 5 s window, hits at 0 s and 3 s keep
        /// the list until 8 s.
        /// </summary>
        public void StartAssistChecker(int playerId, int attackerId)
        {
            if (this.scoreKeeper.ContainsKey(playerId))
            {
                if (this.assistCoroutineDict[playerId] != null)
                {
                    this.StopCoroutine(this.assistCoroutineDict[playerId]);
                    this.assistCoroutineDict[playerId] = null;
                }

                if (this.scoreKeeper[playerId].assistPlayerIds.Contains(attackerId) == false)
                {
                    this.scoreKeeper[playerId].assistPlayerIds.Add(attackerId);
                }

                this.assistCoroutineDict[playerId] = this.StartCoroutine(AssistChecker(playerId));
            }
        }

        IEnumerator AssistChecker(int playerId)
        {
            yield return new WaitForSeconds(GlobalGameData.Data.GameSettings.AssistWindowInSeconds);
            // When the window expires with no death, the recorded attackers are forgotten.
            ResetAssistChecker(playerId);

            yield return null;
        }

        /// <summary>
        /// Each recorded attacker other than the killer gets Assist points and a notice, and every
        /// recorded id must be registered. If the victim or the killer is unregistered, nothing is
        /// paid and the list stays until its window ends.
        /// </summary>
        private void CheckForAssistScore(int playerId, int killerId)
        {
            if (this.scoreKeeper.ContainsKey(playerId) && this.scoreKeeper.ContainsKey(killerId))
            {
                if (this.scoreKeeper[playerId].assistPlayerIds.Count > 0)
                {
                    for (int i = 0; i < this.scoreKeeper[playerId].assistPlayerIds.Count; i++)
                    {
                        int assistTargetId = this.scoreKeeper[playerId].assistPlayerIds[i];
                        if (assistTargetId != killerId)
                        {
                            this.scoreKeeper[assistTargetId].scoreData.Assists++;
                            this.scoreKeeper[assistTargetId].scoreData.Score += scoreValueDict[GameplayAwardCodes.Assist].IndividualPoints;
                            DisplayAwardNotification(assistTargetId, GameplayAwardCodes.Assist);
                        }
                    }
                }

                ResetAssistChecker(playerId);
            }
        }

        /// <summary>
        /// Stops the window and empties the attacker list.
        /// </summary>
        private void ResetAssistChecker(int playerId)
        {
            if (this.assistCoroutineDict[playerId] != null)
            {
                this.StopCoroutine(this.assistCoroutineDict[playerId]);
            }
            this.assistCoroutineDict[playerId] = null;
            this.scoreKeeper[playerId].assistPlayerIds.Clear();
        }

        /// <summary>
        /// Only the scene's player, matched through AiSceneManager rather than through
        /// localPlayerID, gets the UI notice and has the loot added to the running totals.
        /// </summary>
        private void DisplayAwardNotification(int playerId, GameplayAwardCodes awardCode)
        {
            if (AiSceneManager.Instance.Player.id == playerId)
            {

                var awardDef = GlobalGameData.Data.GameplayAwards[awardCode];
                AwardData awardData = AwardData.FromGameplayAwardDefinition(awardDef);

                // PWN awards also add the active PWN's reward coins and XP from the profile before
                // the loot is counted.
                if (awardCode == GameplayAwardCodes.PWN_Player)
                {
                    awardData.LootPackage.Coins += ProfileManager.Profile.PWNs.ByID[ProfileManager.Profile.PWNs.Loadout.ActivePwn].Definition.RewardCoins;
                    awardData.LootPackage.GXP += ProfileManager.Profile.PWNs.ByID[ProfileManager.Profile.PWNs.Loadout.ActivePwn].Definition.RewardXP;
                }

                PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnEventAwardRecieved(awardData);
                localPlayerCoinsEarned += awardData.LootPackage.Coins;
                localPlayerGxpEarned += awardData.LootPackage.GXP;

                Debug.Log("Player Did A kill Award: " + awardCode + " Coins: " + awardData.LootPackage.Coins);
            }
        }

        /// <summary>
        /// Needs the local player to be registered; while localPlayerID is still -1, the lookup
        /// throws.
        /// </summary>
        public ScoreData GetPlayerScore()
        {
            return this.scoreKeeper[this.localPlayerID].scoreData;
        }

        /// <summary>
        /// For the local player, returns the id of the weapon in the current slot; for a bot,
        /// returns the equipped weapon of the agent with that bot id.
        /// </summary>
        private string GetKillerWeaponID(int playerId)
        {
            if (playerId == localPlayerID)
            {
                return GameSession.Instance.LocalPlayer.GetWeaponInSlot(GameSession.Instance.LocalPlayer.CurrentWeaponSlot).Id;
            }
            else
            {
                return AiSceneManager.Instance.GetAgentByBotId(playerId).BotPlayer.EquippedWeapon.WeaponId;
            }
        }
    }
}
