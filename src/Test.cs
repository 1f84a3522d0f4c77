/*
 * Logs at warning level, on Awake, how many components the object has and each one, including its
 * Transform.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Test")]
public class Test : MonoBehaviour
{
    private void Awake()
    {
        Debug.LogWarning("Awake! " + GetComponents<Component>().Length);
        Component[] components = GetComponents<Component>();
        foreach (Component o in components)
        {
            Debug.LogWarning("Comp: " + o);
        }
    }
}
