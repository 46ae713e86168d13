using UnityEngine;

/// <summary>
/// Slides its item from where it stands to _EndPos over _Duration seconds when the screen exits; the
/// screen puts it back when it enters again.
/// </summary>
public class MenuItemExitAnim : MonoBehaviour
{
	public	Vector3	_EndPos;
	public	float	_Duration	=	0.3f;

	private	Vector3	mStartPos;
	private	float	mTime;
	private	bool	mbIsExiting	=	false;

	public void StartExit()
	{
		if (!mbIsExiting)
		{
			mStartPos = transform.position;
			mbIsExiting = true;
		}
		mTime = 0;
	}

	/// <summary>
	/// Moves one step of the exit and tells whether the item has arrived.
	/// </summary>
	public bool UpdateExit(float deltaTime)
	{
		mTime += deltaTime;
		transform.position = Vector3.Lerp(mStartPos, _EndPos, (_Duration > 0) ? mTime / _Duration : 1f);
		return mTime >= _Duration;
	}

	public void ResetPosition()
	{
		if (mbIsExiting)
		{
			transform.position = mStartPos;
			mbIsExiting = false;
		}
	}
}
