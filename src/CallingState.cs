/*
 * Laptop state for an incoming call. Entering records the start time and, when the laptop has an
 * audio source, plays it on loop. Leaving stops that audio.
 */
using UnityEngine;

using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;
using StateBehaviour;

public class CallingState : IState<Laptop> {

    private float startTime = -10;
    
	#region IState Methods
    public CallingState() {
        /* Empty Constructor */
    }

    public void Enter(Laptop owner)
    {
        Debug.Log("CallingState Enter");

        // set timer         
        startTime = Time.time;
        Debug.Log("Start time: " + startTime);

        // The check lets a laptop without an AudioSource enter and leave this state.
        if (owner.audio)
        {
            owner.audio.loop = true;
            owner.audio.Play();
        }

    }

    public void Execute(Laptop owner)
    {
    }

    public void Exit(Laptop owner)
    {
        Debug.Log("CallingState Exit");

        if (owner.audio)
        {
            owner.audio.Stop();
        }
    }

    #endregion
}
