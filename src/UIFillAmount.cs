using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar or circle filled in proportion to a value between RangeMin and RangeMax, e.g. health,
/// ammo and the team score split; TweenAmount moves the fill to the new value over tweenTime.
/// </summary>
public class UIFillAmount : MonoBehaviour
{
	[SerializeField] private Image fillImage;
	[SerializeField] private float tweenTime = 0.25f;

	public float RangeMin { get; set; }
	public float RangeMax { get; set; } = 1f;

	float amount;
	float shownAmount;
	float speed;

	public void SetAmount(float value, bool instant)
	{
		if (!instant)
		{
			TweenAmount(value);
			return;
		}
		amount = value;
		shownAmount = value;
		UpdateFill();
	}

	public void TweenAmount(float value)
	{
		amount = value;
		speed = Mathf.Abs(amount - shownAmount) / Mathf.Max(tweenTime, 0.0001f);
	}

	private void Update()
	{
		if (shownAmount != amount)
		{
			shownAmount = Mathf.MoveTowards(shownAmount, amount, speed * Time.deltaTime);
			UpdateFill();
		}
	}

	void UpdateFill()
	{
		if (fillImage != null)
		{
			float range = RangeMax - RangeMin;
			fillImage.fillAmount = range != 0f ? (shownAmount - RangeMin) / range : 0f;
		}
	}
}
