using UnityEngine;

public class AutoScroller : MonoBehaviour
{
	public float Speed = 5;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 pos = transform.position;
		// Moves along world +z, ignoring pause and GlobalSpeedFactor.
		pos.z += Speed * Time.deltaTime;
		transform.position = pos;
	}
}
