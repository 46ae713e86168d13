using UnityEngine;

/// <summary>
/// Moves a GameObject's local x and y to a point over a duration; z stays.
/// </summary>
public class CMoveTo : CAction
{
	private	GameObject	mTarget;
	private	Vector2		mEndPos;
	private	Vector3		mStartPos;

	public void actionWith(GameObject target, Vector2 position, float time)
	{
		mTarget = target;
		mEndPos = position;
		duration = time;
	}

	public override void startAction()
	{
		base.startAction();
		mStartPos = mTarget.transform.localPosition;
	}

	public override void update(float t)
	{
		mTarget.transform.localPosition = new Vector3(Mathf.Lerp(mStartPos.x, mEndPos.x, t), Mathf.Lerp(mStartPos.y, mEndPos.y, t), mStartPos.z);
	}
}
