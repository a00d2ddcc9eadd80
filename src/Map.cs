/*
 * Puts a marker on the map at the child whose name, read as a distance, is the largest that does
 * not exceed Stats.MaxDistance. It then labels the marker with that distance in whole metres.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	public GameObject CurrentPos;
	public TextMesh PosText;
	public float TextOffset;
		
	void Start()
	{
	}
	
	void Update()
	{
		float dist = Stats.MaxDistance;
		PosText.text = string.Format("{0} m", (int) dist);

		float best = 0.0f;
		Vector3 pos = CurrentPos.transform.position;
		for(int i = 0 ; i < transform.childCount; i ++ )
		{
			if (transform.GetChild(i).gameObject == CurrentPos)
			{
				continue;
			}
			if (transform.GetChild(i).gameObject == PosText.gameObject)
			{
				continue;
			}

			string name = transform.GetChild(i).gameObject.name;
			// Every other child must be named with a number, because float.Parse throws on any
			// other name.
			float dDist = float.Parse(name);
			// With children named 0, 500 and 1000 and a maximum distance of 730, the marker moves
			// to 500; if no child qualifies, it stays where it is.
			if ( dDist <= dist && dDist >= best)
			{
				pos = transform.GetChild(i).position;
				best = dDist;
			}
		}

		CurrentPos.transform.position = pos;
		PosText.transform.position = pos + new Vector3(0, 0, TextOffset);
	}
}
