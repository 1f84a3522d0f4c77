/*
 * Draws a health bar and an armor bar by narrowing each panel's clip width in proportion to the
 * current value, and shows the combined total as text.
 */
using UnityEngine;

public partial class UI_HealthBar : MonoBehaviour {

	private void Awake()
	{
		HealthText = transform.Find("Text").GetComponent<TextMesh>();

		HealthBarPanel = transform.Find("HealthBarPanel").GetComponent<UIPanel>();
		HealthBar = transform.Find("HealthBarPanel/HealthBar").GetComponent<UISlicedSprite>();
		ArmorBar = transform.Find("ArmorBarPanel/ArmorBar").GetComponent<UISlicedSprite>();
		ArmorBarPanel = transform.Find("ArmorBarPanel").GetComponent<UIPanel>();
		HealthIcon = transform.Find("IconPanel/HealthIcon").GetComponent<UISprite>();
		ArmorIcon = transform.Find("IconPanel/ArmorIcon").GetComponent<UISprite>();
		
		// Captures the bar's starting width, which is the base for both the health and the armor
		// clip widths.
		HealthPanelWidth = HealthBar.transform.localScale.x;
	}

	public void SetHealthAndArmor(int health, int maxHealth, int armor, int maxArmor)
	{
		// The armor bar and armor icon appear only while armor is positive; otherwise the health
		// icon takes its place.
		ArmorBarPanel.enabled = armor > 0;
		ArmorIcon.enabled = armor > 0;
		HealthIcon.enabled = armor <= 0;
	
		HealthText.text = (health + armor).ToString();

		Vector4 clipRange = HealthBarPanel.clipRange;
		// Clamping keeps overflowing values at a full bar: 150 of 100 gives 1, and 50 of 100 gives
		// a clip width equal to HealthPanelWidth (2 × 0.5).
		float percentHealth = Mathf.Clamp(health / (float)maxHealth, 0, 1);
		clipRange.z = (2f * percentHealth) * HealthPanelWidth;
		HealthBarPanel.clipRange = clipRange;
		
		clipRange = ArmorBarPanel.clipRange;
		// The armor clip also scales from HealthPanelWidth, not from the armor bar's own width.
		float percentArmor = Mathf.Clamp(armor / (float)maxArmor, 0, 1);
		clipRange.z = (2f * percentArmor) * HealthPanelWidth;
		ArmorBarPanel.clipRange = clipRange;
	}

}
