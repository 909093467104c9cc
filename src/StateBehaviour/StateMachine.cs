/*
 * Drives an owner object through states, each of which gets Enter, Execute and Exit calls with
 * that owner. Update runs the global state before the current one on every call. ChangeState exits
 * the old state, keeps it as the previous one and enters the new one, so RevertToState can swap
 * back.
 */
using System;
namespace StateBehaviour{
public class StateMachine<T>{
	IState<T> currentState;
	IState<T> previousState;
	IState<T> globalState;
	T owner;

	public StateMachine(T owner){
		this.owner = owner;
	}

	public StateMachine(T owner, IState<T> currentState) : this(owner){
		this.currentState = currentState;
		this.currentState.Enter(owner);
	}

	public StateMachine(T owner, IState<T> currentState, IState<T> globalState) : this(owner, currentState){
		this.globalState = globalState;
		this.globalState.Enter(owner);
	}

	/// <summary>
	/// Previous is only overwritten when a current state exists, so passing null and then another
	/// state keeps the older previous state.
	/// </summary>
	public void ChangeState(IState<T> newState){
		if(currentState != null){
			previousState = currentState;
			currentState.Exit(owner);
		}

		currentState = newState;

		if(currentState != null){
			currentState.Enter(owner);
		}
	}

	public void Update(){
		if(globalState != null){
			globalState.Execute(owner);
		}

		if(currentState != null){
			currentState.Execute(owner);
		}
	}

	/// <summary>
	/// Calling this twice alternates between the last two states.
	/// </summary>
	public void RevertToState(){
		ChangeState(previousState);
	}

	public IState<T> CurrentState{
		get { return currentState; }
	}

	public IState<T> GlobalState{
		get { return globalState; }

		// Assigning the same instance exits and then re-enters it.
		set { 
			if(globalState != null){
				globalState.Exit(owner);
			}
		
			globalState = value;

			if(globalState != null){
				globalState.Enter(owner);
			}
		}
	}

	public IState<T> PreviousState{
		get { return previousState; }
	}

	public bool IsInState(Type type){
		// Compares exact runtime types, so a subclass of the given type returns false.
		return currentState != null && type == currentState.GetType();
	}

}

public interface IState<T>{
	void Enter(T t);
	void Execute(T t);
	void Exit(T t);
}
}
