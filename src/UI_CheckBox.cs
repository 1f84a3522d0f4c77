using UnityEngine;

/// <summary>
/// Lists the component in the editor's Add Component menu at this path. The class declares no
/// members.
/// </summary>
[AddComponentMenu("Valvafen/UI/Components/CheckBox/UI_CheckBox")]
public class UI_CheckBox : MonoBehaviour
{
}
