/*
 * Shows an on-screen frame-rate readout that stays hidden until an admin toggles it, and exposes
 * the last measured value as CurrentFPS. Samples are gathered over updateInterval seconds;
 * clicking the text switches between average and lowest-frame modes.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public partial class UI_FPSCounter : MonoBehaviour
{

    public static int CurrentFPS { get; private set; }


    // Use this for initialization
    void Start()
    {

        // Only the first counter survives; later copies are destroyed before they initialise.
        if (alreadyCreated)
        {
            GameObject.DestroyImmediate(gameObject);
        }
        else
        {
            Vector3 p = transform.position;
            p.z = 100000.0f;
            transform.position = p;

            this.timeleft = updateInterval;

            GetComponent<GUIText>().enabled = false;

            DontDestroyOnLoad(gameObject);

            alreadyCreated = true;
        }
    }

    void Update()
    {
        // Nothing is counted while no account is logged in, so CurrentFPS keeps its last value
        // then.
        if (CredentialsManager.Account == null)
        {
            return;
        }
        if (CredentialsManager.Account.IsAdmin && InputManager.GetButtonDown(KeyId.ToggleFPSCounter))
        {
            GetComponent<GUIText>().enabled = !GetComponent<GUIText>().enabled;
        }
        longestDelta = Mathf.Max(longestDelta, Time.deltaTime);

        timeleft -= Time.deltaTime;
        // Sums per-frame rates scaled by timeScale; two frames of 0.02 s at scale 1 add 50 each,
        // giving 50 FPS for the interval.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            float fps;
            string format;

            if (displayLowestFPS == false)
            {
                fps = accum / frames;
                format = System.String.Format("{0:F2} FPS", fps);
            }
            else
            {
                // Lowest mode uses the slowest frame seen since the last mode switch, so a 0.1 s
                // frame shows 10 LoFPS; longestDelta is not reset per interval.
                fps = 1f / longestDelta;
                format = System.String.Format("{0:F2} LoFPS", fps);
            }

            CurrentFPS = (int)fps;

            GetComponent<GUIText>().text = format;

            // Red below 10, yellow from 10 up to under 30, green from 30 up.
            if (fps < 10)
            {
                GetComponent<GUIText>().material.color = Color.red;
            }
            else if (fps < 30)
            {
                GetComponent<GUIText>().material.color = Color.yellow;
            }
            else
            {
                GetComponent<GUIText>().material.color = Color.green;
            }
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    void OnMouseUpAsButton()
    {
        // Clears the slowest frame and sets timeleft to 0, so the next frame updates the text.
        displayLowestFPS = !displayLowestFPS;
        longestDelta = 0;
        timeleft = 0;
    }
}
