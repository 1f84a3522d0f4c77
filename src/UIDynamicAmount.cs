using TMPro;
using UnityEngine;

/// <summary>
/// A number on screen that counts up to its new value instead of jumping, e.g. the XP and coins
/// totals of award notifications.
/// </summary>
public class UIDynamicAmount : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI amountText;
	[SerializeField] private float tweenTime = 0.5f;

	int amount;
	float shownAmount;
	float speed;

	public void SetAmount(int value, bool tween)
	{
		amount = value;
		if (!tween)
		{
			shownAmount = amount;
		}
		speed = Mathf.Abs(amount - shownAmount) / Mathf.Max(tweenTime, 0.0001f);
		UpdateText();
	}

	public void TweenAddAmount(int add)
	{
		SetAmount(amount + add, true);
	}

	private void Update()
	{
		if (shownAmount != amount)
		{
			shownAmount = Mathf.MoveTowards(shownAmount, amount, speed * Time.deltaTime);
			UpdateText();
		}
	}

	void UpdateText()
	{
		if (amountText != null)
		{
			amountText.SetText(Mathf.RoundToInt(shownAmount).ToString());
		}
	}
}
