/*
 * Combines several MeshFilters' meshes into one mesh on this object, drawn by an added
 * SkinnedMeshRenderer in which every source transform is a bone, so the parts still follow their
 * own transforms. A first pass sums the sizes of the arrays and a second fills them, then the
 * source MeshRenderers are hidden.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour
{
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start()
	{
		
	}
	
	void merge_meshes()
	{
		// With no filters assigned, it gathers every MeshFilter in the hierarchy, including one on
		// this object.
		if (meshFilters.Length == 0) 
		{
			Component[] tempComponents = transform.GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[tempComponents.Length];
			int index = 0;
			foreach (Component comp in tempComponents)
			{
				meshFilters[index++] = (MeshFilter)comp;
			}
		}
		
		int combinedVertices = 0;
		int combinedNormals = 0;
		int combinedUvs = 0;
		int combinedTris = 0;
		
		foreach (MeshFilter mf in meshFilters) 
		{
			combinedVertices += mf.mesh.vertices.Length;
			combinedNormals += mf.mesh.normals.Length;
			combinedTris += mf.mesh.triangles.Length;
			combinedUvs += mf.mesh.uv.Length;
			
			// Takes the material of the first filter whose object has a Renderer.
			if (material == null && mf.gameObject.GetComponent<Renderer>()) 
			{
				material = mf.gameObject.GetComponent<Renderer>().material;
			}
		}
		
		Vector3[] newVerts = new Vector3[combinedVertices];
		Vector3[] newNormals = new Vector3[combinedNormals];

		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bp = new Matrix4x4[meshFilters.Length];
		
		BoneWeight[] weights = new BoneWeight[combinedVertices];
		
		int[] newTris = new int[combinedTris];
		
		Vector2[] newUvs = new Vector2[combinedUvs];
		
		int j = 0;
		
		int b = 0;
		int g = 0;
		int u = 0;
		
		int i = 0;
		
		foreach (MeshFilter mf in meshFilters) 
		{
			foreach (int t in mf.mesh.triangles)
			{
				// Offsets indices by the vertices already copied; after a 24-vertex mesh, the next
				// mesh's index 0 becomes 24.
				newTris[j++] = t + b;
			}
			
			bones[i] = mf.transform;
			// With an identity bind pose and full weight on bone i, vertices stay in their
			// source's local space and move with that transform.
			bp[i] = Matrix4x4.identity;

			foreach (Vector3 v in mf.mesh.vertices)
			{
				weights[b].weight0 = 1.0f;
				weights[b].boneIndex0 = i;

				newVerts[b++] = v;
			}
			
			foreach (Vector3 v in mf.mesh.normals)
			{
				newNormals[g++] = v;
			}
			
			foreach (Vector2 v in mf.mesh.uv)
			{
				newUvs[u++] = v;
			}
			
			i++;
			
			MeshRenderer meshRenderer = mf.gameObject.GetComponent(typeof(MeshRenderer))  as MeshRenderer;
			
			if (meshRenderer)
			{
				meshRenderer.enabled = false;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = newVerts;
		mesh.normals = newNormals;
		mesh.boneWeights = weights;
		mesh.uv = newUvs;
		mesh.triangles = newTris;
		mesh.bindposes = bp;
		
		// An object holds one Renderer: a MeshRenderer of its own goes before the
		// SkinnedMeshRenderer is added.
		if (GetComponent<MeshRenderer>())
		{
			DestroyImmediate(GetComponent<MeshRenderer>());
		}
		
		// Combined mesh and bone list are assigned together, in the order of the filters.
		SkinnedMeshRenderer newSkinnedMeshRenderer = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		newSkinnedMeshRenderer.sharedMesh = mesh;
		newSkinnedMeshRenderer.bones = bones;
		GetComponent<Renderer>().material = material;
	}
}
