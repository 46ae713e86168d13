/*
 * Stretches objects horizontally to make up for a screen aspect that differs from a reference
 * aspect. Start applies the factor once to every object in _ObjectArray, scaling both local x
 * position and local x scale. The public methods recompute the same factor from the current screen
 * size, apply it to a value passed in, and store it in mfMultiplier as they go.
 */
using UnityEngine;

public class AspectCorrector : MonoBehaviour {
	public GameObject[] _ObjectArray;
	public Vector2 _OriginalAspectRatio   = new Vector2(4,3);
	//calculated values
	private float mfMultiplier = 1.0f;
	
	void Start(){
		//calculate multiplier
		float fOriginalAspect = _OriginalAspectRatio.x/_OriginalAspectRatio.y;
		float fCurrentAspect = (float) Screen.width/ Screen.height;
		// The factor is current aspect over reference aspect. A 16:9 screen against the 4:3
		// default gives 1.778 / 1.333 ≈ 1.333, so x values grow by a third; equal aspects give 1.
		mfMultiplier = fCurrentAspect/fOriginalAspect;

		for(int lCount=0; lCount<_ObjectArray.Length; lCount++){
			//correct x pos
			Vector3 vctTemp = _ObjectArray[lCount].transform.localPosition;
			vctTemp.x = vctTemp.x*mfMultiplier;
			_ObjectArray[lCount].transform.localPosition = vctTemp;
			
			//correct x scale
			vctTemp = _ObjectArray[lCount].transform.localScale;
			vctTemp.x = vctTemp.x*mfMultiplier;
			_ObjectArray[lCount].transform.localScale = vctTemp;
		}
	}
	
	public float getMultiplier(){
		// find multiplier
		float fOriginalAspect = _OriginalAspectRatio.x/_OriginalAspectRatio.y;
		float fCurrentAspect = (float) Screen.width/ Screen.height;
		mfMultiplier = fCurrentAspect/fOriginalAspect;
		
		return mfMultiplier;
	}
	
	public Vector3 getModifiedPosition(Vector3 pPos){
		//calculate multiplier
		float fOriginalAspect = _OriginalAspectRatio.x/_OriginalAspectRatio.y;
		float fCurrentAspect = (float) Screen.width/ Screen.height;
		mfMultiplier = fCurrentAspect/fOriginalAspect;

		Vector3 vctTemp = pPos;
		vctTemp.x = pPos.x * mfMultiplier;
			
		return vctTemp;
	}
	
	public Vector3 getModifiedScale(Vector3 pScale){
		//calculate multiplier
		float fOriginalAspect = _OriginalAspectRatio.x/_OriginalAspectRatio.y;
		float fCurrentAspect = (float) Screen.width/ Screen.height;
		mfMultiplier = fCurrentAspect/fOriginalAspect;
		
		//correct x scale
		Vector3 vctTemp = pScale;
		vctTemp.x = vctTemp.x*mfMultiplier;
		
		return vctTemp;
	}
}
