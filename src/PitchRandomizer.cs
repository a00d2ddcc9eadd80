using UnityEngine;

public class PitchRandomizer : MonoBehaviour {
	
	public float PitchMin = 0.01f;
	public float PitchMax = 5.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Re-rolled every frame, so pitch keeps jumping while a clip plays.
		audio.pitch = Random.Range(PitchMin, PitchMax);
	}
}
