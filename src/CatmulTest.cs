/*
 * Treats the world positions of this object's children as Catmull-Rom control points and samples
 * them into a polyline. In the editor it draws that polyline as gizmos and then extrudes it into a
 * flat textured strip on the attached MeshFilter. OnDrawGizmos refills mPts before BuildSpline or
 * RebuildMesh read it, so both depend on that step running first. BuildMesh lays out two vertices
 * per sample, a quad between neighbouring samples, and a U coordinate that follows the length
 * walked along the curve.
 */
using UnityEngine;

public class CatmulTest : MonoBehaviour
{
	//child positions used as spline control points
	Vector3[]	mPts;
	public bool		Closed = true;

	public bool FixUv 		= true;
	public float Depth		= 2f;
	public float UvScale		= 10;
	public int SubSteps		= 5;
	public bool DrawGizmos = true;
	
	/// <summary>
	/// Evaluates one uniform Catmull-Rom segment that runs from p1 to p2, with p0 and p3 shaping
	/// the tangents. Tracing the formula, t=0 leaves 0.5*2*p1 = p1, and at t=1 the p0, p1 and p3
	/// terms cancel to give p2.
	/// </summary>
	public static Vector3 PointOnCurve (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
		Vector3 p;
		
		p = new Vector3 ();
		
		float t2 = t * t;
		float t3 = t2 * t;
		
		p.x = 0.5f * ( 2.0f*p1.x + (-p0.x + p2.x) * t + (2.0f*p0.x - 5.0f*p1.x + 4 * p2.x - p3.x) * t2 + (-p0.x + 3.0f*p1.x- 3.0f*p2.x + p3.x) * t3);
		p.y = 0.5f * ( 2.0f*p1.y + (-p0.y + p2.y) * t + (2.0f*p0.y - 5.0f*p1.y + 4 * p2.y - p3.y) * t2 + (-p0.y + 3.0f*p1.y- 3.0f*p2.y + p3.y) * t3);
		p.z = 0.5f * ( 2.0f*p1.z + (-p0.z + p2.z) * t + (2.0f*p0.z - 5.0f*p1.z + 4 * p2.z - p3.z) * t2 + (-p0.z + 3.0f*p1.z- 3.0f*p2.z + p3.z) * t3);
		
		return p;
	}
	
	void OnDrawGizmos ()
	{
		// BuildSpline divides 1 by this value, so it must be at least 1.
		if ( SubSteps < 1 ) {
			SubSteps = 1;
		}
		
		if ( transform.childCount == 0 ) {
			return;
		}
		
		// Rebuilt on every gizmo pass so that moving a child reshapes both the curve and the mesh.
		mPts = new Vector3[ transform.childCount ];
		for (int i = 0; i < transform.childCount; i++) {
			mPts[i] = transform.GetChild(i).position;
		}

		if ( DrawGizmos == true ) {
			Gizmos.color = Color.yellow;
			Vector3[] pts = BuildSpline (SubSteps);

			for (int i = 1; i < pts.Length; i++) {
				Gizmos.DrawLine( pts[i-1], pts[i] );
				// A sphere marks each sample except the last one.
				Gizmos.DrawSphere( pts[i-1], 0.1f );
			}
		}

		RebuildMesh ();
	}
	
	public void RebuildMesh () {

		//rebuild mesh
		MeshFilter mf = GetComponent<MeshFilter>();
		if(  mf == null ) {
			return;
		}
		
		Mesh mesh = mf.sharedMesh;
		// A missing mesh is created through mf.mesh and then read back through sharedMesh.
		if ( mesh == null ) {
			mf.mesh = new Mesh();
			mesh = mf.sharedMesh;
		}
		
		// The strip's width runs along cross(tangent, world up), so the strip lies flat in the
		// horizontal plane.
		Vector3 up = Vector3.up;
		
		BuildMesh( 
			mesh, 
			BuildSpline(SubSteps),
			Depth,
			up,
			UvScale * 0.01f
		);
	}
	
	/// <summary>
	/// Closed: a segment from each point to the next, wrapping around. Open: the curve runs from
	/// child 1 to the last child. With 4 children and subSteps 5, closed gives 1+4*5=21 points and
	/// open gives 1+2*5=11.
	/// </summary>
	Vector3[] BuildSpline( int subSteps ) {
		//building
		float frac = 1f / subSteps;
		int start = Closed == true ? 0 : 1;
		
		System.Collections.Generic.List<Vector3> tmpPts = new System.Collections.Generic.List<Vector3>();
		
		// The seed point stands in for t=0, since each segment's loop starts at t=frac.
		tmpPts.Add( mPts[start] );
		for (int i = start; i < mPts.Length - start; i++){
			float t = frac;
			// The 1.01 bound lets the sum of frac that lands near 1.0 still pass, so each segment
			// yields subSteps samples ending at its far control point.
			while ( t < 1.01f ){
				Vector3 sampled = PointOnCurve(
					GetPoint(i-1),
					GetPoint(i),
					GetPoint(i+1),
					GetPoint(i+2),
					t
				);
				tmpPts.Add( sampled );
				t += frac;
			}
		}
		
		return tmpPts.ToArray();
	}

	/// <summary>
	/// Builds the mesh.
	/// </summary>
	/// <param name='mesh'>
	/// Instance object of mesh.
	/// </param>
	/// <param name='points'>
	/// The Points you will extrude along.
	/// </param>
	/// <param name='depth'>
	/// Depth.
	/// </param>
	/// <param name='up'>
	/// Up.
	/// </param>
	/// <param name='uvScale'>
	/// Uv scale.
	/// </param>
	public void BuildMesh (
		Mesh mesh,
		Vector3[] points,
		float depth,
		Vector3 up,
		float uvScale
	) {

		mesh.Clear();
		
		Vector3[] vertices 	= new Vector3[ points.Length * 2 ];
		Vector2[] uvs		= new Vector2[ points.Length * 2 ];
		int[] triangles 	= new int[ (points.Length - 1) * 6 ];
		
		float createdLength	= 0f;
		int numPoints		= points.Length;
		
		for ( int i = 0; i < numPoints; i++ ) {
			
			//grab neighbor indices
			int i0 		= (i - 1 + numPoints) % numPoints;
			int i2 		= (i + 1 + numPoints) % numPoints;
			
			Vector3 tan	= ( points[i2] - points[i0] ) * 0.5f;
			//if not closed then use just forward/back
			if ( Closed != true ) {
				if ( i == 0 ) {
					tan = ( points[1] - points[0] ) * 0.5f;
				}
				if ( i==numPoints-1 ) {
					tan = ( points[numPoints-1] - points[numPoints-2] ) * 0.5f;
				}
			}
			Vector3 dir		= Vector3.Cross( tan, up );
			dir.Normalize();
			
			
			//make vertices
			vertices[ i * 2 + 0 ]	= points[i] - dir * depth * 0.5f;
			vertices[ i * 2 + 1 ]	= points[i] + dir * depth * 0.5f;
			
			//build uvs
			uvs[ i * 2 + 0 ].Set( createdLength * uvScale, 0f );
			uvs[ i * 2 + 1 ].Set( createdLength * uvScale, 1f );
			
			//build triangles
			if ( i < numPoints-1 )	{
				triangles[ i * 6 + 0 ] = i * 2 + 0;
				triangles[ i * 6 + 1 ] = i * 2 + 1;
				triangles[ i * 6 + 2 ] = i2 * 2 + 0;
				
				triangles[ i * 6 + 3 ] = i2 * 2 + 0;
				triangles[ i * 6 + 4 ] = i * 2 + 1;
				triangles[ i * 6 + 5 ] = i2 * 2 + 1;
				
				createdLength += ( points[i] - points[i2] ).magnitude;
			}
		}
		if ( FixUv ) {
			
			// Stretches U so the total becomes a whole number and the texture ends on a tile
			// boundary. For example, 3.4 rounds up to 4, the ratio is about 1.176, and the final U
			// is 4.
			float total = createdLength * uvScale;
			float ceiled = Mathf.Ceil( total );
			float ratio = ceiled/ total;
			
			for ( int i = 0; i < numPoints; i++ ) {
				uvs[i * 2 + 0].x *= ratio;
				uvs[i * 2 + 1].x *= ratio;
			}
		}
		
		mesh.vertices 	= vertices;
		mesh.triangles 	= triangles;
		mesh.uv			= uvs;
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize ();
	}
	
	/// <summary>
	/// Returns the control point at an index.
	/// Loops at the ends.
	/// </summary>
	/// <returns>
	/// The vector3
	/// </returns>
	/// <param name='i'>
	/// Index.
	/// </param>
	Vector3 GetPoint( int i ) {
		return mPts[(i+mPts.Length)%mPts.Length];
	}

	void Start () {
	}
	
	void Update () {
	}
}
