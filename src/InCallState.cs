using UnityEngine;

using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;
using StateBehaviour;

public class InCallState : IState<Laptop> {
	#region IState Methods
    public InCallState() {
        /* Empty Constructor */
    }

    public void Enter(Laptop owner)
    {
        // If the call is still playing stop it as we answer the call
        if (owner.audio && owner.audio.isPlaying)
        {
            owner.audio.Stop();
        }
    }

    public void Execute(Laptop owner)
    {
        Debug.Log("InCallState");
    }

    public void Exit(Laptop owner)
    {
    }

    #endregion
}
