/*
 * Builds once, in Start, a flat upward-facing strip just above the 0.3 wall height. The strip
 * narrows along -z between phi 0.3 and 0.7.
 */
using UnityEngine;

public class HullInterior : MonoBehaviour {
	// Use this for initialization

    private void Start()
    {
        float epsilon = 0.08f;
        MeshFilter m = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        m.mesh = mesh;
        float phi, x;
        int panels = 3;

        float s = 0.7f, phi0 = 0.3f, y = 0.3f + 0.005f;
        Vector3[] vert = new Vector3[4 * panels + 8];
        Vector3[] norms = new Vector3[4 * panels + 8];
        Vector2[] uv = new Vector2[4 * panels + 8];
        int[] tri = new int[(panels * 12 + 6)];
        int k = 0, m0 = 0;

        for (int i = 0; i <= panels; i++)
        {
            phi = phi0 + (s - phi0) * i / panels;
            // Half-width follows the hull parabola pulled in by epsilon: phi 0.3 and 0.7 give x =
            // -0.13, and phi 0.5 gives -0.17. Vertex k sits at x and k+1 at -x.
            x = phi * (phi - 1) + epsilon;

            vert[k] = new Vector3(x, y, -phi);
            norms[k] = new Vector3(0 , 1, 0);
            uv[k] = new Vector2(0, phi/s);

            vert[k +1] = new Vector3(-x, y, -phi);
            norms[k + 1] = new Vector3(0, 1, 0);
            uv[k + 1] = new Vector2(1, phi / s);

            if (i<panels)
            {
                // Each step adds two triangles joining this left-right pair to the next pair.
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
