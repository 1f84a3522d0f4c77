using UnityEngine;
using UnityEngine.SceneManagement;

public partial class explode
{
	public bool bExploded;
	public float health; // also: int=1
}
