/*
 * Blinks an LED by toggling the material's main texture y offset between currentOffset and
 * noneOffset every 1.5 seconds. Initialize picks currentOffset from a FrameState and plays an
 * audience sound for Spare and Strike.
 */
using UnityEngine;

public class LedController : MonoBehaviour {
	
	public Material 	mat;
	public float 		strikeOffset;
	public float 		spareOffset;
	public float 		normalOffset;
	public float 		noneOffset;
	public float 		currentOffset;
	
	private float 		timer = 0;
	private Vector2 	temp;
	private bool 		isOnflag = false;
	
	
	void Start () {
		if(mat == null)  {
			// Falls back to the renderer's material when none is assigned.
			mat = gameObject.renderer.material;
		}
		Initialize(FrameState.Normal);
	}//End Start
	
	
	// Update is called once per frame
	void Update () {
		
		timer += Time.deltaTime;
		if(timer > 1.5f){
			
			// Each toggle lasts 1.5 seconds, so a full on/off cycle takes 3 seconds.
			isOnflag = isOnflag?false:true;
			timer = 0;
			
			temp = mat.GetTextureOffset("_MainTex");
			temp.y = isOnflag?currentOffset:noneOffset;
			
			mat.SetTextureOffset("_MainTex", temp);
		}
	}//End Update
	
	
	/// <summary>
	/// A new state only changes which offset shows during the next on phase, because the texture is
	/// not updated here.
	/// </summary>
	public void Initialize(FrameState state){
		switch (state) {
		case FrameState.None:
			currentOffset = noneOffset;
			break;
		case FrameState.Normal:
			currentOffset = normalOffset;
			break;
		case FrameState.Spare:
			currentOffset = spareOffset;
			SoundManager.instatnce.AudienceEffectSound(FrameState.Spare);
			break;
		case FrameState.Strike:
			currentOffset = strikeOffset;
			SoundManager.instatnce.AudienceEffectSound(FrameState.Strike);
			break;
		default:
			break;
		}
	}// End Initialize()
}//End Class
