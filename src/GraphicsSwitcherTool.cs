/*
 * Switches quality levels for testing, both in play mode through number keys and in the editor
 * through RequestedLevel, pairing each quality index with a shader LOD cap of 100 plus 100 per
 * level.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Test/Graphics Switcher Tool")]
[ExecuteInEditMode]
public partial class GraphicsSwitcherTool : MonoBehaviour
{
        public void Awake()
        {
        }

        public void OnGUI()
        {
            // OnGUI can run several times per frame and GetKey stays true while held, so a held
            // key reapplies and logs the level on every GUI event.
            if (Input.GetKey(KeyCode.Alpha1))
            {
                QualitySettings.SetQualityLevel(0);
                Shader.globalMaximumLOD = 100;
                Debug.Log("Key Switching to Fastest");
            }

            if (Input.GetKey(KeyCode.Alpha2))
            {
                QualitySettings.SetQualityLevel(1);
                Shader.globalMaximumLOD = 200;
                Debug.Log("Key Switching to Fast");
            }

            if (Input.GetKey(KeyCode.Alpha3))
            {
                QualitySettings.SetQualityLevel(2);
                Shader.globalMaximumLOD = 300;
                Debug.Log("Key Switching to Balanced");
            }

            if (Input.GetKey(KeyCode.Alpha4))
            {
                QualitySettings.SetQualityLevel(3);
                Shader.globalMaximumLOD = 400;
                Debug.Log("Key Switching to Pretty");
            }

            if (Input.GetKey(KeyCode.Alpha5))
            {
                QualitySettings.SetQualityLevel(4);
                Shader.globalMaximumLOD = 500;
                Debug.Log("Key Switching to Gorgeous");
            }
        }

        public void Update()
        {
            // The cast relies on GraphicsLevel values matching quality indices; outside play mode
            // in the editor a differing RequestedLevel is applied, e.g. level 2 gets LOD 300, the
            // same as key 3.
            CurrentLevel = (GraphicsLevel)QualitySettings.GetQualityLevel();
            if (Application.isEditor && !Application.isPlaying && CurrentLevel != RequestedLevel)
            {
                QualitySettings.SetQualityLevel((int)RequestedLevel);
                Shader.globalMaximumLOD = 100 + (int)RequestedLevel * 100;
                Debug.Log("Inspector Switching to " + RequestedLevel);
                CurrentLevel = RequestedLevel;
            }
        }
}
