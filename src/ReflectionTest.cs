/*
 * Shows a Test button that, when clicked, logs the file size of each loaded assembly whose name
 * starts with Twitch, Assembly- or Photon-.
 */
using System;
using System.IO;
using UnityEngine;

[AddComponentMenu("Valvafen/Test/NETReflection Tool")]
public class ReflectionTest : MonoBehaviour
{
    public void Awake()
    {
    }

    public void OnGUI()
    {
        if (GUI.Button(new Rect(10f, 10f, 100f, 100f), "Test"))
        {
            System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (System.Reflection.Assembly assembly in assemblies)
            {
                if (assembly.FullName.StartsWith("Twitch") || assembly.FullName.StartsWith("Assembly-") || assembly.FullName.StartsWith("Photon-"))
                {
                    // Read access with FileShare.ReadWrite lets the file open even while another
                    // handle holds it for reading or writing.
                    FileStream fileStream = File.Open(assembly.Location, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    Debug.Log("Assembly: " + assembly.FullName + "  [Len: " + fileStream.Length + "]");
                    fileStream.Close();
                }
            }
        }
    }

    public void Update()
    {
    }
}
