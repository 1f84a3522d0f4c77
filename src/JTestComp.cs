/*
 * Test component whose lifecycle methods are all empty, so attaching it has no effect.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Test/JTest Component")]
public class JTestComp : MonoBehaviour
{
    public void Awake()
    {
    }

    public void OnGUI()
    {
    }

    public void Update()
    {
    }

    public void FixedUpdate()
    {
    }
}
