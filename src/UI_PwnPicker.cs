/*
 * Shows a radial picker of the profile's PWN loadout slots as an immediate-mode GUI overlay
 * centred on the screen. Start requests a web texture for each filled slot, and the callbacks
 * store the icons in pwnIconsByID; OnGUI draws a loading image for any slot whose icon has not
 * arrived yet. Pressing the Pwn button opens the picker unless a pwn prompt is in range, and
 * clicking a tile makes that slot the active PWN. OnDestroy destroys the downloaded textures and
 * empties the cache.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class UI_PwnPicker : MonoBehaviour
{	
	static readonly Vector2 TILE_SIZE = new Vector2(102, 64);
	
	void Start()
	{
		LoadPwnIcons();
		text = LocDataManager.GetString(LocStrings.Game_SelectPWN);
		
		labelStyle = new GUIStyle();
		labelStyle.normal.textColor = Color.white;
		labelStyle.font = font;
		labelStyle.fontSize = 18;
		labelStyle.fontStyle = FontStyle.Bold;
		labelStyle.alignment = TextAnchor.MiddleCenter;
	}
	
	void OnDestroy()
	{
		foreach(WebTexture webTexture in pwnIconsByID.Values)
			webTexture.Destroy();
		pwnIconsByID.Clear();
	}
	
	public void LoadPwnIcons()
	{
		PlayerProfile profile = ProfileManager.Profile;
		foreach(string pwnId in profile.PWNs.Loadout.Slots)
		{
			if(string.IsNullOrEmpty(pwnId))
				continue;
			
			GetPwnIcon(pwnId);
		}
	}
	
	void GetPwnIcon(string pwnId)
	{
		if(pwnIconsByID.ContainsKey(pwnId))
			return;
		
		PwnDefinition pwnDef = GlobalGameData.Data.PwnsByID[pwnId];
		if(pwnDef == null)
		{
			Debug.LogError("Unable to find the pwn [" + pwnId + "] for an icon in the active pwn loadout");
			return;
		}
		
		// The callback stores the texture by id, and OnGUI reads this dictionary every frame, so
		// the tile switches from the loading image as soon as the callback runs.
		WebTextureManager.GetWebTexture(pwnDef.TileImage, null, (WebTexture webTexture) =>
		{
			pwnIconsByID[pwnId] = webTexture;
		});
	}
	
	void Update()
	{
		if(InputManager.GetButtonDown(KeyId.Pwn))
		{
			bool anyPwnPromptsInRange = GameSession.Instance.AnyPwnPromptsInRange;
			if(!anyPwnPromptsInRange)
				IsVisible = true;
		}
	}
	
	void OnGUI()
	{
		if(!IsVisible)
			return;
		const float topTextPadding = 6f;
		
		Rect mainPosition = new Rect((Screen.width - background.width) * 0.5f, (Screen.height - background.height) * 0.5f, background.width, background.height);
		GUI.BeginGroup(mainPosition);
		{
			GUI.DrawTexture(new Rect(0, 0, background.width, background.height), background);
			GUI.Label(new Rect(0, 0, background.width, background.height), text, labelStyle);
			if(ProfileManager.Profile != null)
			{
				int slotCount = ProfileManager.Profile.PWNs.Loadout.Slots.Count;
				for(int ii = 0; ii < slotCount; ++ii)
				{
					string pwnId = ProfileManager.Profile.PWNs.Loadout[ii];
					// Slots are spread evenly around the circle starting at the left, because of
					// the negated cosine and sine. For example, 4 slots get angles 0, π/2, π and
					// 3π/2, which place them left, top, right and bottom.
					float t = (2 * Mathf.PI) * ii / slotCount;
					float tileX = ((background.width * 0.5f) + circlePickerRadius * -Mathf.Cos(t));
					float tileY = ((background.width * 0.5f) + circlePickerRadius * -Mathf.Sin(t)) - TILE_SIZE.y / 2f + topTextPadding + 2;
					Rect tilePosition = new Rect(tileX - TILE_SIZE.x / 2f, tileY - TILE_SIZE.y / 2f, TILE_SIZE.x, TILE_SIZE.y);
					// The border rect is the tile grown by 6 px on every side.
					Rect borderPosition = new Rect(tileX - TILE_SIZE.x / 2f - 6f, tileY - TILE_SIZE.y / 2f - 6f, TILE_SIZE.x + 12, TILE_SIZE.y + 12);
					
					if(string.IsNullOrEmpty(pwnId))
					{
						GUI.DrawTexture(tilePosition, unassignedImage);
					}
					else
					{
						Texture2D image = loadingImage;
						if(pwnIconsByID.ContainsKey(pwnId))
							image = pwnIconsByID[pwnId].Image;
						
						if(GUI.Button(tilePosition, image))
							ProfileManager.SetActivePWN(ii);
						
						if(ii == ProfileManager.Profile.PWNs.Loadout.ActivePWNIndex)
						{
							GUI.DrawTexture(borderPosition, selectedBorder);
						}
						else
						{
							// Input.mousePosition has its origin at the bottom left, so y is
							// flipped and the group origin is subtracted to match the group-local
							// coordinates of tilePosition.
							Vector2 pos = Input.mousePosition;
							pos.y = Screen.height - pos.y - mainPosition.y;
							pos.x -= mainPosition.x;
							
							if(tilePosition.Contains(pos))
								GUI.DrawTexture(borderPosition, hoverBorder);
						}
					}
				}
			}
		}
		GUI.EndGroup();
	}
}
