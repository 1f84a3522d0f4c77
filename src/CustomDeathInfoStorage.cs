/*
 * Editor-creatable Unity asset that holds an array of CustomDeath entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = CustomDeathInfoStorage.fileName)]
public class CustomDeathInfoStorage : ScriptableObject
{
    public const string fileName = "CustomDeathInfoStorage";
    public CustomDeath[] customDeaths;
}
