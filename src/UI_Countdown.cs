/*
 * Shows a titled countdown in whole seconds with black shadow copies of its text. Show stores the
 * start time and duration, then enables the component and its four text elements. Update rewrites
 * the seconds left each frame and disables everything once that reaches zero.
 */
using UnityEngine;
using Twitch;

public partial class UI_Countdown : MonoBehaviour
{
	public void Awake()
	{
		TitleText = transform.Find( "Title Text" ).GetComponent<GUIText>();
		TitleTextShadow = transform.Find( "Title Text Shadow" ).GetComponent<GUIText>();
		TimeText = transform.Find( "Time" ).GetComponent<GUIText>();
		TimeShadow = transform.Find( "Time Shadow" ).GetComponent<GUIText>();
		TitleTextShadow.material.color = Color.black;
		TimeShadow.material.color = Color.black;
	}
	
	private void Start()
	{
		SetEnabled( false );
	}
	
	private void SetEnabled( bool enable )
	{	
		enabled = enable;
		TitleText.enabled = enabled;
		TitleTextShadow.enabled = enabled;
		TimeText.enabled = enabled;
		TimeShadow.enabled = enabled;
	}
	
	public void Show( string titleText, float countdownTime )
	{
		TitleText.text = titleText;
		TitleTextShadow.text = titleText;
		
		timeShown = Time.time;
		countDownTime = countdownTime;
		TimeText.text = LocDataManager.FormatString(LocStrings.EndOfRoundCountdown, Mathf.FloorToInt( countDownTime ));
		TimeShadow.text = TimeText.text;
		
		SetEnabled( true );
	}
	
	public void Update()
	{
		if ( enabled )
		{
			// Rounded down, so a 10 s countdown shows 9 after 0.5 s and hides once less than one
			// second remains.
			int timeLeft = Mathf.FloorToInt( countDownTime - ( Time.time - timeShown ) );
			
			if ( timeLeft <= 0f )
			{
				SetEnabled( false );
			}
			else
			{
				TimeText.text = LocDataManager.FormatString(LocStrings.EndOfRoundCountdown, timeLeft);
				TimeShadow.text = TimeText.text;
			}
		}
	}
}
