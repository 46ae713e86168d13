using UnityEngine;

/// <summary>
/// An action that runs over time, as a component on an animation GameObject; destroying that object
/// stops it. runAction starts it; composite actions drive the actions they hold through step.
/// </summary>
public class CAction : MonoBehaviour
{
	public	float	duration	=	0f;
	protected	float	elapsed	=	0f;
	private	bool	mbIsRunning	=	false;

	public void runAction()
	{
		startAction();
		mbIsRunning = true;
	}

	public virtual void startAction()
	{
		elapsed = 0f;
	}

	/// <summary>
	/// Advances the action by deltaTime and tells whether it has finished.
	/// </summary>
	public virtual bool step(float deltaTime)
	{
		elapsed += deltaTime;
		update((duration > 0f) ? Mathf.Clamp01(elapsed / duration) : 1f);
		return elapsed >= duration;
	}

	/// <summary>
	/// Shows the action at progress t, from 0 to 1.
	/// </summary>
	public virtual void update(float t)
	{
	}

	void Update()
	{
		if (mbIsRunning && step(Time.deltaTime))
			mbIsRunning = false;
	}
}
