using UnityEngine;

/// <summary>
/// The demo scene's controller (the object tagged GameController): counts destroyed barrels.
/// </summary>
public class GameController : MonoBehaviour
{
	public int BarrelsDestroyed { get; private set; }

	public void BarrelDestroyed()
	{
		BarrelsDestroyed++;
	}
}
