/*
 * Maps game actions to up to two Unity key codes and turns mouse, keyboard and joystick input into
 * look and movement values. KeyBind holds the two slots for one action, and InputManager keeps
 * every bind in a static dictionary keyed by KeyId. SetDefaults fills that dictionary for all
 * categories or for one, UpdateFromProfile lays stored profile overrides on top, and
 * ResetKeyBindings restores defaults, deletes the matching overrides and saves the profile.
 * GetButton, GetButtonDown and GetButtonUp test either slot, while the axis properties scale input
 * by a response curve and by speeds that UpdateInputSettings loads from ClientPrefs.
 */
using Twitch;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Two key slots for one action: slot 0 is KeyCode1, slot 1 is KeyCode2, and KeyCode.None marks an
/// empty slot. The constructor does not set OnlyAdmin, so it starts false until SetDefaults sets it
/// for a few actions.
/// </summary>
public class KeyBind
{
	public KeyId Id;
	public KeyCode KeyCode1;
	public KeyCode KeyCode2;
	public string KeyName;
	public KeyCategory Category;
	public bool OnlyAdmin;

	public KeyBind( KeyId id, KeyCode keyCode1, KeyCode keyCode2, string keyName, KeyCategory category )
	{
		Id = id;
		KeyCode1 = keyCode1;
		KeyCode2 = keyCode2;
		KeyName = keyName;
		Category = category;
	}

	/// <summary>
	/// Any index other than 0 selects the second slot, so 1, 2 or -1 all read KeyCode2.
	/// </summary>
	public KeyCode GetKeyCode(int index)
	{
		return (index == 0) ? KeyCode1 : KeyCode2;
	}

	/// <summary>
	/// Uses the same slot rule as GetKeyCode: 0 writes KeyCode1 and every other index writes
	/// KeyCode2. Profile Slot values reach this method through UpdateFromProfile.
	/// </summary>
	public void SetKeyCode(int index, KeyCode keyCode)
	{
		if ( index == 0 )
		{
			KeyCode1 = keyCode;
		}
		else
		{
			KeyCode2 = keyCode;
		}
	}
}

public class InputManager
{
	/// <summary>
	/// Response curve for mouse look, running linearly from 6.2 at input 0.29 to 6.0 at input 1.
	/// Unity's default clamping holds 6.2 below 0.29 and 6.0 above 1. Example: an axis reading of
	/// 0.5 evaluates to about 6.14.
	/// </summary>
	static AnimationCurve mouseSensitivity = AnimationCurve.Linear( 0.29f, 6.2f, 1f, 6f);
	/// <summary>
	/// Has the same shape as the mouse curve; the joystick code further scales its result by 0.25.
	/// </summary>
	static AnimationCurve joystickSensitivity = AnimationCurve.Linear( 0.29f, 6.2f, 1f, 6f);
	/// <summary>
	/// Mouse look multipliers; UpdateInputSettings overwrites them from ClientPrefs.
	/// </summary>
	public static float MouseSpeedX = 1f;
	public static float MouseSpeedY = 1f;

	public static bool JoystickEnabled = false;
	public static bool JoystickInvertLook = false;
	public static bool JoystickInvertMove = false;
	public static float JoystickSpeedX = 1f;
	public static float JoystickSpeedY = 1f;
	/// <summary>
	/// Joined with an axis number to form the axis name passed to Input.GetAxis; for example, the
	/// prefix plus 3 gives "Joystick Axis 3".
	/// </summary>
	public static string JoystickAxisPrefix = "Joystick Axis ";
	public static int JoystickAxisCount = 10;
	/// <summary>
	/// Joystick axis numbers for move and look; these initial values match the defaults
	/// UpdateInputSettings falls back to.
	/// </summary>
	public static int JoystickMoveXAxis = 1;
	public static int JoystickMoveYAxis = 2;
	public static int JoystickLookXAxis = 3;
	public static int JoystickLookYAxis = 4;

	/// <summary>
	/// Stays null until SetDefaults first runs. GetButton, GetButtonDown and GetButtonUp check for
	/// null, but GetKeyCode, GetPrettyKeyCodeName(KeyId) and UpdateFromProfile index the dictionary
	/// directly.
	/// </summary>
	public static Dictionary<KeyId,KeyBind> KeyBindsById { get; private set; }

	#region Initialization
	public static void Init()
	{
		SetDefaults( KeyCategory.All );
	}

	/// <summary>
	/// Can be called repeatedly: it builds the defaults only when the dictionary does not exist
	/// yet, so existing binds and applied overrides are left alone.
	/// </summary>
	public static void EnsureKeyBinds()
	{
		if ( KeyBindsById == null )
		{
			SetDefaults( KeyCategory.All );
		}
	}

	/// <summary>
	/// Creates the dictionary on first use, then applies default keys for the given category, or
	/// for every category when passed All. Existing entries keep their KeyName, Category and
	/// OnlyAdmin; only their two key codes are reset.
	/// </summary>
	public static void SetDefaults( KeyCategory settingCategory )
	{
		if ( KeyBindsById == null )
		{
			KeyBindsById = new Dictionary<KeyId, KeyBind>();
		}

		// Each row gives the action id, the primary key, the secondary key (None for no second
		// binding), the action's category and its display name.
		SetButton( KeyId.Forward,				KeyCode.W,				KeyCode.UpArrow,		KeyCategory.Movement, LocDataManager.GetString(LocStrings.Forward), settingCategory );
		SetButton( KeyId.Backward,				KeyCode.S,				KeyCode.DownArrow,		KeyCategory.Movement, LocDataManager.GetString(LocStrings.Backward), settingCategory );
		SetButton( KeyId.Left,					KeyCode.A,				KeyCode.LeftArrow,		KeyCategory.Movement, LocDataManager.GetString(LocStrings.Left), settingCategory );
		SetButton( KeyId.Right,					KeyCode.D,				KeyCode.RightArrow,		KeyCategory.Movement, LocDataManager.GetString(LocStrings.Right), settingCategory );


		SetButton( KeyId.Jump,					KeyCode.Space,			KeyCode.None,			KeyCategory.Movement, LocDataManager.GetString(LocStrings.Jump), settingCategory );
		SetButton( KeyId.Sprint,				KeyCode.LeftShift,		KeyCode.None,			KeyCategory.Movement, LocDataManager.GetString(LocStrings.Sprint), settingCategory );
		SetButton( KeyId.Crouch,				KeyCode.C,				KeyCode.LeftControl,	KeyCategory.Movement, LocDataManager.GetString(LocStrings.Crouch), settingCategory );

		SetButton( KeyId.SpectatorMoveUp,		KeyCode.PageUp,			KeyCode.None,			KeyCategory.Movement, LocDataManager.GetString(LocStrings.MoveUp), settingCategory );
		SetButton( KeyId.SpectatorMoveDown,		KeyCode.PageDown,		KeyCode.None,			KeyCategory.Movement, LocDataManager.GetString(LocStrings.MoveDown), settingCategory );
		
		SetButton( KeyId.Fire,					KeyCode.Mouse0,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Shoot), settingCategory );
		SetButton( KeyId.Aim,					KeyCode.Mouse1,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Aim), settingCategory );

		SetButton( KeyId.EquipPrimaryWeapon,	KeyCode.Alpha1,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Equip_Primary_Weapon), settingCategory );
		SetButton( KeyId.EquipSecondaryWeapon,	KeyCode.Alpha2,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Equip_Secondary_Weapon), settingCategory );
		SetButton( KeyId.EquipMeleeWeapon,		KeyCode.Alpha3,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Equip_Melee_Weapon), settingCategory );
		SetButton( KeyId.EquipSpecialWeapon,	KeyCode.Alpha4,			KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Equip_Special_Weapon), settingCategory );
		SetButton( KeyId.ThrowGrenade,			KeyCode.E,				KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.ThrowGrenade), settingCategory );

		SetButton( KeyId.TogglePrimarySecondary,KeyCode.Q,				KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Toggle_Primary_Secondary), settingCategory );
		SetButton( KeyId.Reload,				KeyCode.R,				KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.Reload), settingCategory );
		SetButton( KeyId.QuickMelee,			KeyCode.F,				KeyCode.None,			KeyCategory.Weapons, LocDataManager.GetString(LocStrings.PrimaryMelee), settingCategory );

		SetButton( KeyId.Pwn,					KeyCode.G,				KeyCode.None,			KeyCategory.Actions, LocDataManager.GetString(LocStrings.PWN_KEY), settingCategory );
		SetButton( KeyId.UseConsumable1,		KeyCode.F1,				KeyCode.None,			KeyCategory.Actions, LocDataManager.FormatString(LocStrings.CONSUMABLE_KEY, 1), settingCategory );
		SetButton( KeyId.UseConsumable2,		KeyCode.F2,				KeyCode.None,			KeyCategory.Actions, LocDataManager.FormatString(LocStrings.CONSUMABLE_KEY, 2), settingCategory );
		SetButton( KeyId.UseConsumable3,		KeyCode.F3,				KeyCode.None,			KeyCategory.Actions, LocDataManager.FormatString(LocStrings.CONSUMABLE_KEY, 3), settingCategory );

		SetButton( KeyId.FullScreen,			KeyCode.F11,			KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Fullscreen), settingCategory );	//!< Full Screen
		SetButton( KeyId.PauseMenu,				KeyCode.Escape,			KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Pause_Menu), settingCategory );

		SetButton( KeyId.ShowScoreboard,		KeyCode.Tab,			KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Show_Scoreboard), settingCategory );
		SetButton( KeyId.Chat,					KeyCode.T,				KeyCode.Return,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Chat), settingCategory );
		SetButton( KeyId.TeamChat,				KeyCode.Y,				KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Team_Chat), settingCategory );
		SetButton( KeyId.ToggleDeathCamAim,		KeyCode.Alpha0,			KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.DEATHCAM_ALT_ZOOM_KEYBIND), settingCategory );

		SetButton( KeyId.ZoomMinimapIn,			KeyCode.LeftBracket,	KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Zoom_Minimap_In), settingCategory );
		SetButton( KeyId.ZoomMinimapOut,		KeyCode.RightBracket,	KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Zoom_Minimap_Out), settingCategory );
		SetButton( KeyId.ToggleMinimapVisibility,KeyCode.M,				KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Key_ToggleMiniMapVisibility), settingCategory );
		SetButton( KeyId.ShowLargeMap,			KeyCode.I,				KeyCode.None,			KeyCategory.UI, LocDataManager.GetString(LocStrings.Show_Large_Map), settingCategory );

		SetButton( KeyId.RequestHelp,			KeyCode.H,				KeyCode.None,			KeyCategory.Misc, LocDataManager.GetString(LocStrings.Request_Help), settingCategory );
		SetButton( KeyId.ToggleFPSCounter,		KeyCode.P,				KeyCode.None,			KeyCategory.Misc, LocDataManager.GetString(LocStrings.Toggle_FPS_Counter), settingCategory );
		SetButton( KeyId.GarbageCollect,		KeyCode.Colon,			KeyCode.None,			KeyCategory.Misc, LocDataManager.GetString(LocStrings.Trigger_Garbage_Collect), settingCategory );

		// These indexers need all four entries to be present, as they are after any earlier call
		// with All. A Dictionary indexer throws KeyNotFoundException for a missing id.
		KeyBindsById[ KeyId.ShowLargeMap ].OnlyAdmin = true;
		KeyBindsById[ KeyId.RequestHelp ].OnlyAdmin = true;
		KeyBindsById[ KeyId.ToggleFPSCounter ].OnlyAdmin = true;
		KeyBindsById[ KeyId.GarbageCollect ].OnlyAdmin = true;

		// Added after the admin flags are set, so this entry and the next keep OnlyAdmin false.
		SetButton( KeyId.TakeScreenshot,		KeyCode.O,				KeyCode.None,			KeyCategory.Misc, LocDataManager.GetString(LocStrings.Take_Screenshot), settingCategory );
		SetButton( KeyId.VoteYes,				KeyCode.F8,				KeyCode.None,			KeyCategory.Misc, LocDataManager.GetString(LocStrings.VOTEYES_NAME), settingCategory );

		// Every defaults pass, including a single-category reset, also reloads the mouse and
		// joystick settings from ClientPrefs.
		UpdateInputSettings();
	}

	/// <summary>
	/// Filters by category: when settingCategory is Weapons, a Movement row returns here untouched.
	/// For an id already in the dictionary only the key codes are overwritten, so keyName is used
	/// only when the entry is first created.
	/// </summary>
	static private void SetButton( KeyId id, KeyCode keyCode1, KeyCode keyCode2, KeyCategory category, string keyName, KeyCategory settingCategory )
	{
		if ( settingCategory != KeyCategory.All && settingCategory != category )
		{
			return;
		}

		if ( KeyBindsById.ContainsKey( id ) )
		{
			KeyBindsById[ id ].KeyCode1 = keyCode1;
			KeyBindsById[ id ].KeyCode2 = keyCode2;
		}
		else
		{
			KeyBind bind = new KeyBind( id, keyCode1, keyCode2, keyName, category );
			KeyBindsById.Add( id, bind );
		}
	}
	
	/// <summary>
	/// Returns the display name for a category; All and any unlisted value fall through to the
	/// fixed text "UnknownCat".
	/// </summary>
	public static string GetPrettyCategoryName( KeyCategory cat )
	{
		switch ( cat )
		{
			case KeyCategory.Movement:
				return LocDataManager.GetString( LocStrings.MOVEMENT_KEYBIND_CATEGORY );
			case KeyCategory.Weapons:
				return LocDataManager.GetString( LocStrings.WEAPON_KEYBIND_CATEGORY );
			case KeyCategory.Actions:
				return LocDataManager.GetString( LocStrings.ACTIONS_KEYBIND_CATEGORY );
			case KeyCategory.UI:
				return LocDataManager.GetString( LocStrings.USERINTERFACE_KEYBIND_CATEGORY );
			case KeyCategory.Misc:
				return LocDataManager.GetString( LocStrings.MISC_KEYBIND_CATEGORY );
		}
		return "UnknownCat";
	}

	/// <summary>
	/// Prefers the primary slot and falls back to the secondary one, which may itself be None when
	/// the action is unbound. The dictionary must be filled and must contain the id.
	/// </summary>
	public static KeyCode GetKeyCode( KeyId id )
	{
		KeyCode keyCode1 = KeyBindsById[id].GetKeyCode(0);
		if ( keyCode1 != KeyCode.None )
		{
			return keyCode1;
		}
		else
		{
			return KeyBindsById[id].GetKeyCode(1);
		}
	}
	
	
	public static string GetPrettyKeyCodeName( KeyId id )
	{
		KeyCode code = GetKeyCode( id );
		return GetPrettyKeyCodeName( code );
	}
	
	/// <summary>
	/// Mouse buttons and arrow keys get text from LocDataManager, and the brackets are shown as
	/// symbols. Every other code uses its enum name with "Alpha" removed, so Alpha1 gives "1", F11
	/// stays "F11" and None gives "None".
	/// </summary>
	public static string GetPrettyKeyCodeName( KeyCode code )
	{
		switch ( code )
		{
			case KeyCode.Mouse0:
			return LocDataManager.GetString( LocStrings.MOUSE_BUTTON_ONE );
			
			case KeyCode.Mouse1:
			return LocDataManager.GetString( LocStrings.MOUSE_BUTTON_TWO );
			
			case KeyCode.Mouse2:
			return LocDataManager.GetString( LocStrings.MOUSE_BUTTON_THREE );
			
			case KeyCode.Mouse3:
			return LocDataManager.GetString( LocStrings.MOUSE_BUTTON_FOUR );
			
			case KeyCode.Mouse4:
			return LocDataManager.GetString( LocStrings.MOUSE_BUTTON_FIVE );
			
			case KeyCode.LeftBracket:
			return "[";

			case KeyCode.RightBracket:
			return "]";

			case KeyCode.RightArrow:
			return LocDataManager.GetString( LocStrings.RIGHT_ARROW );
			
			case KeyCode.LeftArrow:
			return LocDataManager.GetString( LocStrings.LEFT_ARROW );
			
			case KeyCode.UpArrow:
			return LocDataManager.GetString( LocStrings.UP_ARROW );
			
			case KeyCode.DownArrow:
			return LocDataManager.GetString( LocStrings.DOWN_ARROW );
		}
		return code.ToString().Replace( "Alpha", string.Empty );
	}
	#endregion

	/// <summary>
	/// Resets the in-memory binds first, then deletes the matching stored overrides so a later
	/// UpdateFromProfile cannot reapply them, then saves the profile.
	/// </summary>
	public static void ResetKeyBindings( KeyCategory resettingCategory )
	{
		SetDefaults( resettingCategory );

		if ( resettingCategory == KeyCategory.All )	//!< reset all
		{
			ProfileManager.Profile.Settings.KeyBindingSettings.Clear();
		}
		else
		{
			// Walks backwards so that removing an entry does not shift the entries still to be
			// visited. Overrides whose id has no bind in the dictionary are kept.
			for ( int i = ProfileManager.Profile.Settings.KeyBindingSettings.Count - 1; i >= 0; --i )
			{
				Twitch.DataContracts.Profile.ProfileKeyBindSetting keyBindingSetting = ProfileManager.Profile.Settings.KeyBindingSettings[i];
				KeyId id = (KeyId)keyBindingSetting.Id;
				if ( KeyBindsById.ContainsKey( id ) && KeyBindsById[id].Category == resettingCategory )
				{
					ProfileManager.Profile.Settings.KeyBindingSettings.Remove( keyBindingSetting );
				}
			}
		}
		ProfileManager.SaveSettings( null );
	}
	
	/// <summary>
	/// Applies each stored override over the current binds: Slot 0 sets the primary key and any
	/// other Slot sets the secondary. The dictionary must already be filled, for example by Init,
	/// and must contain every stored id.
	/// </summary>
	public static void UpdateFromProfile()
	{
		foreach ( var keyBinding in ProfileManager.Profile.Settings.KeyBindingSettings )
		{
			KeyId id = (KeyId)keyBinding.Id;
			KeyBindsById[id].SetKeyCode( keyBinding.Slot, (KeyCode)keyBinding.KeyCode );
		}
	}


	#region Input Settings
	/// <summary>
	/// Reads each value from ClientPrefs. Mouse speeds fall back to the game data's default
	/// sensitivity, and the joystick values fall back to the literals shown, with axis numbers 1
	/// through 4.
	/// </summary>
	public static void UpdateInputSettings()
	{
		MouseSpeedX				= ClientPrefs.GetFloat( "GameSettings.MouseSpeedX",			GlobalGameData.Data.GameSettings.DefaultMouseSensitivity );
		MouseSpeedY				= ClientPrefs.GetFloat( "GameSettings.MouseSpeedY",			GlobalGameData.Data.GameSettings.DefaultMouseSensitivity );
		
		JoystickEnabled			= ClientPrefs.GetBool(	"GameSettings.JoystickEnabled",		false );
		JoystickInvertLook		= ClientPrefs.GetBool(	"GameSettings.JoystickInvertLook",	false );
		JoystickInvertMove		= ClientPrefs.GetBool(	"GameSettings.JoystickInvertMove",	false );
		JoystickMoveXAxis		= ClientPrefs.GetInt(	"GameSettings.JoystickMoveXAxis",	1 	);
		JoystickMoveYAxis		= ClientPrefs.GetInt(	"GameSettings.JoystickMoveYAxis",	2 	);
		JoystickLookXAxis		= ClientPrefs.GetInt(	"GameSettings.JoystickLookXAxis",	3 	);
		JoystickLookYAxis		= ClientPrefs.GetInt(	"GameSettings.JoystickLookYAxis",	4 	);
		JoystickSpeedX			= ClientPrefs.GetFloat(	"GameSettings.JoystickSpeedX",		1 	);
		JoystickSpeedY			= ClientPrefs.GetFloat(	"GameSettings.JoystickSpeedY",		1 	);
	}
	
	/// <summary>
	/// Scales mouse X by the curve and MouseSpeedX, then adds joystick look X when the joystick is
	/// enabled. Example with both speeds at 1: a mouse reading of 0.5 gives 0.5 × 6.14 ≈ 3.07, and
	/// a joystick reading of 1 adds 1 × 6.0 × 0.25 = 1.5.
	/// </summary>
	public static float AdjustedMouseX
	{ 
		get 
		{
			float mouseX = Input.GetAxis("Mouse X");
			mouseX *= mouseSensitivity.Evaluate( Mathf.Abs(mouseX) ) * MouseSpeedX;
				
			if( JoystickEnabled )
			{
				float joystickAxis = Input.GetAxis( JoystickAxisPrefix + JoystickLookXAxis );
				float joystickX = joystickSensitivity.Evaluate( Mathf.Abs(joystickAxis) ) * 0.25f * JoystickSpeedX;
				mouseX += joystickAxis * joystickX;
			}
			return mouseX;
		}
	}
	
	
	public static float AdjustedMouseY
	{ 
		get 
		{
			// The raw Y axis is negated by default and kept as is when the profile's InvertMouse
			// is set.
			float yDirection = ProfileManager.Profile.Settings.InvertMouse ? 1 : -1;
			float mouseY = Input.GetAxis("Mouse Y") * yDirection;
			mouseY *= mouseSensitivity.Evaluate( Mathf.Abs(mouseY) ) * MouseSpeedY;

			if( JoystickEnabled )
			{
				// Joystick look Y is negated only when JoystickInvertLook is set, then scaled the
				// same way as the X axis.
				float joystickAxis = Input.GetAxis( JoystickAxisPrefix + JoystickLookYAxis ) * ( JoystickInvertLook ? -1 : 1 );
				float joystickY = joystickSensitivity.Evaluate( Mathf.Abs(joystickAxis) ) * 0.25f * JoystickSpeedY;
				mouseY += joystickAxis * joystickY;
			}

			return mouseY;
		}
	}
	
	
	/// <summary>
	/// Returns the unscaled sum of mouse X and, when the joystick is enabled, joystick look X; no
	/// curve or speed is applied.
	/// </summary>
	public static float RawMouseX
	{ 
		get 
		{
			float mouseX = Input.GetAxis("Mouse X");
			if (JoystickEnabled)
			{
				float joystickAxis = Input.GetAxis(JoystickAxisPrefix + JoystickLookXAxis);
				mouseX += joystickAxis;
			}
			return mouseX;
		}
	}
	
	
	/// <summary>
	/// Unscaled like RawMouseX. The joystick term follows JoystickInvertLook, but the profile's
	/// InvertMouse is not applied here, unlike in AdjustedMouseY.
	/// </summary>
	public static float RawMouseY
	{ 
		get 
		{
			float mouseY = Input.GetAxis("Mouse Y");
			if (JoystickEnabled)
			{
				float joystickAxis = Input.GetAxis(JoystickAxisPrefix + JoystickLookYAxis) * (JoystickInvertLook ? -1 : 1);
				mouseY += joystickAxis;
			}

			return mouseY;
		}
	}
	
	
	public static float AdjustedMovementX
	{ 
		get 
		{ 
			// Keys give 1 for Right, -1 for Left and 0 for neither, and Right wins when both are
			// held. The joystick value is added without clamping, so Right plus a joystick reading
			// of 0.6 returns 1.6.
			float movement = ((InputManager.GetButton(KeyId.Right)) ? 1f : ((InputManager.GetButton(KeyId.Left)) ? -1f : 0f));
			float joystick = JoystickEnabled ? Input.GetAxis( JoystickAxisPrefix + JoystickMoveXAxis ) : 0;
			return movement + joystick;
		}
	}
	
	
	public static float AdjustedMovementY
	{
		get
		{ 
			// Forward wins over Backward when both are held.
			float movement = ((InputManager.GetButton(KeyId.Forward)) ? 1f : ((InputManager.GetButton(KeyId.Backward)) ? -1f : 0f));
			// The joystick Y axis is negated unless JoystickInvertMove is set.
			float joystick = JoystickEnabled ? Input.GetAxis( JoystickAxisPrefix + JoystickMoveYAxis ) *( JoystickInvertMove ? 1 : -1 ) : 0;
			return movement + joystick;
		}
	}

	public static float ScrollWheelDelta
	{
		get
		{
			return Input.GetAxis("Scroll Wheel");
		}
	}

	#endregion


	/// <summary>
	/// Returns true while either bound key is held, skipping None slots. Returns false before the
	/// binds exist or for KeyId.Invalid.
	/// </summary>
	public static bool GetButton( KeyId id )
	{
		if ( KeyBindsById == null || id == KeyId.Invalid )
		{
			return false;
		}

		if ( KeyBindsById[ id ].KeyCode1 != KeyCode.None && Input.GetKey( KeyBindsById[ id ].KeyCode1 ) )
		{
			return true;
		}

		if ( KeyBindsById[id].KeyCode2 != KeyCode.None && Input.GetKey( KeyBindsById[ id ].KeyCode2 ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true in the frame either bound key goes down, so pressing the second key while the
	/// first is held still reports a new press.
	/// </summary>
	public static bool GetButtonDown( KeyId id )
	{
		if ( KeyBindsById == null || id == KeyId.Invalid )
		{
			return false;
		}

		if ( KeyBindsById[id].KeyCode1 != KeyCode.None && Input.GetKeyDown( KeyBindsById[ id ].KeyCode1 ) )
		{
			return true;
		}

		if ( KeyBindsById[ id ].KeyCode2 != KeyCode.None && Input.GetKeyDown( KeyBindsById[ id ].KeyCode2 ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true in the frame either bound key is released, even if the other bound key is still
	/// held.
	/// </summary>
	public static bool GetButtonUp( KeyId id )
	{
		if ( KeyBindsById == null || id == KeyId.Invalid )
		{
			return false;
		}

		if ( KeyBindsById[ id ].KeyCode1 != KeyCode.None && Input.GetKeyUp( KeyBindsById[ id ].KeyCode1 ) )
		{
			return true;
		}

		if ( KeyBindsById[ id ].KeyCode2 != KeyCode.None && Input.GetKeyUp( KeyBindsById[ id ].KeyCode2 ) )
		{
			return true;
		}

		return false;
	}



}
