using UnityEngine;

/// <summary>
/// Runs its actions one after the other; an action with no duration runs in the same frame the one
/// before it ends.
/// </summary>
public class CSequence : CAction
{
	private	CAction[]	mActions;
	private	int			mCurrent;

	public void actionWithActions(CAction[] actions)
	{
		mActions = actions;
		duration = 0f;
		foreach (CAction action in actions)
		{
			duration += action.duration;
		}
	}

	public override void startAction()
	{
		base.startAction();
		mCurrent = 0;
		if (mActions.Length > 0)
			mActions[0].startAction();
	}

	public override bool step(float deltaTime)
	{
		while (mCurrent < mActions.Length)
		{
			if (!mActions[mCurrent].step(deltaTime))
				return false;
			deltaTime = 0f;
			mCurrent++;
			if (mCurrent < mActions.Length)
				mActions[mCurrent].startAction();
		}
		return true;
	}
}
