/*
 * Slides this object between position1 and position2 with an eased animation and spins it
 * continuously. When an object named AspectCorrector exists, each target position passes through
 * its getModifiedPosition so x is stretched for the screen aspect. Every move destroys any earlier
 * animation object, then builds a temporary one holding a move, an exponential ease, a callback
 * and a sequence. moveBalldown clears the up flag immediately, while moveBallUp sets it only when
 * its animation finishes.
 */
using UnityEngine;

public class GUIBallMovement : MonoBehaviour {
	
	public Vector2 	_OriginalAspectRatio   = new Vector2(4,3);
	
	
	public float 		_Duration = 1.0f;
	public float 		_DurationDown = 1.0f;
	
	public Vector3		position1;
	public Vector3		position2;
	
	private GameObject mAnimationObject = null;
	private GameObject mAspectCorrector;
	
	private bool		mbBallIsUP;
	
	
	void Start () {
		//correct position if aspct ratio is not 4:3.
		mAspectCorrector = GameObject.Find("AspectCorrector");
		if(mAspectCorrector != null){		
			gameObject.transform.localPosition = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(position2);
			// The Euler angles also pass through getModifiedPosition, so the x rotation is scaled
			// by the same aspect multiplier.
			gameObject.transform.localEulerAngles = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(gameObject.transform.localEulerAngles);
		}
	}
	
	public void moveBalldown(){
		mbBallIsUP = false;
		
		// Jumps to the start position before animating. When a corrector exists, this is replaced
		// by the corrected start.
		gameObject.transform.localPosition = position1;
		
		Vector3 vctNewPos = position2;
		
		if(mAspectCorrector != null){		
			gameObject.transform.localPosition = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(position1);

			vctNewPos = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(position2);
		}
		
		
		StopAllactions();
		
		mAnimationObject = new GameObject();
		mAnimationObject.name = "Ball animation";
		
		CMoveTo cmtMove = mAnimationObject.AddComponent<CMoveTo>();
		// Only the x and y of the target reach CMoveTo; z is not part of the move.
		cmtMove.actionWith(gameObject, new Vector2(vctNewPos.x, vctNewPos.y), _DurationDown);
		
		CEaseExponential ceeBall = mAnimationObject.AddComponent<CEaseExponential>();
		ceeBall.actionWithAction(cmtMove, EaseType.EaseInOut);
		
		
		CCallFunc ccfCall = mAnimationObject.AddComponent<CCallFunc>();
		// The last step of the sequence destroys the animation object that holds all these
		// components.
		ccfCall.actionWithCallBack(StopAllactions);
		
		CSequence csBall = mAnimationObject.AddComponent<CSequence>();
		csBall.actionWithActions(new CAction[]{ceeBall, ccfCall});
		csBall.runAction();
	}
	
	
	
	public void moveBallUp(){
		
		gameObject.transform.localPosition = position2;
		
		Vector3 vctNewPos = position1;
		
		if(mAspectCorrector != null){
			gameObject.transform.localPosition = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(position2);

			vctNewPos = mAspectCorrector.GetComponent<AspectCorrector>().getModifiedPosition(position1);
		}
		
		StopAllactions();
		
		mAnimationObject = new GameObject();
		mAnimationObject.name = "Ball animation";
		
		CMoveTo cmtMove = mAnimationObject.AddComponent<CMoveTo>();
		cmtMove.actionWith(gameObject, new Vector2(vctNewPos.x, vctNewPos.y), _Duration);
		
		CEaseExponential ceeBall = mAnimationObject.AddComponent<CEaseExponential>();
		ceeBall.actionWithAction(cmtMove, EaseType.EaseInOut);
		
		
		CCallFunc ccfCall = mAnimationObject.AddComponent<CCallFunc>();
		ccfCall.actionWithCallBack(BallMovedUp);
		
		CSequence csBall = mAnimationObject.AddComponent<CSequence>();
		csBall.actionWithActions(new CAction[]{ceeBall, ccfCall});
		csBall.runAction();
	}
	
	void BallMovedUp(){
		// getStatus reports this flag, so it reads true only after an upward move has fully
		// finished.
		mbBallIsUP = true;
		StopAllactions();
	}
	
	void StopAllactions(){
		
		if(mAnimationObject != null)
		{
			Destroy(mAnimationObject);
			mAnimationObject = null;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		// Spins at 50 degrees per second about the local y axis, so one full turn takes 7.2
		// seconds.
		transform.Rotate(50f * Vector3.up * Time.deltaTime, Space.Self);
	}
	
	public bool getStatus(){
		return mbBallIsUP;
	}
}
