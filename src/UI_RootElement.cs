using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Valvafen/UI/UI_RootElement")]
public partial class UI_RootElement : UI_Element
{
	private bool firstTick = true;

	/// <summary>
	/// Runs in edit mode as well, so the editor hook and resolution check also work outside play.
	/// </summary>
	void Update()
	{
		// On first UI tick, set the appearance state to force a visibility update. NGUIGhost.
		if (firstTick)
		{
			firstTick = false;
			DirtyAlpha = true;
			DirtyInteractivity = true;
			DirtyPosition = true;
			SetVisibilityRecursive(true);
		}

        // EDITOR?
        if(!Application.isPlaying && Application.isEditor)
        {
            this.EditorUpdate();
        }

		// Notify Children Only When Resolution Changes.
		if(this.DirtyPosition == false)
		{
			// Only a real screen size change marks position dirty, so children are not
			// repositioned every frame.
			bool dirtyPosition = screenSize.x != Screen.width || screenSize.y != Screen.height;
			// The stored size is only updated while a main camera exists, so the change stays
			// pending until one appears.
			if(Camera.main != null && dirtyPosition)
			{
				DirtyPosition = true;
				screenSize.x = Screen.width;
				screenSize.y = Screen.height;
			}
		}
		
		// NOTE: we handle updating all elements here
		// because we need to force reverse update order,
		// that is, update parents before children, this
		// should change in the future if anyone ever 
		// designs an almighty UI system that heavily depends
		// upon element container parenting
		base.InternalUpdate(false, false, 1f);
	}
}
