/*
 * A destructible object: damage lowers health, and at zero or below it explodes, destroys itself
 * and notifies the scene's GameController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class explode : MonoBehaviour {
	
	void Awake()
	{
		bExploded = false;
		GameObject goGameController = GameObject.FindGameObjectWithTag ("GameController");
		// Awake requires an object tagged GameController that carries a GameController component.
		gameController = goGameController.GetComponent<GameController> ();
	}
	
	void Update () {
		if (health <= 0 && !bExploded)
		{
			// The flag is set first so this block runs only once, even though Destroy takes effect
			// at the end of the frame.
			bExploded = true;
			Instantiate (explosionEffect, explosionEffectLocation.position, Quaternion.LookRotation(Vector3.up));
			Destroy(gameObject);
			gameController.BarrelDestroyed ();
		}
	}
	public void TakeDamage(float flDamage)
	{
		health -= flDamage;
	}
}
