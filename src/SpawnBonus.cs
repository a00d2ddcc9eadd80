using UnityEngine;

/// <summary>
/// Instantiates the Bonus prefab after a random delay of TimeMin to TimeMax seconds, then draws a
/// fresh delay; paused time does not count.
/// </summary>
public class SpawnBonus : MonoBehaviour {
	
	public GameObject Bonus;
	
	public float TimeMin = 20.0f;
	public float TimeMax = 60.0f;
	
	private float mSpawnTimeLeft = 0.0f;
	
	// Use this for initialization
	void Start () {
		ComputeNextTime();
	}
	
	// Update is called once per frame
	void Update () {
		if (Stats.Paused) {
			return;
		}
		
		mSpawnTimeLeft -= Time.deltaTime;
		if (mSpawnTimeLeft < 0) {
			Spawn();
			ComputeNextTime();
		}	
	}
	
	private void ComputeNextTime() {
		mSpawnTimeLeft = Random.Range(TimeMin, TimeMax);	
	}
	
	
	private void Spawn() {
		Object.Instantiate(Bonus);
	}
}
