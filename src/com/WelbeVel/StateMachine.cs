using System.Reflection;

namespace WelbeVel
{
	/// <summary>
	/// Calls the owner's Begin_State, Update_State and End_State methods by name.
	/// </summary>
	public class StateMachine<T>
	{
		private readonly object owner;
		private bool hasState;
		private bool hasNextState;
		private T nextState;

		public T currentState { get; private set; }

		public StateMachine(object owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Switches to the state now, or at the next Update when immediately is false.
		/// </summary>
		public void SetState(T state, bool immediately = true)
		{
			if (!immediately)
			{
				nextState = state;
				hasNextState = true;
				return;
			}
			if (hasState)
				Call("End_" + currentState);
			currentState = state;
			hasState = true;
			Call("Begin_" + state);
		}

		public void Update()
		{
			if (hasNextState)
			{
				hasNextState = false;
				SetState(nextState);
			}
			if (hasState)
				Call("Update_" + currentState);
		}

		private void Call(string methodName)
		{
			MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(owner, null);
		}
	}
}
