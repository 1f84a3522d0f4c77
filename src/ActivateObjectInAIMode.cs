/*
 * Keeps the object active only when the session kind matches OnlyActivateOnTD: a TD AI session
 * when it is set, an AI session when it is not; otherwise it is hidden at start.
 */
using UnityEngine;

public partial class ActivateObjectInAIMode : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		if ( GameSession.Instance.IsTdAISession &&  OnlyActivateOnTD)
		{
			
			gameObject.SetActive(true);
		}
		else if (GameSession.Instance.IsAISession && !OnlyActivateOnTD)
		{
			
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
