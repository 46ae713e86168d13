using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class PickerManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void Update() {

    }
}
