/*
 * Demo controller that shows one effect prefab at a time, with on-screen buttons to step through
 * the Prefabs array and a slider for the sun light's intensity. Start spawns the prefab at
 * currentNomber and ChangeCurrent swaps it for another. Each spawned copy gets an
 * FPSDemoReactivator, so it replays every reactivateTime seconds. All GUI rectangles and the
 * header font scale by dpiScale, which Start sets.
 */
using UnityEngine;

public partial class FPSDemoGUI : MonoBehaviour {
	
	void Start () {
		if (Screen.dpi < 1) dpiScale = 1;
		if (Screen.dpi < 200) {
			dpiScale = 1;
		} else {
			// Scale stays 1 up to 200 dpi and grows linearly above it; e.g. 400 dpi gives 2, so
			// the header font becomes 30 and each button 270 by 74.
			dpiScale = Screen.dpi/200f;
		}
		guiStyleHeader.fontSize = (int)(15 * dpiScale);
		guiStyleHeader.normal.textColor = new Color (0.15f,0.15f,0.15f);
		currentInstance = (GameObject)Instantiate(Prefabs[currentNomber],transform.position,transform.rotation );
		FPSDemoReactivator r = currentInstance.AddComponent<FPSDemoReactivator>();
		r.TimeDelayToReactivate = reactivateTime;
		sunIntensity = Sun.intensity;
	}
	
	
	private void OnGUI () {
		if (GUI.Button( new Rect(10*dpiScale,15*dpiScale,135*dpiScale,37*dpiScale),"PREVIOUS EFFECT")){
			ChangeCurrent(-1);
			}
		if (GUI.Button( new Rect(160*dpiScale,15*dpiScale,135*dpiScale,37*dpiScale),"NEXT EFFECT")){
			ChangeCurrent(1);
		}
		// The slider value is written to the sun every frame, so its 0 to 0.6 range caps the sun's
		// intensity while this GUI runs; Start seeds it from the sun's own value.
		sunIntensity = GUI.HorizontalSlider( new Rect(10*dpiScale,70*dpiScale,285*dpiScale,15*dpiScale),sunIntensity,0f,0.6f);
		Sun.intensity = sunIntensity;
		GUI.Label(new Rect(300*dpiScale,70*dpiScale,30*dpiScale,30*dpiScale),"SUN INTENSITY",guiStyleHeader);
		GUI.Label( new Rect(400*dpiScale,15*dpiScale,100*dpiScale,20*dpiScale),"Prefab name is \""+Prefabs[currentNomber].name+"\"  \r\nHold any mouse button that would move the camera",guiStyleHeader);
	}
	
	
	private void ChangeCurrent(int delta){
	
		currentNomber += delta;
		// The index wraps both ways; with 12 prefabs, 11 + 1 becomes 0 and 0 - 1 becomes 11.
		if (currentNomber>Prefabs.Length-1){
			currentNomber=0;
		} else if (currentNomber<0){
			currentNomber = Prefabs.Length-1;
		}
		
		if (currentInstance != null)  Destroy(currentInstance);
		// Indices below 10 spawn at this object and hide Gun; from 10 up they spawn at
		// muzzleFlashPoint and show Gun.
		if (currentNomber < 10) {
			currentInstance = (GameObject)Instantiate(Prefabs[currentNomber],transform.position,transform.rotation );
			Gun.SetActive(false);
		} else {
			currentInstance = (GameObject)Instantiate(Prefabs[currentNomber],muzzleFlashPoint.position,muzzleFlashPoint.rotation );
			Gun.SetActive(true);
		}
		FPSDemoReactivator r = currentInstance.AddComponent<FPSDemoReactivator>();
		r.TimeDelayToReactivate = reactivateTime;
		
	}
}
