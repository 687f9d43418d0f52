/*
 * Builds once, in Start, the deck as a flat strip at height w = 0.3 with upward normals. Its edges
 * follow the same x = ±phi(1-phi) outline as the hull walls, from the bow point to phi = 0.8, in
 * 10 panels.
 */
using UnityEngine;

public class HullTopMesh : MonoBehaviour {
	// Use this for initialization
	private void Start () {
        MeshFilter m = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        m.mesh = mesh;

        float phi, x;
        int panels = 10;

        float s = .80f, w = 0.3f;
        Vector3[] vert = new Vector3[4 * panels + 8];
        Vector3[] norms = new Vector3[4 * panels + 8];
        Vector2[] uv = new Vector2[4 * panels + 8];
        int[] tri = new int[(panels * 12 + 6)];
        int k = 0, m0 = 0;

        for (int i = 0; i <= panels; i++)
        {
            phi = s * i / panels;
            x = -phi * (1 - phi) ;

            vert[k] = new Vector3(x, w, -phi);
            norms[k] = new Vector3(0, 1, 0);
            // u is 0 on the left edge and 1 on the right; v runs from 0 at the bow to 1 at the
            // stern.
            uv[k] = new Vector2(0, phi / s);

            vert[k + 1] = new Vector3(-x, w, -phi);
            norms[k + 1] = new Vector3(0, 1, 0);
            uv[k + 1] = new Vector2(1, phi / s);

            if (i < panels)
            {
                tri[m0] = k;
                tri[m0 + 1] = k + 1;
                tri[m0 + 2] = k + 2;

                tri[m0 + 3] = k + 3;
                tri[m0 + 4] = k + 2;
                tri[m0 + 5] = k + 1;

                m0 += 6;
            }
            k += 2;
        }

        mesh.vertices = vert;
        mesh.normals = norms;
        mesh.triangles = tri;
        mesh.uv = uv;
	}

	
	// Update is called once per frame
	private void Update () {
		
	}
}
