using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds an endless track from NbBlocs randomly chosen block prefabs laid end to end along z.
/// Every frame it moves them toward +z unless paused, destroys those past the far limit, and
/// inserts replacements behind the rearmost one. mInstances stays ordered with index 0 as the
/// rearmost block, which AddMissingBlocs relies on. Distances are multiplied by ScaleZ to match the
/// stretched block scale.
/// </summary>
public class Scroller : MonoBehaviour {
	
	public GameObject[] Blocs;
	public float MinZ = -100.0f;
	public float BlocSize = 50.0f;
	public float Speed = 5.0f;
	public int NbBlocs = 3;
	public float ScaleZ = 1.1f;
	
	private List<GameObject> mInstances = new List<GameObject>();
	
	private GameObject CreateNewBlocInstance(Vector3 blocPos) {
		int RandIdx= Random.Range(0, Blocs.Length);
		
		GameObject p = null;
		
		if (Blocs[RandIdx] != null) {		

			p = (GameObject)Instantiate(Blocs[RandIdx]);				
		} else {
			// A null prefab entry yields an empty object that still fills a slot.
			p = new GameObject();	
		}
	
		{
			// Only z is taken from blocPos; x and y keep the prefab's own position.
			Vector3 newPos = p.transform.position;
			newPos.z = blocPos.z;
			p.transform.position = newPos;

			//	Adjust Scale
			Vector3 newScale = p.transform.localScale;
			newScale.z *= ScaleZ;
			p.transform.localScale = newScale;
		}
		
		return p;
	}	
	
	// Use this for initialization
	void Start () {
	

		//	Create all blocs instances
		if (Blocs != null && Blocs.Length > 0) {

			Vector3 blocPos = new Vector3(0.0f, 0.0f, MinZ * ScaleZ);
		
			while(mInstances.Count < NbBlocs) {
			
				GameObject newBloc = CreateNewBlocInstance(blocPos);
				mInstances.Add(newBloc);
				
				blocPos.z += BlocSize * ScaleZ;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Stats.Paused) {
			return;
		}
		
		//	Move All blocs
		foreach(GameObject bloc in mInstances) {
			Vector3 newPos = bloc.transform.position;
			newPos.z += Speed * Time.deltaTime * Stats.GlobalSpeedFactor;
			bloc.transform.position = newPos;
		}

		//	Remove All Useless Blocs, and request replacement Blocs creation
		float maxZ = (MinZ + BlocSize * NbBlocs) * ScaleZ;		
		int nbBlockRemoved = mInstances.RemoveAll(delegate(GameObject go) {
			if (go.transform.position.z > maxZ) {
				Destroy(go);
				return true;
			} else {
				return false;
			}
		});
	
		if (nbBlockRemoved > 0) {
			AddMissingBlocs();	
		}
	}
		
	public void AddMissingBlocs() {
				
		//	Create all blocs instances
		if (Blocs != null && Blocs.Length > 0) {
						
			Vector3 blocPos = new Vector3(0.0f, 0.0f, MinZ * ScaleZ);
			
			if (mInstances.Count > 0) {
				blocPos = mInstances[0].transform.position;
				// The new block goes one scaled block length behind the current rearmost, closing
				// the gap left by the removed front block.
				blocPos.z -= BlocSize * ScaleZ;
			}

			while(mInstances.Count < NbBlocs) {
			
				GameObject newBloc = CreateNewBlocInstance(blocPos);
				mInstances.Insert(0, newBloc);
							
				blocPos.z -= BlocSize * ScaleZ;
			}
		}
	}
	
	void OnDestroy() {
		
		foreach(GameObject bloc in mInstances) {
			Destroy(bloc);
		}

		mInstances.Clear();	
	}		
}
