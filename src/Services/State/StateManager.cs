/*
 * Switches between the StateBase components set in the inspector, keeping one current state.
 * Activate looks a state up by StateType, deactivates the old one and activates the new one,
 * passing each the other; ActivateWithDelay does the same after a wait.
 */
using Modules.App.Controller.States.Base;
using Modules.App.Services.Base;
using Modules.App.Services.State.Types;
using System.Collections;
using UnityEngine;

namespace Modules.App.Services.State
{
	public class StateManager : MonoServiceBase
	{
		[SerializeField]
		private StateBase[] _states;

		private StateBase _previousState;
		private StateBase _currentState;

		public StateBase CurrentState { get { return _currentState; } }

		/// <summary>
		/// Cancels pending ActivateWithDelay waits only if they were started on this component.
		/// </summary>
		private void OnDisable()
		{
			StopAllCoroutines();
		}

		/// <summary>
		/// Unknown types leave the current state in place. The fields change before the calls, so
		/// Deactivate gets the new state and Activate gets the old one; on the first call only
		/// Activate runs.
		/// </summary>
		public void Activate(StateType stateType)
		{
			StateBase state = GetState(stateType);
			if(state == null)
			{
				return;
			}

			_previousState = _currentState;
			_currentState = state;

			DeactivateState(_previousState);
			ActivateState(_currentState);
		}

		/// <summary>
		/// Has effect only when run with StartCoroutine.
		/// </summary>
		public IEnumerator ActivateWithDelay(StateType stateType, float delay)
		{
			yield return new WaitForSeconds(delay);

			Activate(stateType);
		}

		/// <summary>
		/// Returns the first entry whose StateType matches, or null when none match or the array is
		/// unset.
		/// </summary>
		public StateBase GetState(StateType stateType)
		{
			if(_states == null)
			{
				return null;
			}

			StateBase state = null;
			for(int i = 0,count = _states.Length; i < count; i++)
			{
				StateBase item = _states[i];
				if(item.StateType == stateType)
				{
					state = item;
					break;
				}
			}
			return state;
		}

		private void ActivateState(StateBase state)
		{
			if(state == null)
			{
				return;
			}

			state.Activate(_previousState);
		}

		private void DeactivateState(StateBase state)
		{
			if(state == null)
			{
				return;
			}

			state.Deactivate(_currentState);
		}
	}
}
