using UnityEngine;

[System.Serializable]
public class SinusCurveModifier : MonoBehaviour
{
	public float scale; // hight
	public float speed;
	private Vector3[] baseHeight; 

    public SinusCurveModifier ()
	{
		scale = 10;
		speed = 1;
	}

	public virtual void  Update ()
	{
		//for this sinus creation we want to edit mesh and normals
		Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;

		// The first frame's vertices are cached, so every wave is computed from the untouched
		// shape rather than piling onto earlier offsets.
		if (baseHeight == null) baseHeight = mesh.vertices; //before create the new vertex surely we will need to take the previous one, then assign the new one

		Vector3[] vertices = new Vector3[baseHeight.Length]; //the gameobject will receive a set of vertices which will define a set of triangles

		for (int i = 0; i < vertices.Length; i++)
		{
			//time, x, y and z of the base vertex offset the sine, so the curves interact with each other and move over time
			Vector3 vertex  = baseHeight[i];
			// Only y moves, by at most scale (default 10) either way; the position sum shifts the
			// phase per vertex.
			vertex.y += Mathf.Sin(Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
			vertices[i] = vertex;
		}

		mesh.vertices = vertices;
		// Normals are rebuilt so lighting follows the displaced surface.
		mesh.RecalculateNormals();
	}
}
