/*
 * Saves a PNG screenshot to the persistent data folder whenever the configured key is pressed,
 * scaled up by superSize.
 */
using UnityEngine;
using System;
using System.IO;

public partial class RuntimeScreenshotTaker : MonoBehaviour
{
    void Awake()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            CaptureScreenshot(GetNewFileName(), superSize);
        }
    }

    static void CaptureScreenshot(string fileName, int superSize)
    {
        Debug.Log("Taking screenshot with path: " + fileName);
        Application.CaptureScreenshot(fileName, superSize);
    }

    static string GetNewFileName()
    {
        // Names are timestamps down to hundredths of a second, so two captures within the same
        // hundredth would share a name.
        return Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyyMMddHHmmssff")) + ".png";
    }
}
