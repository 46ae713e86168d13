using UnityEngine;

/// <summary>
/// An action that calls a method once and finishes at once.
/// </summary>
public class CCallFunc : CAction
{
	public	delegate	void	callBack();
	private	callBack	mCallBack;

	public void actionWithCallBack(callBack function)
	{
		mCallBack = function;
		duration = 0f;
	}

	public override void update(float t)
	{
		if (mCallBack != null)
			mCallBack();
	}
}
