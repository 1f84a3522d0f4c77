/*
 * Collects the tutorial's child display components and gives gameplay code one place to show or
 * fade success, text, target, health and key-instruction displays. Awake must run first, because
 * every method uses the components it stores.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Tutorial/Tutorial UI")]
public partial class GameplayTutorialUI : MonoBehaviour
{
	private void Awake()
	{
        // Passing true also finds displays on inactive children.
        SuccessDisplay = GetComponentInChildren<GameplayTutorialSuccessDisplay>(true);
        TextInstructionDisplay = GetComponentInChildren<GameplayTutorialTextInstructionDisplay>(true);
        TargetsDisplay = GetComponentInChildren<GameplayTutorialTargetsDisplay>(true);
        HealthDisplay = GetComponentInChildren<GameplayTutorialHealthDisplay>(true);

        
        var keyinstructions = GetComponentsInChildren<GameplayTutorialKeyInstructionDisplay>(true);
	    foreach (var kins in keyinstructions)
	    {
	        // Key displays are indexed by type. If two displays share a type, the later one found
	        // replaces the earlier.
	        KeyDisplays[kins.Type] = kins;
	    }
	}

    public void ShowSuccess()
    {
        SuccessDisplay.ShowSuccess();
    }

    public void ShowTextInstruction(Twitch.LocStrings locId)
    {
        // The text is looked up by localisation id before it is shown.
        string text = LocDataManager.GetString(locId);

        TextInstructionDisplay.ShowText(text);
    }

    public void HideTextInstruction()
    {
        TextInstructionDisplay.FadeOut();
    }

    public void SetTargetsVisibility(bool vis)
    {
        if (vis)
            TargetsDisplay.Show();
        else
            TargetsDisplay.FadeOut();
    }

    public void SetTargesHit(int hit)
    {
        TargetsDisplay.SetHit(hit);
    }

    public void SetHealthVisibility(bool vis)
    {
        if (vis)
            HealthDisplay.Show();
        else
            HealthDisplay.FadeOut();
    }

    public void SetHealth(int health)
    {
        HealthDisplay.SetHealth(health);
    }

    public void SetKeyInstructionVisibility(GameplayTutorialKeyInstructionType type, bool vis)
    {
        GameplayTutorialKeyInstructionDisplay display;
        // Types with no display are ignored silently.
        if (!KeyDisplays.TryGetValue(type, out display))
            return;
        if(vis)
            display.Show();
        else 
            display.FadeOut();
    }
}
