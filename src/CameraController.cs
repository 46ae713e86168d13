/*
 * Moves the camera either on an orbit around ellipseCenter or toward a target pose. Awake sets the
 * orbit constants and starts the orbit, and Update advances whichever mode is active. The two Init
 * overloads switch modes. In targetbased mode the camera eases toward targetPos and targetRot
 * until a click or Escape snaps it there, starts the ball selection coroutine and disables this
 * component.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	CameraMovementType 	camMovementType;
	Transform 			myTransform;
	Vector3 			startposition;
	Vector3 			ellipseCenter;
	Vector3 			targetDir;
	float 				startAngle;
	float 				ellipticalA;
	float 				ellipticalB;
	float 				a;
	int 				b;
	Vector3 			dir;
	float 				camSpeed = 7f;
	
	Vector3 			targetPos = new Vector3();
	Quaternion 			targetRot = new Quaternion();
	
	
	//----------------------------------------------------------------------------
	void Awake(){
		a = 2f;
		b = 6;
		camSpeed = 7f;
		myTransform = transform;
		startposition = new Vector3(5.0f, .7f, -3.0f);
		targetDir = new Vector3(0f, .2f, 10f);
		ellipseCenter = new Vector3(0f, .7f, 0f);
		ellipticalA = b * Mathf.Cos (Mathf.Deg2Rad * startAngle);
		ellipticalB = a * Mathf.Sin (Mathf.Deg2Rad * startAngle);
		Init(CameraMovementType.elliptical);
	}//End Awake
	
	
	//--------------------------------------------------------------------------
	void Update(){
		switch (camMovementType) {
		case CameraMovementType.elliptical:
			// startAngle grows by camSpeed degrees per second, so at 7 a full lap takes about 51
			// seconds, then wraps to 0 past 360.
			startAngle += camSpeed * Time.deltaTime;
			if(startAngle > 360f){
				startAngle =0;
			}
			dir = Quaternion.Euler(0, startAngle, 0) * Vector3.right;
			// The radius a*b / (|ellipticalA| + |ellipticalB|) uses values fixed when Awake or
			// Init last ran, so it stays constant while orbiting. With startAngle 0 from Awake,
			// ellipticalA = 6 and ellipticalB = 0, giving radius 12 / 6 = 2.
			myTransform.position = ellipseCenter + dir * ((a*b)/(Mathf.Sqrt (ellipticalA*ellipticalA) + Mathf.Sqrt (ellipticalB*ellipticalB)));
			// targetDir is used as a world point, so the camera always faces (0, 0.2, 10).
			myTransform.rotation = Quaternion.LookRotation (targetDir-myTransform.position);
			break;
		case CameraMovementType.targetbased:
			// Position moves at 3 units per second, while rotation closes a 3 * deltaTime fraction
			// of the remaining angle each frame.
			myTransform.position = Vector3.MoveTowards(myTransform.position, targetPos, 3f * Time.deltaTime);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRot, 3f * Time.deltaTime);
			if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape)){
				myTransform.position = targetPos;
				myTransform.rotation = targetRot;
				StartCoroutine(GameManager.instance.ActivateBallSelection(camera));
				// Disabling stops Update until an Init call sets enabled again.
				enabled = false;
			}
			break;
		}
		
	}//End Update
	
	//------------------------------------------------------------------------
	public void Init(CameraMovementType moveType){
		camera.fieldOfView = 40.0f;
		camMovementType = moveType;
		switch (camMovementType) {
		case CameraMovementType.elliptical:
			startposition = new Vector3(5.0f, .7f, -3.0f);
			targetDir = new Vector3(0f, .2f, 10f);
			ellipseCenter = new Vector3(0f, .7f, 0f);
			// These are recomputed from the current startAngle, which may have advanced during an
			// earlier orbit. At startAngle 90, ellipticalA ≈ 0 and ellipticalB = 2, so the radius
			// becomes 12 / 2 = 6.
			ellipticalA = b * Mathf.Cos (Mathf.Deg2Rad * startAngle);
			ellipticalB = a * Mathf.Sin (Mathf.Deg2Rad * startAngle);
			myTransform.position = startposition;
			dir = Quaternion.Euler(0, startAngle, 0) * Vector3.right;
			myTransform.position = ellipseCenter + dir * ((a*b)/(Mathf.Sqrt (ellipticalA*ellipticalA) + Mathf.Sqrt (ellipticalB*ellipticalB)));
			myTransform.rotation = Quaternion.LookRotation (targetDir-myTransform.position);
			break;
		case CameraMovementType.targetbased:
			
			break;
		}
		enabled = true;
	}//End Init
	
	
	//-------------------------------------------------------------------------
	public void Init(CameraMovementType moveType, Vector3 pos, Quaternion rot, bool isSmoothRequired){
		camera.fieldOfView = 40.0f;
		camMovementType = moveType;
		switch (camMovementType) {
		case CameraMovementType.elliptical:
			myTransform.position = startposition;
			dir = Quaternion.Euler(0, startAngle, 0) * Vector3.right;
			myTransform.position = ellipseCenter + dir * ((a*b)/(Mathf.Sqrt (ellipticalA*ellipticalA) + Mathf.Sqrt (ellipticalB*ellipticalB)));
			myTransform.rotation = Quaternion.LookRotation (targetDir-myTransform.position);
			break;
		case CameraMovementType.targetbased:
			if(isSmoothRequired == true){
				targetPos = pos;
				targetRot = rot;
			}
			else{
				myTransform.position = pos;
				myTransform.rotation = rot;
				targetPos = pos;
				targetRot = rot;
			}
			enabled = true;
			break;
		}
	}// End Init
}//End Class

public enum CameraMovementType {
	elliptical,
	targetbased
}
