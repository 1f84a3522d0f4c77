using UnityEngine;

/// <summary>
/// A bot's spawn data and its senses and aim settings, set on the bot prefab.
/// </summary>
public class BotPlayerConfig : MonoBehaviour
{
	public CreateBotPlayer botDefinition = new CreateBotPlayer();
	public float turningSpeed = 360f;
	public float maximumViewDistance = 100f;
	public float maximumHearingDistance = 50f;
	public float lowSoundHearingDistance = 10f;
	public float clairvoyanceTime = 1f;
	public float clairvoyanceDistance = 5f;
	public float memoryTime = 5f;
	public float lookAtMemoryTime = 2f;
	public float weaponBurstDuration = 1f;
	public float aimFocusInitial = 0.5f;
	public float weaponReloadThreshold = 0.25f;
}
