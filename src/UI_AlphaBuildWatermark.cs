/*
 * Keeps one watermark alive across scene loads; copies started after it destroy themselves.
 */
using UnityEngine;

public partial class UI_AlphaBuildWatermark : MonoBehaviour {

	void Start ()
	{
		if( alreadyCreated )
		{
			GameObject.DestroyImmediate( gameObject );
			return;
		}
		Object.DontDestroyOnLoad( gameObject );
		alreadyCreated = true;
	}

}
