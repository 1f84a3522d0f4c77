/*
 * Draws an in-world marker for a capture point: a border and a label tinted with the controlling
 * team's colour, plus a distance readout in metres. Setting the colour or label only marks the
 * view dirty. Update rewrites the distance every frame and reapplies colour and text once when
 * dirty. The marker is hidden while the main camera is inside the capture point.
 */
using UnityEngine;

public partial class CapturePointStatusOverlay : InWorldOverlay
{
	public CapturePointStatusOverlay()
		: base()
	{
		needsUpdating = true;
		controllingTeamColor = Color.white;
		labelString = string.Empty;
	}

	public Color ControllingTeamColor
	{
		get
		{
			return controllingTeamColor;
		}

		set
		{
			if(controllingTeamColor == value)
				return;
			controllingTeamColor = value;
			needsUpdating = true;
		}
	}

	public string Label
	{
		get
		{
			return labelString;
		}

		set
		{
			if(labelString == value)
				return;
			labelString = value;
			needsUpdating = true;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		border = transform.Find("Border").GetComponent<GUITexture>();
		label = transform.Find("Label").GetComponent<GUIText>();
		distanceLabel = transform.Find("Distance Label").GetComponent<GUIText>();

		graphicBounds = new Vector2(border.pixelInset.width, border.pixelInset.height);

		lockToEdges = false;

		UpdateView();
	}

	void Update()
	{
		distanceLabel.text =  ((int)DistanceToTarget).ToString() + "m";
		if(needsUpdating)
		{
			UpdateView();
		}
	}

	private void UpdateView()
	{
		label.text = labelString;
		Color teamColor = ControllingTeamColor;
		// Only the text gets alpha 200/256 (about 0.78); the border keeps the colour's own alpha.
		teamColor.a = 200.0f / 256.0f;
		border.color = ControllingTeamColor;
		label.material.color = teamColor;
		distanceLabel.material.color = teamColor;
		needsUpdating = false;
	}

	protected override bool GetVisibility()
	{
		bool playerInRange = CapturePoint.IsPointInside(Camera.main.transform.position);
		return base.GetVisibility() && !playerInRange;
	}
}
