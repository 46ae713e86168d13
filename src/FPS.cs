using UnityEngine;

/// <summary>
/// Shows the average frame rate, measured over intervals of at least updateInterval seconds of real
/// time.
/// </summary>
public class FPS : MonoBehaviour {
	private float 	lastInterval; 	// Last interval end time
	private int 	frames = 0; 			// Frames over current interval
	public float 	updateInterval = 0.5f;
	public float 	fps;
	
	void Start(){
		Application.targetFrameRate = 60;
		// Real time is used so the reading is not affected by Time.timeScale.
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}//End start
	
	void OnGUI(){
		// A very low depth draws this label above other OnGUI output.
		GUI.depth = -1000;
		GUI.color = Color.white;
		GUILayout.Label (string.Empty + fps.ToString ("f2"));
	}//End OnGUI
	
	void Update(){
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval + updateInterval ){
			// Example: 31 frames in 0.52 s gives about 59.6 fps.
			fps = frames/(timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}//End Update
}//End Class
