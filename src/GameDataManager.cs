/*
 * Loads RawGameData from JSON. It prefers a file named by the QuickStart.LocDatafile client
 * preference and otherwise uses the ManifestFiles/gameData resource. On each path that completes,
 * one of the two optional callbacks runs: the error one when the file or resource is missing, the
 * finished one after parsing.
 */
using System;
using System.IO;
using Twitch;
using UnityEngine;
 
public static class GameDataManager
{
    public static RawGameData RawGameData;

    public static void LoadGameData(Action onFinishedCallback, Action onErrorCallback)
    {
        string gameDataFilename = ClientPrefs.GetString("QuickStart.LocDatafile", null);
        if (!string.IsNullOrEmpty(gameDataFilename))
        {
            // The path starts from the folder that holds the data folder; in the editor it points
            // into Assets/Resources/ManifestFiles instead. E.g. a dataPath of /proj/Assets gives
            // /proj/Assets/Resources/ManifestFiles/<name>.
            string gameDataFilePath = Path.GetDirectoryName(Application.dataPath);

            if (Application.isEditor)
            {
                gameDataFilePath = Path.Combine(gameDataFilePath, "Assets/Resources/ManifestFiles");
            }

            gameDataFilePath = Path.Combine(gameDataFilePath, gameDataFilename);

            Debug.Log("Loading config specified game data file (" + gameDataFilePath + ")");

            if (!File.Exists(gameDataFilePath))
            {
                Debug.LogError("Override game data file was not found");

                if (onErrorCallback != null)
                {
                    onErrorCallback();
                }
                return;
            }

            var gameDataContents = File.ReadAllText(gameDataFilePath);
            RawGameData = gameDataContents.ToObject<RawGameData>();

            if (onFinishedCallback != null)
            {
                onFinishedCallback();
            }
            return;
        }

        Debug.Log("Loading default resource game data file");

        const string gameDataName = "ManifestFiles/gameData";

        TextAsset gameDataAsset = Resources.Load<TextAsset>(gameDataName);

        if (gameDataAsset == null)
        {
            Debug.LogError("Failed to load gamedata json resource");

            if (onErrorCallback != null)
            {
                onErrorCallback();
            }

            return;
        }

        RawGameData = gameDataAsset.text.ToObject<RawGameData>();

        if (onFinishedCallback != null)
        {
            onFinishedCallback();
        }
    }
}
