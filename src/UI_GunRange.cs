/*
 * Drives the gun range HUD: a camera panel showing the target through a render texture, a
 * recent-shots list, accuracy statistics and a key-help bar. Awake caches every widget by fixed
 * child path, builds the recent-shot rows and fills the static labels. Start then calls
 * ToggleTargetSize, which resizes the camera panel, rebuilds the render texture and re-applies the
 * stored scores. SetScores and ToggleTargetSize share the size flag and the last score list, so
 * each can redraw the list after the other changes.
 */
using System;
using System.Linq;
using Twitch;
using UnityEngine;
using UI;
using System.Collections.Generic;

[AddComponentMenu("Valvafen/UI/GameSession/UI_GunRange")]
public partial class UI_GunRange : MonoBehaviour
{
	/// <summary>
	/// Shows or hides both top anchors together; setting the current value again does nothing.
	/// </summary>
	public bool IsRangeUIVisible
	{
		get { return isRangeUIVisible; }
		set {
			if (value == isRangeUIVisible) return;
			isRangeUIVisible = value;
			NGUITools.SetActive(TopLeftAnchor.gameObject, isRangeUIVisible);
			NGUITools.SetActive(TopRightAnchor.gameObject, isRangeUIVisible);
		}
	}
	
	/// <summary>
	/// Shows or hides only the bottom key-help bar.
	/// </summary>
	public bool IsKeyUIVisible
	{
		get { return isKeyUIVisible; }
		set {
			if (value == isKeyUIVisible) return;
			isKeyUIVisible = value;
			NGUITools.SetActive(BottomAnchor.gameObject, isKeyUIVisible);
		}
	}

	/// <summary>
	/// Besides the highlight, rewrites the key label: when unlimited ammo is on it shows the _Off
	/// string, and when off it shows the _On string, matching what Localize sets at startup.
	/// </summary>
	public bool UnlimitedAmmo
	{
		get { return unlimitedAmmo; }
		set {
			if (value == unlimitedAmmo) return;
			unlimitedAmmo = value;
			UnlimitedAmmoHighlight.enabled = unlimitedAmmo;
			TextMesh textMesh = transform.Find("BottomAnchor/KeysPanel/UnlimitedAmmo/Label").GetComponent<TextMesh>();
			textMesh.text = LocDataManager.GetString(unlimitedAmmo ? LocStrings.GunRange_Key_UnlimitedAmmo_Off : LocStrings.GunRange_Key_UnlimitedAmmo_On);
		}
	}
	
	
	
	
	private void Awake()
	{
		TopLeftAnchor = transform.Find("TopLeftAnchor").GetComponent<UIAnchor>();
		TargetDistanceField = new TextMeshField(transform.Find("TopLeftAnchor/CameraPanel/DistanceField"));
		TargetTexture = transform.Find("TopLeftAnchor/CameraPanel/CameraTexture").GetComponent<UITexture>();
		CameraPanelBackground = transform.Find("TopLeftAnchor/CameraPanel/BodyBackground").GetComponent<UISlicedSprite>();
		CameraPanelHeader = transform.Find("TopLeftAnchor/CameraPanel/HeaderBackground").GetComponent<UISlicedSprite>();
		CameraPanelBorder = transform.Find("TopLeftAnchor/CameraPanel/CameraBorder").GetComponent<UISlicedSprite>();

		RecentShotsPanel = transform.Find("TopLeftAnchor/RecentShotsPanel").gameObject;
		RecentShotsBackground = transform.Find("TopLeftAnchor/RecentShotsPanel/BodyBackground").GetComponent<UISlicedSprite>();
		// Must run before ToggleTargetSize and SetScores, which index RecentShotFields and
		// RecentShotLines.
		PopulateRecentShotsAndLines();
		
		TopRightAnchor = transform.Find("TopRightAnchor").GetComponent<UIAnchor>();
		AccuracyField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/Accuracy/Field"));
		ShotsFiredField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/ShotsFired/Field"));
		MissesField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/Misses/Field"));
		PlayerHitsField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/PlayerHits/Field"));
		TargetHitsField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/TargetHits/Field"));
		HeadShotsField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/HeadShots/Field"));
		NutShotsField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/NutShots/Field"));
		TimeToKillField = new TextMeshField(transform.Find("TopRightAnchor/AccuracyPanel/Values/TimeToKill/Field"));
		RecentShotsHeaderField = new TextMeshField(transform.Find("TopLeftAnchor/RecentShotsPanel/HeaderLabel"));
		
		BottomAnchor = transform.Find("BottomAnchor").GetComponent<UIAnchor>();
		UnlimitedAmmoHighlight = transform.Find("BottomAnchor/KeysPanel/UnlimitedAmmo/Highlight").GetComponent<UISprite>();

		// Runs last because it reads unlimitedAmmo to pick the ammo key label.
		Localize();
	}

	private void Start()
	{
		// Flips the size flag from its starting value, so the first layout Start shows is the
		// opposite size. The same call also creates the first render texture.
		ToggleTargetSize();
	}
	
	/// <summary>
	/// Walks the children in order, so the first "Score" child gets alpha 1, the second 0.9, the
	/// third 0.8, and so on. Every score starts empty and every line starts hidden. Children whose
	/// names match neither prefix are ignored.
	/// </summary>
	private void PopulateRecentShotsAndLines()
	{
		Transform shotsAndLinesPanel = transform.Find("TopLeftAnchor/RecentShotsPanel/Values");
		for (int i=0; i < shotsAndLinesPanel.childCount; i++)
		{
			Transform child = shotsAndLinesPanel.GetChild(i);
			if (child.name.StartsWith("Score"))
			{
				TextMeshField field = new TextMeshField(child);
				field.Alpha = 1f - (RecentShotFields.Count * 0.1f);
				field.Text = String.Empty;
				RecentShotFields.Add(field);
			} else if (child.name.StartsWith("Line"))
			{
				UISlicedSprite line = child.GetComponent<UISlicedSprite>();
				line.enabled = false;
				RecentShotLines.Add(line);
			}
		}
		MaxScores = RecentShotFields.Count;
	}

	/// <summary>
	/// Only the first listSize entries of scores are shown, and a separator line is shown beside
	/// each visible row that has one.
	/// </summary>
	public void SetScores(List<string> scores, bool targettingDummy)
	{
		this.targettingDummy = targettingDummy;
		if (this.targettingDummy)
		{
			RecentShotsHeaderField.Text = LocDataManager.GetString(LocStrings.GunRange_NonLethal_Score_Header);
		}
		else
		{
			RecentShotsHeaderField.Text = LocDataManager.GetString(LocStrings.GunRange_LastFourShots);
		}
		
		this.scores = scores;

		// A large target shows every row and a small one shows half, rounded down: with 5 rows a
		// small target shows (int)2.5 = 2.
		int listSize = (int)(((isLargeTarget) ? 1f : 0.5f) * RecentShotFields.Count);
		// Fewer scores than rows leaves the extra rows disabled, and extra scores are dropped.
		int numberToShow = Mathf.Min(this.scores.Count, listSize);
		
		for (int index=0; index < RecentShotFields.Count; index++)
		{
			TextMeshField textField = RecentShotFields[index];
			textField.enabled = index < numberToShow;
			if (textField.enabled)
			{
				textField.Text = this.scores[index];
			}
			if (index < RecentShotLines.Count)
			{
				UISlicedSprite line = RecentShotLines[index];
				line.enabled = textField.enabled;
			}
		}
	}
	
	/// <summary>
	/// Every offset below is applied relative to the current layout. Growing adds the size
	/// difference and shrinking subtracts the same amount, so two calls in a row return the panel
	/// to its starting dimensions.
	/// </summary>
	public void ToggleTargetSize()
	{
		isLargeTarget = ! isLargeTarget;

		int updatedSize = isLargeTarget ? largeTargetSize : smallTargetSize;
		// For example, with a large size of 200 and a small size of 100, changeInSize is +100 when
		// growing and -100 when shrinking.
		int changeInSize = isLargeTarget ? (largeTargetSize - smallTargetSize) : (smallTargetSize - largeTargetSize);
		
		Vector3 targetScale = TargetTexture.transform.localScale;
		// The target texture is set to the absolute size, while the border, backgrounds and
		// positions below are shifted by the difference.
		targetScale.x = updatedSize;
		targetScale.y = updatedSize;
		TargetTexture.transform.localScale = targetScale;

		Vector3 borderScale = CameraPanelBorder.transform.localScale;
		borderScale.x += changeInSize;
		borderScale.y += changeInSize;
		CameraPanelBorder.transform.localScale = borderScale;

		Vector3 distancePosition = TargetDistanceField.transform.localPosition;
		distancePosition.x += changeInSize;
		TargetDistanceField.transform.localPosition = distancePosition;

		Vector3 bodyScale = CameraPanelBackground.transform.localScale;
		bodyScale.x += changeInSize;
		bodyScale.y += changeInSize;
		CameraPanelBackground.transform.localScale = bodyScale;

		Vector3 headerScale = CameraPanelHeader.transform.localScale;
		headerScale.x += changeInSize;
		CameraPanelHeader.transform.localScale = headerScale;
		
		
		Vector3 scoresBackgroundScale = RecentShotsBackground.transform.localScale;
		// Only the height of the recent-shots background changes, and the panel itself is pushed
		// sideways by the same amount.
		scoresBackgroundScale.y += changeInSize; 
		RecentShotsBackground.transform.localScale = scoresBackgroundScale;

		Vector3 scoresPosition = RecentShotsPanel.transform.localPosition;
		scoresPosition.x += changeInSize;
		RecentShotsPanel.transform.localPosition = scoresPosition;

		// Detaches the old texture from the camera and the UI before releasing and destroying it,
		// so neither is left holding a destroyed texture.
		GunRangeManager.Instance.TargetCamera.GetComponent<Camera>().targetTexture = null;
		TargetTexture.mainTexture = null;
		if (renderTexture != null)
		{
			renderTexture.Release();
			Destroy(renderTexture);
		}
		renderTexture = null;
		SetupRenderTexture();
		
		// Re-applies the last scores because the number of visible rows depends on isLargeTarget.
		SetScores(scores, targettingDummy);
	}

	/// <summary>
	/// Creates a square texture of the current target size with a 16-bit depth buffer and routes
	/// the target camera's output into the panel's UITexture.
	/// </summary>
	private void SetupRenderTexture()
	{
		int size = isLargeTarget ? largeTargetSize : smallTargetSize;
		renderTexture = new RenderTexture( size, size, 16 );
		GunRangeManager.Instance.TargetCamera.GetComponent<Camera>().targetTexture = renderTexture;
		TargetTexture.mainTexture = renderTexture;
	}

	/// <summary>
	/// Fills every key-help and statistic label once. The move-target key letters are fixed text
	/// and are not looked up in LocDataManager.
	/// </summary>
	private void Localize()
	{
		TextMesh textMesh;
		
		textMesh = transform.Find("BottomAnchor/KeysPanel/MoveTarget/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_Key_MoveTarget);

		textMesh = transform.Find("BottomAnchor/KeysPanel/TargetSize/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_Key_TargetSize);

		textMesh = transform.Find("BottomAnchor/KeysPanel/UnlimitedAmmo/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(unlimitedAmmo ? LocStrings.GunRange_Key_UnlimitedAmmo_Off : LocStrings.GunRange_Key_UnlimitedAmmo_On);
		
		textMesh = transform.Find("BottomAnchor/KeysPanel/MoveTarget/Key1Label").GetComponent<TextMesh>();
		textMesh.text = "J";
		
		textMesh = transform.Find("BottomAnchor/KeysPanel/MoveTarget/Key2Label").GetComponent<TextMesh>();
		textMesh.text = "K";
		
		textMesh = transform.Find("TopLeftAnchor/CameraPanel/HeaderLabel").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_DistanceField);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/Accuracy/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_Accuracy);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/ShotsFired/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_ShotsFired);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/Misses/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_Misses);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/PlayerHits/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_PlayerHits);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/TargetHits/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_TargetHits);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/HeadShots/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_HeadShots);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/NutShots/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_NutShots);
		
		textMesh = transform.Find("TopRightAnchor/AccuracyPanel/Values/TimeToKill/Label").GetComponent<TextMesh>();
		textMesh.text = LocDataManager.GetString(LocStrings.GunRange_TimeToKill);
	}
}
