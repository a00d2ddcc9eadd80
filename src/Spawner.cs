using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns a random model once on start if enabled, then every SpawnInterval seconds. It tracks each
/// instance and destroys them with itself.
/// </summary>
public class Spawner : MonoBehaviour {
	
	public GameObject[] Models;
	
	public bool SpawnOnStart = true;
	
	public float SpawnInterval = 5.0f;
	private float mSpawnIntervalLeft = 0.0f;
	
	private List<GameObject> mInstances = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		if (SpawnOnStart) {
			SpawnRandom();
		}
		
		mSpawnIntervalLeft = SpawnInterval;
	}
	
	// Update is called once per frame
	void Update () {
		// A SpawnInterval of zero leaves the countdown at zero, which turns timed spawning off.
		if (mSpawnIntervalLeft != 0.0f) {
			mSpawnIntervalLeft -= Time.deltaTime;
			if (mSpawnIntervalLeft <= 0.0f) {
				mSpawnIntervalLeft = SpawnInterval;
				
				SpawnRandom();
			}
		}
	}
	
	void OnDestroy() {
		
		foreach(GameObject go in mInstances) {
			Destroy(go);
		}
		
		mInstances.Clear();
	}
	
	
	public void SpawnRandom() {
		
		if (Models != null && Models.Length > 0) {
			GameObject modelToSpawn = Models[Random.Range(0, Models.Length)];
			// A null entry in Models is skipped, so that draw spawns nothing.
			if (modelToSpawn != null) {
				GameObject p = (GameObject)Instantiate(modelToSpawn);				
				mInstances.Add(p);
			}
		}
	}
}
