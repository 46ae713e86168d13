/*
 * Plays a sound when the ball first touches a pin it has not hit before, using the pin's
 * isCollisionHappened flag, which CleanerController also sets. hitCount means only the first three
 * such contacts sound: a single-hit sound for the first, and a multi-hit sound for the second and
 * third.
 */
using UnityEngine;

public class BallController : MonoBehaviour {
	
	public int hitCount = 0;
	
	void OnCollisionEnter(Collision other){
		// collsion code for ball and pins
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
					else if(hitCount == 1)
					{
						SoundManager.instatnce.BallAndPinSingleCollisionSound();
					}
					else
					{
						SoundManager.instatnce.BallAndPinMultiCollisionSound();
					}
					
					pin.isCollisionHappened = true;
					break;
				}
			}			
		}
	}//End OnCollisionEnter
}//End Class
