using UnityEngine;
using System;

[RequireComponent (typeof(Animation))]
[AddComponentMenu("Valvafen/Server Objects/Sync/Synced Animation")]
public partial class SO_ServerSyncedAnimation : ServerTimeController
{
    /// <summary>
    /// Actions starts as an empty array so the loops below run zero times when nothing is set in
    /// the inspector.
    /// </summary>
    public SO_ServerSyncedAnimation()
    {
        Actions = new AnimationSyncAction[0];
    }
 
    // Use this for initialization
    protected override void Init()
    {
        // An action starting at 0:00 wins over the clip set in the editor; if several start at
        // 0:00, the last one in the array is used.
        bool startingAnimAssigned = false;
        //Initialize all of our sycned actions (convert our timestamps into seconds etc)
        foreach (AnimationSyncAction sa in Actions)
        {
            sa.Init(GetComponent<Animation>());
            if (sa.StartAnimationSeconds == 0) 
            {
                //If we find an animation that will start at 0:00 we will use that as our starting animation, instead of the animation placed in the editor.
                startingAnimationName = sa.Anim.name; 
                startingAnimAssigned = true;
            }
        }
        if (!startingAnimAssigned)
        {
            if (GetComponent<Animation>().clip != null)
                startingAnimationName = GetComponent<Animation>().clip.name;
        }
       
        //Always start out animations stopped, and at the end state of the animation.
        //Our update function will make sure that animations play during the appropriate window of time.
        GetComponent<Animation>().Stop();
        lastTime = CurrentTime;
    }
    /// <summary>
    /// Fires an action only when its start or end time falls between lastTime and CurrentTime, so
    /// each edge is handled once per crossing.
    /// </summary>
    protected override void UpdateTick()
    {

        //Find which animation actions happened for us in the last update loop (We might have missed it)
        foreach (AnimationSyncAction sa in Actions)
        {
            bool playing = GetComponent<Animation>().IsPlaying(sa.Anim.name);
            if (CurrentTime >= sa.StartAnimationSeconds && lastTime < sa.StartAnimationSeconds)
            {
                if (!playing) //Its not currently playing, so lets start it (This usually happens when we get a good sync from the server)
                {
                    // Jumps into the clip by the time already passed, e.g. 2s late into a 10s
                    // window gives normalizedTime 0.2.
                    GetComponent<Animation>()[sa.Anim.name].normalizedTime = (CurrentTime - sa.StartAnimationSeconds) / sa.AnimationDurationSeconds;
                    GetComponent<Animation>().Play(sa.Anim.name); //By now our time has advanced likely causing us to play the animation (movement so it appears that we are missing an entire frame) 
                }
                // Moves on to the next action, so every edge crossed in this tick is handled.
                continue; //Check the remaining actions too, since several may share a trigger time
            }
            else if (CurrentTime >= sa.StartAnimationSeconds + sa.AnimationDurationSeconds && lastTime < sa.StartAnimationSeconds + sa.AnimationDurationSeconds)
            {
                //Last time we were playing, but now we shouldn't be, stop the animation
                if (playing)
                {

                    // Only a strictly later time snaps to the end; landing exactly on the end time
                    // rewinds to the start.
                    bool at_end = CurrentTime > sa.StartAnimationSeconds + sa.AnimationDurationSeconds;
                    GetComponent<Animation>()[sa.Anim.name].normalizedTime = at_end ? 1.0f : 0.0f; //This makes sure that if we stopped it late, we are snapped to either the start or end of the animation.
                    GetComponent<Animation>().Stop(sa.Anim.name);
                }
                continue;
            }


        }
        lastTime = CurrentTime;
    }
    /// <summary>
    /// Rebuilds the whole animation state from scratch for the new round time, because the old
    /// playing state no longer matches.
    /// </summary>
    protected override void OnRoundTimeUpdated()
    {
        GetComponent<Animation>().Stop(); //Stop our animation, all of our sync actions will now start from the time we are in.
        foreach (AnimationSyncAction sa in Actions)
        {
            // Re-run because a "roundend" end depends on RoundDuration, which may have just
            // changed.
            sa.Init(GetComponent<Animation>()); //Call init again to reconvert our timestamps into seconds after our round time has been updated
        }
        bool startedAction = false;
        foreach (AnimationSyncAction sa in Actions)
        {
            bool playing = GetComponent<Animation>().IsPlaying(sa.Anim.name);
            // Every action whose window holds CurrentTime is started, so overlapping windows may
            // all play at once.
            if (CurrentTime >= sa.StartAnimationSeconds && CurrentTime <= sa.StartAnimationSeconds + sa.AnimationDurationSeconds)
            {
                GetComponent<Animation>()[sa.Anim.name].normalizedTime = (CurrentTime - sa.StartAnimationSeconds) / sa.AnimationDurationSeconds;
                GetComponent<Animation>().Play(sa.Anim.name);
                startedAction = true;
            }
        }
        // The starting clip plays only if no timed action matched and the Animation is set to play
        // automatically.
        if (!startedAction && !String.IsNullOrEmpty(startingAnimationName) && GetComponent<Animation>().playAutomatically) 
        {
            //The time portion of our animation hasn't started yet, play our first animation as defined in the editor.
            GetComponent<Animation>()[startingAnimationName].time = CurrentTime;
            GetComponent<Animation>().Play(startingAnimationName);

            
        }
        // lastTime equals CurrentTime, so a start edge exactly at this time is not fired again by
        // UpdateTick.
        lastTime = CurrentTime;
    }
    [Serializable]
    public partial class AnimationSyncAction
    {
        public AnimationSyncAction()
        {
            StartAnimationAt = "0:00";
            EndAnimationAt = string.Empty;
            // -1 marks "no duration yet"; Init always overwrites it.
            AnimationDurationSeconds = -1.0f;

        }
        /// <summary>
        /// Converts the text times to seconds; an empty or non-"roundend" end time is read by
        /// ToSeconds.
        /// </summary>
        public void Init(Animation animation)
        {

            StartAnimationSeconds = ClientStringUtilities.ToSeconds(StartAnimationAt);
            if (EndAnimationAt.ToLower().Replace(" ", string.Empty) == "roundend")
            {
                // "roundend" is matched with case and spaces ignored, so "Round End" works too.
                AnimationDurationSeconds = ServerTimeController.RoundDuration - StartAnimationSeconds;
                
            }
            else
            {
                AnimationDurationSeconds = ClientStringUtilities.ToSeconds(EndAnimationAt) - StartAnimationSeconds;
                
            }
            if (Anim.wrapMode != WrapMode.Once)
            {
                // Looping clips with no positive duration get float.MaxValue, so their end edge is
                // never reached.
                if (AnimationDurationSeconds <= 0) //We want animations to always play until they can be stopped.
                    AnimationDurationSeconds = float.MaxValue;
            }
            else//If its a play-once animation, we can assume its a default length if we don't have a specified duration
            {
                if (AnimationDurationSeconds <= 0)
                    AnimationDurationSeconds = Anim.length;
                else //We need to look up this animation and scale its length so that it plays through in exactly the specified duration.
                    animation[Anim.name].speed = Anim.length / AnimationDurationSeconds;
            }
        }

    }


}
