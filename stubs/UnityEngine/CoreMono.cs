// Stand-in for the engine (UnityEngine): MonoBehaviour, coroutines and the things a coroutine can wait on.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs to the first yield at once; the rest is stepped by the player loop.
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.Run(this, routine);

		// The method is found by name at any visibility and takes no argument.
		public Coroutine StartCoroutine(string methodName)
		{
			foreach (MethodInfo m in EngineHost.Methods(GetType(), methodName))
				if (m.GetParameters().Length == 0)
					return StartCoroutine((IEnumerator)m.Invoke(this, null));
			System.Console.Out.WriteLine("Error: Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopAllCoroutines() => EngineHost.running.RemoveAll(c => ReferenceEquals(c.owner, this));
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}
}
