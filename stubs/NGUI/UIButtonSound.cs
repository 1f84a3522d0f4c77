// Stand-in for NGUI 2.x UIButtonSound: holds the click sound; nothing is played.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;
}
