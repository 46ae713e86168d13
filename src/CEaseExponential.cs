using UnityEngine;

public enum EaseType
{
	EaseInOut
}

/// <summary>
/// Runs another action with exponential easing: slow at both ends, fast in the middle.
/// </summary>
public class CEaseExponential : CAction
{
	private	CAction		mAction;
	private	EaseType	mEaseType;

	public void actionWithAction(CAction action, EaseType easeType)
	{
		mAction = action;
		mEaseType = easeType;
		duration = action.duration;
	}

	public override void startAction()
	{
		base.startAction();
		mAction.startAction();
	}

	public override void update(float t)
	{
		switch (mEaseType)
		{
		case EaseType.EaseInOut:
			if (t <= 0f || t >= 1f)
				break;
			t = (t < 0.5f) ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			break;
		}
		mAction.update(t);
	}
}
