using UnityEngine;

/// <summary>
/// Exposes the glow lights object.
/// </summary>
public class QualityManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public GameObject glowLights;
}
