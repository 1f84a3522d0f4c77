/*
 * Fades a notification made of two background halves, an icon and a text field after each TurnOn
 * call. Update derives the time left from ShownAt and the display duration, and SetAlpha applies
 * the result, disabling every piece once alpha reaches zero. A ShownAt of -1 means no notification
 * is active.
 */
using UnityEngine;
using Twitch;

public partial class UI_PwnographyNotification : Navigable
{
	public UI_PwnographyNotification()
	{
		SecondsToShowNotifications = 5.0f;
		NotificationHeight = 45.0f;
		
		lastAlpha = -1;
	}
	
	void Update()
	{
		float alpha = 0.0f;
		if(ShownAt == -1.0f)
			return;
		
		float ttl = SecondsToShowNotifications - (Time.time - ShownAt);
		float ii = Mathf.Min(1.0f, ttl);
		alpha = Mathf.Max(alpha, ii);
		// The fade value is the remaining time capped at 1, minus a quarter. With 0.5 s left it is
		// 0.25, and it reaches 0 when 0.25 s remain.
		ii = Mathf.Max(0.0f, ii - 1.0f / 4);
		
		SetAlpha(ii);
		
		if(ttl <= 0.0f)
			ShownAt = -1.0f;
	}
	
	public void TurnOn()	
	{
		ShownAt = Time.time;
	}
	
	public void TurnOff()
	{
		SetAlpha(0);
	}
	
	float lastAlpha;
	float smallerWidth = 312;
	
	public float backgroundAlpha = -1;
	public void SetAlpha(float alpha)
	{
		// Because lastAlpha starts at -1 in the constructor, the first call always applies.
		if(lastAlpha == alpha)
			return;
		
		backgroundLeft.alpha = (alpha * backgroundAlpha);
		backgroundRight.alpha = (alpha * backgroundAlpha);
		icon.alpha = alpha;
		textField.Alpha = alpha;
		
		backgroundLeft.enabled = (alpha > 0);
		backgroundRight.enabled = (alpha > 0);
		icon.enabled = (alpha > 0);
		textField.enabled = (alpha > 0);
		
		lastAlpha = alpha;
	}

	public void SetY(float y)
	{
		Vector3 pos = transform.localPosition;
		pos.y = y;
		transform.localPosition = pos;
	}
	
	private void SetX(float x)
	{
		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}
}
