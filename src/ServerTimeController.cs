/*
 * Holds one round clock shared by all time-synced components and passes it on to them. FindObjects
 * registers every ServerTimeController under the scene roots and calls Init on each.
 * UpdateRoundTime re-anchors the clock and calls OnRoundTimeUpdated, and Update forwards
 * UpdateTick to each. Subclasses react through these three overrides.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
public class ServerTimeController : MonoBehaviour {
    static Stopwatch watch = new Stopwatch();
    static ServerTimeController[] ServerTimeSyncdObjects = new ServerTimeController[0];
    static public float RoundStartedAt = -1.0f;
    static public float RoundDuration = float.MaxValue;
    public static float CurrentTime 
    { 
        get
        { 
            // A start of -1 means no round is running, so CurrentTime stays at -1 and no trigger
            // at 0:00 or later is reached.
            if (RoundStartedAt == -1.0f) 
            {return -1.0f;} 
            return Time.time - RoundStartedAt;
        } 
         
    }
    static public void FindObjects()
    {
        List<GameObject> levelObjs = new List<GameObject>();
        GameObject[] sceneObjs = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
        foreach (GameObject o in sceneObjs)
        {
            if (!levelObjs.Contains(o.transform.root.gameObject))
                levelObjs.Add(o.transform.root.gameObject);
        }
        List<ServerTimeController> syncdObjs = new List<ServerTimeController>();
        foreach (GameObject go in levelObjs)
        {
            // Passing true includes inactive objects, so components on disabled objects still
            // register.
            syncdObjs.AddRange(go.GetComponentsInChildren<ServerTimeController>(true));
        }
        // Until this runs the array is empty and updates reach no component.
        ServerTimeSyncdObjects = syncdObjs.ToArray();

        foreach (ServerTimeController timeObj in ServerTimeSyncdObjects)
        {
            timeObj.Init();
        }
    }
    static public void UpdateRoundTime(float secondsIntoRound, float roundDuration)
    {
        if (secondsIntoRound < 0.0f)
            RoundStartedAt = -1.0f;
        else
            RoundStartedAt = Time.time - secondsIntoRound;
        RoundDuration = roundDuration;

        foreach (ServerTimeController timeObj in ServerTimeSyncdObjects)
        {
            timeObj.OnRoundTimeUpdated();
        }
    }
    static public void Update()
    {

        foreach (ServerTimeController timeObj in ServerTimeSyncdObjects)
        {
            timeObj.UpdateTick();
        }
    }
    protected virtual void Init()
    {
        //Override Me
    }
    protected virtual void OnRoundTimeUpdated()
    {
        //Override Me
    }
    protected virtual void UpdateTick()
    {
        //Override Me
    }

}
