/*
 * Combines several meshes into one mesh drawn by a single SkinnedMeshRenderer on this object. Each
 * source MeshFilter becomes one bone with an identity bind pose and full weight on its own
 * vertices, so each merged part still follows its original transform. Start sizes the arrays in a
 * first pass, copies the data in a second pass while hiding the original MeshRenderers, then
 * builds the mesh and the renderer.
 */
using UnityEngine;

/// <summary>
/// Takes all of the meshes that are part of the object this script is attached to and groups them into a single mesh at runtime.
/// Uses less draw cycles.
/// </summary>
[AddComponentMenu("DarkTonic/Rendering/MeshMerger")]
public class MeshMerger : MonoBehaviour {
    public MeshFilter[] meshFilters;
    public Material material;

    // Use this for initialization
    void Start() {
        // When none are assigned in the Inspector, every MeshFilter on this object and its
        // children is used.
        if (meshFilters.Length == 0) {
            Component[] meshFilterComponents = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[meshFilterComponents.Length];
            int meshFilterIndex = 0;
            foreach (Component meshFilter in meshFilterComponents) {
                meshFilters[meshFilterIndex++] = (MeshFilter)meshFilter;
            }
        }
		int totalVerts = 0;
		int totalNormals = 0;
		int totalTris = 0;
        int totalUVs = 0;
		foreach (MeshFilter filter in meshFilters) {
			totalVerts += filter.mesh.vertices.Length;
			totalNormals += filter.mesh.normals.Length;
            totalTris += filter.mesh.triangles.Length;
            totalUVs += filter.mesh.uv.Length;
            // If no material was set, the first filter's renderer material is used for the whole
            // merged mesh.
            if (material == null) {
                material = filter.gameObject.renderer.material;
            }
		}
		
		Vector3[] vertices = new Vector3[totalVerts];
		Vector3[] normals = new Vector3[totalNormals];
		// One bone and one bind pose per source filter, indexed in the order of meshFilters.
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[totalVerts];
		int[] triangles = new int[totalTris];
        Vector2[] uvs = new Vector2[totalUVs];

		int previousTriangleCount = 0;
		int previousVertCount = 0;
		int previousNormalCount = 0;
		int previousUVCount = 0;
        int boneIndex = 0;
		foreach (MeshFilter filter in meshFilters) {
			foreach (int triangle in filter.mesh.triangles) {
				// Indices are shifted by the number of vertices already copied: if the first mesh
				// has 24 vertices, index 0 of the second mesh becomes 24. This loop must run
				// before the vertex loop below, which advances previousVertCount.
				triangles[previousTriangleCount] = triangle + previousVertCount;
                previousTriangleCount++;
			}

            bones[boneIndex] = filter.transform;
            bindPoses[boneIndex] = Matrix4x4.identity;

			foreach (Vector3 vertex in filter.mesh.vertices) {
				// Each vertex gets weight 1 on its own filter's transform; with an identity bind
				// pose, that transform places the vertex from its local coordinates.
				boneWeights[previousVertCount].weight0 = 1;
                boneWeights[previousVertCount].boneIndex0 = boneIndex;
				vertices[previousVertCount] = vertex;
				previousVertCount++;
			}
			foreach (Vector3 normal in filter.mesh.normals) {
				normals[previousNormalCount] = normal;
				previousNormalCount++;
			}
			foreach (Vector2 uv in filter.mesh.uv) {
				uvs[previousUVCount++] = uv;
			}
			boneIndex++;
			MeshRenderer renderer = filter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if (renderer) {
		  		// Hiding the originals stops each part from being drawn twice; their transforms
		  		// are still used as bones.
		  		renderer.enabled = false;
			}
		}
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = boneWeights;
        mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.bindposes = bindPoses;
		
		SkinnedMeshRenderer renderNew = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        renderNew.receiveShadows = false;
        renderNew.castShadows = false;
        renderNew.sharedMesh = mesh;
        renderNew.bones = bones;
        this.renderer.material = material;
    }
}
