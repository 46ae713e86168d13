using UnityEngine;

public class SpriteAnimation : MonoBehaviour {

	public SpriteAnimType type;
	Vector2 offset;
	public int uvAnimationTileX = 24; // Here you can place the number of columns of your sheet. 
	public int uvAnimationTileY = 1; // Here you can place the number of rows of your sheet.
	public float framesPerSecond = 10f; // Here you can set the framerate you wish for your animation.


	void Update()
	{
		// Calculate index
		int index = (int)(Time.time * framesPerSecond); // Repeat when exhausting all cells
		// Wraps the frame count into one full pass of the sheet; with 24 columns and 1 row at 10
		// fps, time 3.0 gives index 30 % 24 = 6.
		index = index % (uvAnimationTileX * uvAnimationTileY);

		Vector2 size = new Vector2( 1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY );
		
		// split into horizontal and vertical index
		float uIndex = index % uvAnimationTileX;
		// Whole numbers, so the offset steps from cell to cell and row to row.
		float vIndex = index / uvAnimationTileX;
				
		switch(type)
		{
		case SpriteAnimType.X:
			offset = new Vector2(uIndex * size.x, 0 );
			break;
		case SpriteAnimType.Y:
			// V runs bottom to top, so row 0 sits at 1 - size.y and later rows move down.
			offset = new Vector2(0, 1.0f - size.y - vIndex * size.y);
			break;
		case SpriteAnimType.XY:
			offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y );
			break;
		}
		renderer.material.SetTextureOffset("_MainTex", offset );
	}
	
	public enum SpriteAnimType
	{ X, Y, XY };
}
