/*
 * Moves the tCleaner and tPicker transforms through one of three sequences chosen in Init,
 * carrying active pins with the picker and changing pin physics through GameManager.instance. Init
 * resets both transforms to their Awake positions, stores the type and completion callback and
 * enables the component. Update then advances one step of the chosen sequence per frame until it
 * finishes, calls the callback with false and disables itself. SkipCleanerProcess jumps straight
 * to the end state and calls the callback with true.
 */
using UnityEngine;

public class CleanerController : MonoBehaviour {
	public Transform tCleaner;
	public Transform tPicker;
	
	public eCleanerType ecleanerType;
	
	public bool bForwardMotion;
	
	Vector3 cleanerDefaultPosition;
	Vector3 pickerDefaultPosition;
	Vector3	cleanerTargetYPosition;
	Vector3 pickerTargetYPosition;
	Vector3	cleanerTargetZPosition;
	float yGap = 0.8f;
	float zGap = 1.5f;
	
	public float pinPosYDifference;
	Vector3 pinPosition;
	int hitCount;
	
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static CleanerController instance = null;
	
	/// <summary>
	/// isDirectReset is true only from SkipCleanerProcess and false when Update completes a
	/// sequence normally.
	/// </summary>
	public delegate void cleaningProcessFinished(bool isDirectReset);
	cleaningProcessFinished callback = null;
	
	//-------------------------------------------------------------------------
	void Awake(){
		instance = this;
		cleanerDefaultPosition = tCleaner.position;
		pickerDefaultPosition = tPicker.position;
		// Targets are derived from the starting positions. Each speed equals its distance, so
		// lowering by 0.8 at 0.8 per second and pushing forward by 1.5 at 1.5 per second each take
		// one second.
		cleanerTargetYPosition = cleanerDefaultPosition - yGap * Vector3.up;
		pickerTargetYPosition = pickerDefaultPosition - yGap * Vector3.up;
		cleanerTargetZPosition = cleanerTargetYPosition + zGap * Vector3.forward;
	}
	
	//---------------------------------------------------------------------------
	void Update(){
		// Each if/else chain runs just one leg per frame. The exact float equality checks still
		// terminate because MoveTowards lands exactly on the target once it is within one step.
		switch (ecleanerType) {
			case eCleanerType.CleanOnly:
					if(bForwardMotion){
						if (tCleaner.position.y != cleanerTargetYPosition.y){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else if (tCleaner.position.z != cleanerTargetZPosition.z){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetZPosition, zGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else{
							bForwardMotion = false;
						}
					}
					else{
						// The return leg tests z but moves toward cleanerTargetYPosition at yGap
						// speed. Going back 1.5 units at 0.8 per second takes about 1.875 seconds.
						if (tCleaner.position.z != cleanerTargetYPosition.z){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else if (tCleaner.position.y != cleanerDefaultPosition.y){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerDefaultPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else{
							// The callback runs before the component disables itself, so it fires
							// exactly once per completed run.
							sendCallBack(false);
							enabled = false;
						}
					}
				break;
			case eCleanerType.CleanAndReset:
					if(bForwardMotion){
						if (tCleaner.position.y != cleanerTargetYPosition.y){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else if (tCleaner.position.z != cleanerTargetZPosition.z){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetZPosition, zGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
						}
						else{
							bForwardMotion = false;
						}
					}
					else{
						if (tCleaner.position.z != cleanerTargetYPosition.z){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
							
							Vector3 pos = tCleaner.position;
							// Pin physics is switched off in the frame the cleaner arrives back at
							// its lowered point.
							if(pos.z.Equals(cleanerTargetYPosition.z))
							{
								GameManager.instance.DeactivatePinPhysic();
							}
							
						}
						else if (tCleaner.position.y != cleanerDefaultPosition.y){
							// The picker lowers only once the cleaner is back and down. Active
							// pins keep y = picker y minus pinPosYDifference, so they reach the
							// first pin's default height exactly when the picker reaches its
							// target.
							if(tPicker.position.y != pickerTargetYPosition.y && tCleaner.position.y == cleanerTargetYPosition.y){
								tPicker.position = Vector3.MoveTowards(tPicker.position, pickerTargetYPosition, yGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
								foreach(AvailablePins aPins in GameManager.instance.AvailablePins)
								{
									if(!aPins.isActive)continue;
									
									pinPosition = aPins.availPin.position;
									pinPosition.y = tPicker.position.y - pinPosYDifference;
									aPins.availPin.position = pinPosition;
								}
							}
							else{
								// Both transforms then rise 0.8 at the same speed, so they reach
								// their defaults in the same frame.
								tPicker.position = Vector3.MoveTowards(tPicker.position, pickerDefaultPosition, yGap * Time.deltaTime);
								tCleaner.position = Vector3.MoveTowards(tCleaner.position, cleanerDefaultPosition, yGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
							}
						}
						else{
							sendCallBack(false);
							enabled = false;
						}
					}
				break;
			case eCleanerType.PickAndClean:
					if(bForwardMotion){
						if (tCleaner.position.y != cleanerTargetYPosition.y){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							// Cleaner and picker descend equal distances at equal speed, so they
							// arrive together. FreezeAvailablePins is called in that arrival
							// frame.
							tPicker.position = Vector3.MoveTowards(tPicker.position, pickerTargetYPosition, yGap * Time.deltaTime);
							if((tCleaner.position.y == cleanerTargetYPosition.y))
							{
								GameManager.instance.FreezeAvailablePins();
							}
							SoundManager.instatnce.CleanerSound();
						}
						else if (tCleaner.position.z != cleanerTargetZPosition.z){
							// While the cleaner has not yet moved forward, the picker first rises
							// back to default, lifting the active pins with it.
							if((tCleaner.position.z == cleanerTargetYPosition.z) && tPicker.position.y != pickerDefaultPosition.y)
							{
								tPicker.position = Vector3.MoveTowards(tPicker.position, pickerDefaultPosition, yGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
								foreach(AvailablePins aPins in GameManager.instance.AvailablePins)
								{
									if(!aPins.isActive)continue;
									
									pinPosition = aPins.availPin.position;
									pinPosition.y = tPicker.position.y - pinPosYDifference;
									aPins.availPin.position = pinPosition;
								}						
							}
							else{
								tCleaner.position = Vector3.MoveTowards(tCleaner.position, cleanerTargetZPosition, zGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
							}
						}
						else{
							bForwardMotion = false;
						}
					}
					else{
						if (tCleaner.position.z != cleanerTargetYPosition.z){
							tCleaner.position = Vector3.MoveTowards (tCleaner.position, cleanerTargetYPosition, yGap * Time.deltaTime);
							SoundManager.instatnce.CleanerSound();
							// On arrival, active pins are set back to their default x and z at
							// their current height. Their physics is then turned off so they stay
							// where they are placed.
							if((tCleaner.position.z == cleanerTargetYPosition.z))
							{
								foreach(AvailablePins aPins in GameManager.instance.AvailablePins)
								{
									if(!aPins.isActive)continue;
									
									pinPosition = aPins.availPin.position;
									pinPosition.x = aPins.defaultPos.x;
									pinPosition.z = aPins.defaultPos.z;
									aPins.availPin.position = pinPosition;
									
									aPins.availPin.rigidbody.isKinematic = true;
									aPins.availPin.rigidbody.useGravity = false;
								}
							}						
						}
						else if (tCleaner.position.y != cleanerDefaultPosition.y){
							// The picker lowers the pins again, now taking x and z from defaultPos
							// on every frame.
							if(tPicker.position.y != pickerTargetYPosition.y && tCleaner.position.y == cleanerTargetYPosition.y){
								tPicker.position = Vector3.MoveTowards(tPicker.position, pickerTargetYPosition, yGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
								foreach(AvailablePins aPins in GameManager.instance.AvailablePins)
								{
									if(!aPins.isActive)continue;
									
									pinPosition = aPins.defaultPos;
									pinPosition.y = tPicker.position.y - pinPosYDifference;
									aPins.availPin.position = pinPosition;
								}
							}
							else{
								tPicker.position = Vector3.MoveTowards(tPicker.position, pickerDefaultPosition, yGap * Time.deltaTime);
								tCleaner.position = Vector3.MoveTowards(tCleaner.position, cleanerDefaultPosition, yGap * Time.deltaTime);
								SoundManager.instatnce.CleanerSound();
							}
						}
						else{
							sendCallBack(false);
							enabled = false;
						}
					}
				break;
		}
	}
	
	//------------------------------------------------------------------
	public void Init(eCleanerType type, cleaningProcessFinished fun){
		hitCount = 0;
		tCleaner.position = cleanerDefaultPosition;
		tPicker.position = pickerDefaultPosition;
		ecleanerType = type;
		callback = fun;
		// Requires pinManager to have at least one entry, and uses the first pin's default height
		// for every pin. For example, with a picker target y of 2 and a pin default y of 0.5, the
		// difference is 1.5, so a picker at 2.8 holds pins at 1.3.
		pinPosYDifference = pickerTargetYPosition.y - GameManager.instance.pinManager[0].defaultPostion.y;
		bForwardMotion = true;
		enabled = true;
	}//End Init
	
	void sendCallBack(bool isDirectReset){
		if(callback != null)
		{
			callback(isDirectReset);
		}
	}//End sendCallBack
	
	/// <summary>
	/// Ends any sequence at once. Both transforms snap to their defaults, and pins are placed in
	/// their final state without animation.
	/// </summary>
	public void SkipCleanerProcess()
	{
		tPicker.position = pickerDefaultPosition;
		tCleaner.position = cleanerDefaultPosition;
		
		switch (ecleanerType) {
			case eCleanerType.CleanOnly:
				break;
			case eCleanerType.PickAndClean:
				break;
			case eCleanerType.CleanAndReset:
				GameManager.instance.DeactivatePinPhysic();
			break;
		}
		
		foreach(AvailablePins aPins in GameManager.instance.AvailablePins)
		{
			if(aPins.isActive)
			{	
				aPins.availPin.rigidbody.isKinematic = true;
				aPins.availPin.rigidbody.useGravity = false;	
				aPins.availPin.rotation = Quaternion.identity;
				
				pinPosition = aPins.availPin.position;
				// Active pins are stood upright at the first pin's default height, keeping their x
				// and z.
				pinPosition.y = GameManager.instance.pinManager[0].defaultPostion.y;
				aPins.availPin.position = pinPosition;
			}
			else
			{
				aPins.availPin.rotation = Quaternion.identity;
				pinPosition = aPins.availPin.position;
				// Inactive pins are stood upright and moved to z = -100.
				pinPosition.z = -100;
				aPins.availPin.position = pinPosition;
			}
		}
		
		sendCallBack(true);
		enabled = false;
	}//End SkipCleanerProcess
	
	
	/// <summary>
	/// hitCount is reset by Init, so at most three cleaner sounds play per run. A pin already
	/// flagged by this component or by BallController plays nothing.
	/// </summary>
	void OnCollisionEnter(Collision other){
		// collsion code for cleaner and pins
		if(other.gameObject.tag == "pin"){
			foreach(PinManager pin in GameManager.instance.pinManager)
			{
				if(pin.pin == other.gameObject && !pin.isCollisionHappened)
				{
					hitCount += 1;
					if(hitCount > 3)
					{
						return;
					}
					SoundManager.instatnce.PinCleanerCollisionSound();
					
					pin.isCollisionHappened = true;
					break;
				}
			}
		}
	}//End OnCollisionEnter
}//End Class

public enum eCleanerType {
	CleanOnly,
	CleanAndReset,
	PickAndClean
}
