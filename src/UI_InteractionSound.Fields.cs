using UnityEngine;

public partial class UI_InteractionSound
{
	public Sounds MouseClick;
	public Sounds MouseDoubleClick;
	public Sounds MouseDown;
	public Sounds MouseEnter;
	public Sounds MouseExit;
	public Sounds MouseRightClick;
	public Sounds MouseUp;
	public Interactions mutedInteractions;
	public Sounds ReceivedDrop;
	public UI_Button uiButton;
	public UI_Element uiElement;
}
