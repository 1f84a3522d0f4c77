using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class EndOfRoundScreen : Navigable
{
    #region Inspector Variables

    // Text
    public UILabel GameModeName;
    public UILabel MapName;
    public UILabel RoundState;
    public UILabel Coins;                   // Show all coins gained by the player to date
    public UILabel GXP;                     // Show total gXP gained this past round
    public UILabel WXP;                     // Show how much xp was gained with a weapon. This should go up with each new kill
    public UILabel WeaponName;              // Which weapon did we gain this XP with

    public UILabel RemainingSeconds;        // How long until the next round starts
    public UILabel NextMatchIn;
    // Images
    public UITexture WeaponImage;
    // Render Texture Containers
    public GameObject RewardsPane;          // Contains the avatar part and the coins description
    // Other
    public UITable AvatarPartsTable;
    public UIPanel AvatarPartsPanel;
    public UIPlayTween AvatarTween;
    public UIPlayTween RewardTween;

    public UIColor WXPStar;
    public Color32 WXPStarColor;
    public Color32 OXPStarColor;

    #endregion

    public static string PREFAB_PATH = "Prefabs/UI/HUD/EndOfRoundScreen";
    #region fields

    [Inject]
    public GameSessionStartedSignal GameSessionStartedSignal { get; private set; }

    /// <summary>
    /// Copy of owned parts, taken at session start and used to detect duplicate loot.
    /// </summary>
    Dictionary<int, AvatarPart> avatarPartDict;
    
    private List<Tuple2<string, int>> indexableWeaponXPs;
    private int weaponIndex;

    #endregion

    public EndOfRoundScreen()
    {
        // Built here so ShowWeaponXP and IncrementIndex work before the first DataBind.
        indexableWeaponXPs = new List<Tuple2<string, int>>();
    }


    #region constructors
    
    [PostConstruct]
    public void PostConstruct()
    {
        GameSessionStartedSignal.AddListener(OnGameSessionStarted);
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameSessionStartedSignal.RemoveListener(OnGameSessionStarted);
    }

    #endregion


    #region navigable members

    protected override void Start()
    {
        base.Start();
        IsVisible = false;
    }

    private void OnGameSessionStarted(GameTypes gameType)
    {
        // Make a duplicate dictionary of the avatarparts so that if there are marketing parts,
        // the duplicates don't show up multiple times.
        avatarPartDict = new Dictionary<int, AvatarPart>(ProfileManager.Profile.Avatar.PartsByIndex);

        if (GameSession.Instance == null)
        {
            return;
        }

        GameModeName.text = GameSession.Instance.GameTypeDisplayName + " - " + GameSession.Instance.MapDefinition.DisplayName;
        RoundState.text = LocDataManager.GetString(LocStrings.WalkingText);

        GXP.text = string.Empty;
        Coins.text = string.Empty;
        WXP.text = string.Empty;
        WeaponName.text = string.Empty;

        // One-shot: the listener detaches after the first session that has a GameSession.
        GameSessionStartedSignal.RemoveListener(OnGameSessionStarted);
    }
    #endregion


    #region data display

    /// <summary>
    /// Populate all the data and push it out
    /// </summary>
    /// <param name="roundLoot">Loot.</param>
    public void DataBind(LootPackage roundLoot, bool isVictorious)
    {
        if (roundLoot == null)
        {
            Debug.LogError("Round Loot is null, can't bind EndOfRoundScreen");
            return;
        }

        // Check if the player already has any of the avatar parts
        // If so, refund the player with 30% the cost.
        roundLoot = CheckForDuplicateAvatarPart(roundLoot);

        
        GXP.text = "+" + roundLoot.GXP;
        Coins.text = "+" + roundLoot.Coins;

        RoundState.text = LocDataManager.GetString(isVictorious ? LocStrings.VictoryText : LocStrings.DefeatText);
        if (isVictorious)
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.Round.WinMusic.GetComponent<AudioSource>().clip, SingletonBehaviour<MasterMixerManager>.Instance.gameInfoMixer,
                WorldAudioManager.AudioSourceType.Music, Camera.main.transform);
        }
        else
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.Round.LoseMusic.GetComponent<AudioSource>().clip, SingletonBehaviour<MasterMixerManager>.Instance.gameInfoMixer,
                WorldAudioManager.AudioSourceType.Music, Camera.main.transform);
        }

        // Resetting here starts each round's weapon carousel at the first weapon.
        weaponIndex = 0;
        indexableWeaponXPs.Clear();
        // Dictionary order decides the arrow order.
        foreach (string weaponId in roundLoot.WeaponXPs.Keys)
        {
            Tuple2<string, int> tuple = new Tuple2<string, int>(weaponId, roundLoot.WeaponXPs[weaponId]);
            indexableWeaponXPs.Add(tuple);
        }

        // Reset the dragging position of the panel
        AvatarPartsPanel.ResetPosition();

        // Remove the body parts from the table.
        foreach (BodyPartTile child in AvatarPartsTable.GetComponentsInChildren<BodyPartTile>())
        {
            Destroy(child.gameObject);
        }

        int parts = 0;
        Dictionary<string, int> tempPartList = new Dictionary<string, int>();
        // Add each of the new avatar parts to the list.
        foreach (Tuple2<string, int> loot in roundLoot.AvatarParts)
        {
            // Stops listing parts once owned plus new would reach MaxParts; for example, 48 owned
            // and a cap of 50 shows only 2 parts.
            if(ProfileManager.Profile.Avatar.PartsByIndex.Count + parts >=ProfileManager.Profile.Avatar.MaxParts  )
            {
                break;
            }

            if (!tempPartList.ContainsKey(loot.First))
            {
                tempPartList.Add(loot.First, 0);    
            }
            // Repeated IDs become one tile with a count.
            tempPartList[loot.First]++;
            parts++;
        }

        int numParts = 1;
        foreach (string partID in tempPartList.Keys)
        {
            numParts = tempPartList[partID];
            BodyPartTile part = GameObjectUtilities.CreatePrefab<BodyPartTile>(BodyPartTile.PREFAB_PATH, AvatarPartsTable.transform);
            part.DataBind(partID, numParts);
        }

        // NGUI repositions on its next update because the old tiles are only destroyed at end of
        // frame.
        AvatarPartsTable.repositionNow = true;
        AvatarPartsPanel.resetPositionNow = true;

        WXP.text = "+0";
        ShowWeaponXP(weaponIndex);

        // Update achievements
        SingletonBehaviour<SteamAchivementHandler>.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.RoundFinished, null);

        // Upload the highscore if there was one
        if (GameSession.Instance.IsTdAISession)
        {
            SingletonBehaviour<SteamLeaderboardsHandler>.Instance.AddUploadJob("WaveDefence", roundLoot.GXP);
        }

        // Send analytics for end of round
        if (!(GameSession.Instance is OfflineGameSession))
        {
            SingletonBehaviour<BetaAnalytics>.Instance.PrepairAnalyticsData("player_ends_round", string.Empty, roundLoot);
        }
        
    }


    public void IncrementIndex(int val)
    {
        weaponIndex += val;
        // Wraps backward to the last weapon; forward overflow is handled in ShowWeaponXP by
        // modulo.
        if (weaponIndex < 0)
        {
            weaponIndex = indexableWeaponXPs.Count - 1;
        }
    }

    public void UpdateWeaponXP()
    {
        ShowWeaponXP(weaponIndex);
    }

    public void OnRoundEnd()
    {
        IsVisible = true;
    }

    /// <summary>
    /// Shows the weapon XP info for each of the weapons used in this round.
    /// </summary>
    protected void ShowWeaponXP(int index)
    {
        // With no weapons the index is never used, so an empty list is safe.
        if (indexableWeaponXPs.Count == 0)
        {
            WeaponName.text = string.Empty;
            return;
        }

        if (index >= indexableWeaponXPs.Count)
        {
            // Example: with 3 weapons, index 4 shows weapon 1; weaponIndex itself keeps growing.
            index = index % indexableWeaponXPs.Count;
        }

        WeaponDefinition definition = GlobalGameData.Data.WeaponsByID[indexableWeaponXPs[index].First];
        // Assumes the player owns every weapon that earned XP.
        Weapon weapon = ProfileManager.Profile.Weapons.ByID[definition.Id];
        WXP.text = "+" + indexableWeaponXPs[index].Second;

        // maxed weapons show off star as white
        bool showStar = (weapon.GetWeaponLevel() == definition.GetMaxLevel());
        WXPStar.color = showStar ? OXPStarColor : WXPStarColor;

        LoadImage(definition.PortraitImage);
        WeaponName.text = definition.Name;
    }

    protected virtual void Update()
    {
        if (GameSession.Instance != null)
        {
            // The +1 and the floor of 1 keep the countdown from ever showing 0; with 0.3 seconds
            // left it shows 1.
            float secondsLeft = GameSession.Instance.timeNextRoundStarts - Time.time + 1;
            string secToShow = ((int)Mathf.Max(1, secondsLeft)).ToString();
            RemainingSeconds.text = LocDataManager.FormatString(LocStrings.RoundStartsInXSeconds, secToShow);
        }
    }

    public void LoadImage(string path)
    {
        WebTextureManager.GetWebTexture(path, null, OnLoad);
    }

    private void OnLoad(WebTexture webTexture)
    {
        WeaponImage.mainTexture = webTexture.Image;
    }


    #endregion


    #region controls

    public void ShowRewards(bool showRewards)
    {
        NGUITools.SetActive(RewardsPane, showRewards);
    }

    #endregion
    #region Duplicates

    private LootPackage CheckForDuplicateAvatarPart(LootPackage package)
    {
        // Null if the session never started; then there is no duplicate refund.
        if (avatarPartDict != null)
        {
            foreach (KeyValuePair<int, AvatarPart> part in avatarPartDict)
            {
                CheckLootPackageForCurrentDup(part, package);
            }

            package = CheckLootPackageforNewDup(package);
        }

        return package;
    }

    private void CheckLootPackageForCurrentDup(KeyValuePair<int, AvatarPart> part, LootPackage Loot)
    {
        // Walks backward so RemoveAt does not skip entries.
        for (int i = Loot.AvatarParts.Count - 1; i >= 0; i--)
        {
            if (part.Value.Id == Loot.AvatarParts[i].First)
            {
                // instead of part value item, we stole the cost from the def
                Loot.Coins += (int)(part.Value.Definition.CoinCost * 0.3f);

                Loot.AvatarParts.RemoveAt(i);
            }
        }
    }

    private LootPackage CheckLootPackageforNewDup(LootPackage Loot)
    {
        for (int i = Loot.AvatarParts.Count - 1; i >= 0; i--)
        {
            // Keeps the earliest copy of each ID and refunds every later one.
            for (int k = i - 1; k >= 0; k--)
            {
                if (Loot.AvatarParts[k].First == Loot.AvatarParts[i].First)
                {
                    AvatarPartDefinition definition = GlobalGameData.Data.AvatarPartsByID[Loot.AvatarParts[i].First];

                    Loot.Coins += (int)(definition.CoinCost * 0.3f);

                    // Remove drops the first equal element, which may be an earlier copy; either
                    // way one copy goes.
                    Loot.AvatarParts.Remove(Loot.AvatarParts[i]);
                    break;
                }
            }
        }
        return Loot;
    }

    #endregion


    #region tutorial related
    public void FinishedTutorial(LootPackage loot)
    {
        // Don't allow the UI for the end of round screen after the tutorials are done
        enabled = false;    // turn off update()
        // Disabling stops Update, so the countdown label stays hidden.
        RemainingSeconds.GetComponent<Renderer>().enabled = false;
        NextMatchIn.enabled = false;
        DataBind(loot, true);
        OnRoundEnd();
        QuitButton.SetText(LocDataManager.GetString(LocStrings.ButtonExitNow), true);
    }
    #endregion
}
