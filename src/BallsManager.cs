/*
 * Serializable record of one ball's textures, lock flag, property list, weight, cost and
 * bounciness.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class BallsManager
{
	public	Texture2D			ball;
	public	Texture2D			ball3DTexture;
	public	bool				isLocked;
	public	List<float>			ballProperties;
	public	int					weight;
	public	int					cost;
	public	float				bounciness;
}
