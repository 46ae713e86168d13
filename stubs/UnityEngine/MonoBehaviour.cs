// Stand-in for the Unity engine: MonoBehaviour (Invoke, StartCoroutine) and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. Its messages (Awake, Start, Update, OnGUI, ...) are run by Host;
	/// `new` on a script type gives a detached object (gameObject null).
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		/// <summary>Calls the named method (private too) after `time` seconds, on a later frame.</summary>
		public void Invoke(string methodName, float time)
		{
			Host.ScheduleInvoke(this, methodName, time);
		}

		/// <summary>Runs the routine to its first yield now; it goes on while this behaviour is
		/// disabled and stops when its object is inactive or destroyed.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal bool m_done;
		internal bool m_endOfFrame;          // waiting for the end of frame m_frame
		internal int m_frame;                // earliest frame to resume in
		internal double m_time;              // earliest Time.time to resume at

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}
}
