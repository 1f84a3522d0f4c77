/*
 * Draws a Build Mesh button with no action and a label showing debugText, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Valvafen/Test/Mesh Builder")]
public partial class TestMeshBuilder : MonoBehaviour
{
    public void Awake()
    {
    }

    public void OnGUI()
    {
        if (GUI.Button(new Rect(10f, 10f, 200f, 20f), "Build Mesh"))
        {
        }

        GUI.Label(new Rect(10f, 30f, 400f, 200f), debugText);
    }

    public void Update()
    {
    }
}
