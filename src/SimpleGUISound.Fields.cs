using UnityEngine;

public partial class SimpleGUISound
{
	public bool LastHoverState;
	public GuiSoundObject.GuiSoundCategory SoundCategory;
}
