using UnityEngine;

/// <summary>
/// Its Start method does nothing when it runs.
/// </summary>
public class MainMenuSceneBackgroundFetcher : MonoBehaviour
{
  // Use this for initialization
  private void Start()
  {
  }
}
