/*
 * Builds the lists of usable screen resolutions and applies graphics quality and display mode from
 * stored ClientPrefs values. Init must run first: it fills SupportedResolutions and
 * NativeResolutions, initializes audio volumes and then calls ApplySettings. ApplySettings sets
 * the quality level before the resolution and fullscreen mode. GetResolution writes the chosen
 * size back to the prefs, so stored values end up matching a native resolution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MadGoat_SSAA;
using Twitch;

public class GameOptionsManager
{
    /// <summary>
    /// Null until Init runs; it then holds screen modes of at least 776x500, or the current mode if
    /// none qualify.
    /// </summary>
    public static List<Resolution> SupportedResolutions { get; private set; }

    /// <summary>
    /// Subset of SupportedResolutions that shares the desktop's aspect ratio; never empty after
    /// Init, which GetResolution relies on when it reads index 0.
    /// </summary>
    public static List<Resolution> NativeResolutions { get; private set; }

    public static bool DefaultFullscreenSetting = true;

    public const int DefaultQualitySetting = 1;

    public const int DefaultFOVSetting = 70;

    /// <summary>
    /// Desktop size captured at Init.
    /// </summary>
    public static int NativeResolutionX = 0;

    public static int NativeResolutionY = 0;

    public static bool WebPlayerIsFullScreenCapable = true;

    /// <summary>
    /// Last resolution applied. It starts at 0x0, so the first ApplyDisplaySettings always calls
    /// SetResolution.
    /// </summary>
    private static Resolution currentRes;
    private static bool hasSetQuality = false;

    private const int ArbitraryIdealStartingWidth = 1280;

    public static void Init()
    {
        NativeResolutionX = Screen.currentResolution.width;
        NativeResolutionY = Screen.currentResolution.height;

        SupportedResolutions = new List<Resolution>();
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution res = Screen.resolutions[i];
            if (res.width >= 776 && res.height >= 500)
            {
                SupportedResolutions.Add(res);
            }
        }

        // fall back to the current resolution
        if(SupportedResolutions.Count == 0)
        {
            SupportedResolutions.Add(Screen.currentResolution);
        }

        NativeResolutions = new List<Resolution>();
        // Ratios are rounded to two decimals, so 1920x1080 and 1280x720 both give 1.78 and match,
        // while 1280x800 gives 1.6 and is left out.
        double nativeAspectRatio = Math.Round(((double)NativeResolutionX / (double)NativeResolutionY), 2);
        for (int i = 0; i < SupportedResolutions.Count; i++)
        {
            Resolution res = SupportedResolutions[i];
            bool filter = (nativeAspectRatio == Math.Round((double)res.width / (double)res.height, 2));

            if (filter && !NativeResolutions.Contains(res))
            {
                NativeResolutions.Add(res);
            }
        }

        // fall back to the current resolution
        if (NativeResolutions.Count == 0)
        {
            NativeResolutions.Add(Screen.currentResolution);
        }

        AudioItem.InitVolumes();

        ApplySettings();
    }

    public static void ApplySettings()
    {
        ApplyQualitySettings();
        ApplyDisplaySettings();
    }

    private static void ApplyDisplaySettings()
    {
        Resolution newRes = GetResolution();
        bool newFullscreen = GetFullscreen();

        // Skips SetResolution when neither the fullscreen mode nor the size has changed.
        if (newFullscreen == Screen.fullScreen && newRes.width == currentRes.width && newRes.height == currentRes.height)
        {
            return;
        }
        else
        {
            currentRes = newRes;
            LoggingUtilities.ExternalLog("Setting resolution X: " + newRes.width + " Y: " + newRes.height + " Fullscreen: " + newFullscreen);
            Screen.SetResolution(newRes.width, newRes.height, newFullscreen);
            return;
        }
    }

    public static void ToggleFullScreen()
    {
        // Flips the stored preference, not Screen.fullScreen, then applies it.
        bool wantsFullscreen = !GetFullscreen();
        ClientPrefs.SetBool("GameSettings.FullScreen", wantsFullscreen);
        ApplyDisplaySettings();
    }

    public static bool GetFullscreen()
    {
        return ClientPrefs.GetBool("GameSettings.FullScreen", DefaultFullscreenSetting);
    }

    private static Resolution GetResolution()
    {
        int wantedWidth = ClientPrefs.GetInt("GameSettings.ResolutionX", -1);
        int wantedHeight = ClientPrefs.GetInt("GameSettings.ResolutionY", -1);
        // Falls back to the first native resolution when the stored size is missing (-1) or not in
        // the list.
        Resolution bestMatch = NativeResolutions[0];
        foreach (Resolution res in NativeResolutions)
        {
            if (res.height == wantedHeight && res.width == wantedWidth)
            {
                bestMatch = res;
                break;
            }
        }

        // Writes the choice back so the prefs hold a valid size after a fallback.
        ClientPrefs.SetInt("GameSettings.ResolutionX", bestMatch.width);
        ClientPrefs.SetInt("GameSettings.ResolutionY", bestMatch.height);
        return bestMatch;
    }

    private static void ApplyQualitySettings()
    {
        // When ForceReloadOnQualityChange is set, quality is applied only on the first call;
        // otherwise it is applied on every call.
        if (hasSetQuality && GlobalGameData.Data.GameSettings.ForceReloadOnQualityChange)
        {
            return;
        }

        hasSetQuality = true;
        int wantedQualitySetting = ClientPrefs.GetInt("GameSettings.GraphicsQuality", DefaultQualitySetting);
        // Clamps to the highest defined level; with 3 quality names the level is at most 2.
        wantedQualitySetting = Mathf.Min(wantedQualitySetting, QualitySettings.names.Length - 1);
        int originalQualitySetting = QualitySettings.GetQualityLevel();

        if (originalQualitySetting != wantedQualitySetting)
        {
            QualitySettings.SetQualityLevel(wantedQualitySetting, true);

            SetShaderLODQualityLevel(wantedQualitySetting);

            // update our quality-dependent objects
            System.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(QualityDependentObject));
            // Lets each active QualityDependentObject react to the new level.
            foreach (System.Object obj in objs)
            {
                QualityDependentObject qobj = (QualityDependentObject)obj;
                qobj.Check();
            }
        }
    }

    public static void SetShaderLODQualityLevel(int qualityLevel)
    {
        qualityLevel = 4;

        Debug.Log("LEVEL SetShaderLODQualityLevel" + qualityLevel);

        // Each listed level maps to a maximum shader LOD of 100 times (level + 1), and unlisted
        // values fall back to 100.
        switch (qualityLevel)
        {
            case 0:
            default:
                Shader.globalMaximumLOD = 100;
                break;
            case 1:
                Shader.globalMaximumLOD = 200;
                break;
            case 2:
                Shader.globalMaximumLOD = 300;
                break;
            case 3:
                Shader.globalMaximumLOD = 400;
                break;
            case 4:
                Shader.globalMaximumLOD = 500;
                break;
        }
    }

    /// <summary>
    /// Maps a level to an SSAA mode without applying it: 1 gives x2, 2 gives x4, and 0 or any other
    /// value turns SSAA off.
    /// </summary>
    public static SSAAMode SetSSAAQualityLevel(int qualityLevel)
    {
        switch (qualityLevel)
        {
            case 0:
            default:
                return SSAAMode.SSAA_OFF;
            case 1:
                return SSAAMode.SSAA_X2;
            case 2:
                return SSAAMode.SSAA_X4;
        }
    }

    public static bool SetCrouchToggle(bool value)
    {
        if (value)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
