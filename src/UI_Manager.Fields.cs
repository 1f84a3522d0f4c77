using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_Manager
{
	/// <summary>
	/// Static, so every UI_Manager shares one animation manager.
	/// </summary>
	public static UI_AnimationManager AnimationManager;
	/// <summary>
	/// Nullable, so check HasValue before reading Value, which throws InvalidOperationException
	/// when empty.
	/// </summary>
	public DateTime? lastRightClickTime;
	/// <summary>
	/// Created empty at construction and never null unless reassigned. The same applies to
	/// SceneSpecificChildren.
	/// </summary>
	public List<UI_DragDropTarget> dragDropTargets = new List<UI_DragDropTarget>();
	public List<GameObject> SceneSpecificChildren = new List<GameObject>();
	public UI_Element rightClickElement;
	public AudioClip Sound_Cancel;
	public AudioClip Sound_CharacterSwipe;
	public AudioClip Sound_Click;
	public AudioClip Sound_CrateOpen;
	public AudioClip Sound_EndOfRoundSpinner;
	public AudioClip Sound_FriendMessageNotify;
	public AudioClip Sound_MenuSound1;
	public AudioClip Sound_MenuSound2;
	public AudioClip Sound_MenuSound3;
	public AudioClip Sound_MenuSound4;
	public AudioClip Sound_OpenOptions;
	public AudioClip Sound_Purchase;
	public AudioClip Sound_Select;
	public AudioClip Sound_SoftClick;
}
