/*
 * Serializable records pairing a pin object or transform with an active flag and a default
 * position.
 */
using UnityEngine;
[System.Serializable]
public class PinManager
{
	public	GameObject	pin;
	public	bool		isActive;
	public	bool		isCollisionHappened;
	public	Vector3		defaultPostion;
}
[System.Serializable]
public class AvailablePins
{
	public	Transform	availPin;
	public	bool		isActive;
	public	Vector3		defaultPos;
}
