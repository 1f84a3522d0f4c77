using UnityEngine;

public partial class ChatLog
{
	public float _relativeSizeY;
	public ChatLog.ChatLogState _state;
	public Twitch.DataContracts.ChatMessageChannel activeChannel;
	public bool AlwaysOpen;
	public UnityEngine.Vector2 cachedChatLogScale;
	public int ChatCounter;
	public static string ClientPrefsHeightString;
	public static string ClientPrefsWidthString;
	public UnityEngine.Vector3 DisplayPosition;
	public UIDraggablePanel DraggablePanel;
	public bool EnabledOverride;
	public bool forceUpdate;
	public float HideAfterSecondsOfInactivity;
	public float LastActivityTime;
	public bool Locked;
	public static float MinimumChatLogWidth;
	public bool nextBackspaceBacksOut;
	public bool RequiresFullScreenScrim;
	public float ScrollBarLocationAdjust;
	public strange.extensions.signal.impl.Signal<ChatLog.ChatLogState> StateChangeSignal;
	public bool UnreadMessages;
	public Tuple2<System.Guid, string> whisperTarget;
	public UITextInput TextInputControl;
	public UISlicedSprite ChatLogBackground;
	public UITable ChatLogTable;
	public GameObject ScrollBarTrack;
	private Transform cachedScrollbarTransform;
	public GameObject FullScreenScrim;
	public GameObject TextInputScrim;
	public GameObject CloseButton;
	public GameObject Resizer;
	public UIPanelAlpha RootPanelAlpha;
	public int NumLinesOfChat;
	public float MinimumRelativeSizeY;
	public float MaximumRelativeSizeY;
	public float DefaultInputWidth;
}
