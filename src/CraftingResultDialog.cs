/*
 * Shows the outcome of a crafting request. DataBind first resets the dialog through
 * InitializeDefaults, then looks up the crafted part in the profile and fills its name, tier, stat
 * and equip state. It also requests the part's portrait and primes a level counter. FixedUpdate
 * advances that counter one level per interval, rewriting the tier title, and at the end hides the
 * tier-up and level-up banners and reveals the chosen result text. For locales other than "en",
 * replacement banner textures are fetched once, and HandleTextureLoaded swaps them in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class CraftingResultDialog : BaseView
{
    public static string PREFAB_PATH = "Prefabs/UI/CraftingMachineResultDialog";

    public CraftingResultDialog()
    {
        imageSuffix = ".png";
        fancyText = new Dictionary<string, UITexture>();
    }

    public void InitializeDefaults()
    {
        Good.SetEnabled(false);
        Great.SetEnabled(false);
        Excelent.SetEnabled(false);
        TierUp.SetEnabled(false);
        LevelUp.SetEnabled(false);
        PartImage.gameObject.SetEnabled(false);
        TierUpParticles.SetEnabled(false);

        // English keeps the built-in banner textures, so no replacements are requested.
        if (LocDataManager.Locale == "en")
        {
            return;
        }

        // The dictionary is filled only once per instance, since a second DataBind would otherwise
        // make Add throw on the existing keys.
        if (fancyText.Count == 0)
        {
            fancyText.Add(Good.GetComponent<UITexture>().mainTexture.name + imageSuffix, Good.GetComponent<UITexture>());
            fancyText.Add(Great.GetComponent<UITexture>().mainTexture.name + imageSuffix, Great.GetComponent<UITexture>());
            fancyText.Add(Excelent.GetComponent<UITexture>().mainTexture.name + imageSuffix, Excelent.GetComponent<UITexture>());
            fancyText.Add(TierUp.GetComponent<UITexture>().mainTexture.name + imageSuffix, TierUp.GetComponent<UITexture>());
            fancyText.Add(LevelUp.GetComponent<UITexture>().mainTexture.name + imageSuffix, LevelUp.GetComponent<UITexture>());

            foreach (string name in fancyText.Keys)
            {
                WebTextureManager.GetLocaleSpecificWebTexture(name, null, HandleTextureLoaded);
            }
        }
    }

    /// <summary>
    /// Maps a loaded texture back to its banner by the last path segment of the image name, so
    /// "dir/Great.png" gives "Great.png", which must equal a key built in InitializeDefaults. The
    /// banner is then scaled to the image's pixel size and given the new texture.
    /// </summary>
    private void HandleTextureLoaded(WebTexture webTexture)
    {
        char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        string[] parts = webTexture.Image.name.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        string key = parts[parts.Length - 1];
        fancyText[key].transform.SetLocalScale(webTexture.Image.width, webTexture.Image.height);
        fancyText[key].mainTexture = webTexture.Image;
    }

    public void DataBind(CraftAvatarResponse response)
    {
        InitializeDefaults();
        // The crafted part must already be in the profile at the response's result index.
        AvatarPart partResult = ProfileManager.Profile.Avatar.PartsByIndex[response.ResultItemIndex];

        AvatarPartResult = partResult;
        ItemNameLabel.text = partResult.Definition.Name;
        TierLabel.text = LocDataManager.GetString(LocStrings.TierLabel) + partResult.Definition.Tier;

        ItemTileData data = new ItemTileData(partResult.Definition, partResult);
        // An already equipped part gets a disabled equip button with grey text and no stroke.
        EquipButton.isEnabled = !data.IsEquipped;
        EquipButton.GetComponentInChildren<UITextField>().color = data.IsEquipped ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
        EquipButton.transform.Find("BackgroundStroke").gameObject.SetEnabled(!data.IsEquipped);

        targetLevelValue = partResult.Level;
        maxPartLevel = partResult.Definition.MaxLevel;
        partTier = partResult.Definition.Tier;

        // The title shows StartingLevelValue as it stands before this call, and a maxed part gets
        // the maxed title instead, with no level number.
        string tierString = string.Format(LocDataManager.GetString(LocStrings.PartTierTitleFormat), partTier, StartingLevelValue);

        if (partResult.Level == partResult.Definition.MaxLevel)
        {
            tierString = string.Format(LocDataManager.GetString(LocStrings.PartMaxedTierTitleFormat), partTier);
        }
        TierLabel.text = tierString;

        LoadImage(partResult.Definition.PortraitImage);

        switch (partResult.Definition.BodySlot)
        {
            case BodyPartSlots.PRIMARY_WEAPON:
                StatLabel.text = LocDataManager.GetString(LocStrings.DamageTitle);
                break;
            case BodyPartSlots.Head:
                StatLabel.text = LocDataManager.GetString(LocStrings.DefenseTitle);
                break;
            case BodyPartSlots.SECONDARY_WEAPON:
                StatLabel.text = LocDataManager.GetString(LocStrings.AccuracyTitle);
                break;
            case BodyPartSlots.BODY:
                StatLabel.text = LocDataManager.GetString(LocStrings.WeightTitle);
                break;
            case BodyPartSlots.EMOTE:
                StatLabel.text = LocDataManager.GetString(LocStrings.VoiceTitle);
                break;
        }

        float value = partResult == null ? (partResult.Definition.DefenseStatMax) : partResult.DefenseValue;
        // The value is rounded up, so 12.2 shows as " +13".
        StatLabel.text += " +" + Mathf.Ceil(value);

        if (response.Result == CraftAvatarResult.PART_TIER_UP ||
            response.Result == CraftAvatarResult.PART_TIER_UP_WITH_GOOD_FUSE ||
            response.Result == CraftAvatarResult.PART_TIER_UP_WITH_EXCELENT_FUSE)
        {
            // A tier-up counts from zero, so the title ticks through every level of the new tier.
            StartingLevelValue = 0;
            tweendLevelValue = 0;
            elapsedTime = 0.0f;

            // Spreads the count over about two seconds, so reaching level 4 from 0 gives 0.5
            // seconds per level.
            elapsedDelta = 2f / (partResult.Level - StartingLevelValue);

            // Plain results show Good, good-fuse shows Great and excellent-fuse shows Excelent,
            // and the text is revealed only when the count ends.
            switch(response.Result)
            {
                case CraftAvatarResult.PART_TIER_UP_WITH_GOOD_FUSE:
                    resultText = Great;
                break;

                case CraftAvatarResult.PART_TIER_UP:
                    resultText = Good;
                break;

                case CraftAvatarResult.PART_TIER_UP_WITH_EXCELENT_FUSE:
                    resultText = Excelent;
                break;
            }

            TierUpParticles.SetEnabled(true);
            TierUp.SetEnabled(true);
        }

        if (response.Result == CraftAvatarResult.PART_LEVEL_UP ||
            response.Result == CraftAvatarResult.PART_LEVEL_UP_WITH_GOOD_FUSE ||
            response.Result == CraftAvatarResult.PART_LEVEL_UP_WITH_EXCELENT_FUSE)
        {
            LevelUp.SetEnabled(true);
         
            // A level-up counts from StartingLevelValue, which this method does not assign on this
            // path, so it starts from whatever the field already holds.
            tweendLevelValue = StartingLevelValue;

            elapsedTime = 0.0f;


            elapsedDelta = 2f / (partResult.Level - StartingLevelValue);

            switch(response.Result)
            {
                case CraftAvatarResult.PART_LEVEL_UP:
                    resultText = Good;
                break;

                case CraftAvatarResult.PART_LEVEL_UP_WITH_GOOD_FUSE:
                    resultText = Great;
                break;
                
                case CraftAvatarResult.PART_LEVEL_UP_WITH_EXCELENT_FUSE:
                    resultText = Excelent;
                break;
            }
        }


    }

    /// <summary>
    /// Does work only while the counter is below the target. Each fixed step adds to elapsedTime,
    /// and once that exceeds elapsedDelta the counter rises by one and the title is rewritten. At
    /// 0.5 s per level and 0.02 s steps, that takes about 26 steps per level.
    /// </summary>
    public void FixedUpdate()
    {
        if (tweendLevelValue < targetLevelValue)
        {
            elapsedTime += Time.fixedDeltaTime;

            if (elapsedTime > elapsedDelta)
            {
                tweendLevelValue ++;
                TierLabel.text = string.Format(LocDataManager.GetString(LocStrings.PartTierTitleFormat), partTier, tweendLevelValue);
                elapsedTime = 0;

                // Reaching the part's maximum shows the maxed title and pulls the target down so
                // the counter stops there.
                if (tweendLevelValue == maxPartLevel)
                {
                    TierLabel.text = string.Format(LocDataManager.GetString(LocStrings.PartMaxedTierTitleFormat), partTier);
                    targetLevelValue = tweendLevelValue;
                }
            }

            // This check sits inside the outer condition, so the reveal runs in the same step as
            // the last increment. It never runs again, because the outer test then fails.
            if (tweendLevelValue == targetLevelValue)
            {
                LevelUp.SetEnabled(false);
                TierUp.SetEnabled(false);

                if (resultText != null)
                {
                    resultText.SetEnabled(true);
                }

                if (resultParticles != null)
                {
                    resultParticles.SetEnabled(true);
                    EnableEmission(resultParticles, true);
                }

                elapsedTime = 0;
            }
        }

    }

    /// <summary>
    /// Covers the object and all its children. Enabling turns emission on and plays any stopped
    /// system, while disabling only turns emission off and leaves the systems running.
    /// </summary>
    private void EnableEmission(GameObject baseGO, bool isEnabled)
    {
        foreach (ParticleSystem particle in baseGO.GetComponentsInChildren<ParticleSystem>())
        {
            if (isEnabled)
            {
                if (particle.enableEmission == false)
                {
                    particle.enableEmission = true;
                }

                if (particle.isPlaying == false)
                {
                    particle.Play();
                }
            }
            else
            {
                particle.enableEmission = false;
            }
        }
    }

    /// <summary>
    /// The request is asynchronous, and OnLoad applies the texture when it arrives.
    /// </summary>
    public void LoadImage(string path)
    {
        WebTextureManager.GetWebTexture(path, null, OnLoad);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Reading Renderer.material gives the renderer its own material instance, which Unity does
        // not free with the object, so it is destroyed here.
        if (BurstRenderer != null)
        {
            UnityEngine.Object.Destroy(BurstRenderer.material);
        }


        if (LensFlareRenderer != null)
        {
            UnityEngine.Object.Destroy(LensFlareRenderer.material);
        }
    }

    private void OnLoad(WebTexture webTexture)
    {
        try
        {
            PartImage.SetEnabled(false);
            PartImage.mainTexture = webTexture.Image;
            PartImage.gameObject.SetEnabled(true);
        }
        catch (Exception e)
        {
            // Under Unity's equality a destroyed dialog compares equal to null, so nothing is
            // logged against a dead object.
            if (this != null)
            {
                Debug.LogError(e.Message, gameObject);
            }
        }
    }
}
