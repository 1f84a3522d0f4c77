using UnityEngine;
using UnityEngine.SceneManagement;

public partial class explode
{
	public bool bExploded;
	public float health;
	public GameController gameController;
	public GameObject explosionEffect;
	public Transform explosionEffectLocation;
}
