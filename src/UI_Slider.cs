using UnityEngine;

/// <summary>
/// The attribute only sets where the component appears in the editor's Add Component menu; the
/// class declares no members.
/// </summary>
[AddComponentMenu("Valvafen/UI/Components/Slider/UI_Slider")]
public class UI_Slider : MonoBehaviour
{
}
