/*
 * Assembles the player's character from part prefabs and plays the spawn animation once they are
 * in place. After game data loads, five proxy prefabs fill parts and are combined into the
 * player's mesh at once. A bundle loading chain, driven from Update through the shared loaded
 * counter and loadNext flag, can also fill parts one path at a time, while OnGUI shows a progress
 * bar.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class CharacterBundleTester : MonoBehaviour
{
	private void Start()
	{
		parts = new GameObject[paths.Length];
		GameDataManager.LoadGameData(delegate
		{
			LoadProxies();
		}, null);
	}

	private void LoadPrefabs()
	{
		string path = paths[loaded];
		AssetManager.LoadBundleIntoMemory(path, false, 10, delegate
		{
		}, delegate(AssetReference assetReference)
		{
			string bundleName = assetReference.BundleName;
			GameObject prefab = assetReference.Prefab;
			if (prefab)
			{
				parts[loaded] = prefab;
			}
			// Advancing loaded and raising loadNext lets the next Update load the following path
			// or finish, so bundle loads run one at a time.
			loaded++;
			loadNext = true;
			assetReference.Destroy();
		});
	}

	private void LoadProxies()
	{
		GameObject headProxy = (GameObject)ResourceBundle.Load("Proxies/Proxy_Head");
		GameObject chestProxy = (GameObject)ResourceBundle.Load("Proxies/Proxy_Chest");
		GameObject armProxy = (GameObject)ResourceBundle.Load("Proxies/Proxy_Arm");
		GameObject handProxy = (GameObject)ResourceBundle.Load("Proxies/Proxy_Hand");
		GameObject legProxy = (GameObject)ResourceBundle.Load("Proxies/Proxy_Leg");
		parts = new GameObject[5] { headProxy, chestProxy, armProxy, handProxy, legProxy };
		FinishedLoading();
	}

	private void FinishedLoading()
	{
		// Setting loaded to -1 hides the progress bar drawn in OnGUI.
		loaded = -1;
		MeshUtilities.CombineSkinnedRenderers(parts, player.CharacterMesh, false, true);
		player.AnimationComponent.AnimatePlayerAction(PlayerFlags.Spawn);
	}

	public void Update()
	{
		// The asset manager is pumped every frame so pending bundle loads can complete and fire
		// their callbacks.
		AssetManager.Update();
		if (loadNext)
		{
			loadNext = false;
			if (loaded < paths.Length)
			{
				LoadPrefabs();
			}
			else
			{
				FinishedLoading();
			}
		}
	}

	private void OnGUI()
	{
		if (loaded > -1)
		{
			GUI.Box(new Rect(0.3f * (float)Screen.width, 0.45f * (float)Screen.height, 0.4f * (float)Screen.width, 0.1f * (float)Screen.height), string.Empty);
			// The inner bar is inset 5 pixels per side and filled by loaded over parts.Length;
			// e.g. 2 of 5 parts on a 1000-pixel-wide screen gives (400 - 10) * 0.4 = 156 pixels.
			GUI.Box(new Rect(0.3f * (float)Screen.width + 5f, 0.45f * (float)Screen.height + 5f, (0.4f * (float)Screen.width - 10f) * ((float)loaded / (float)parts.Length), 0.1f * (float)Screen.height - 10f), string.Empty);
		}
	}
}
