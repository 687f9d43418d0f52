/*
 * Builds once, in Start, the hull's two side walls and flat transom, all of height w. Each wall is
 * a strip of panels+1 bottom-top pairs following x = ±phi(1-phi), from the bow point at the origin
 * to phi = s along -z. A transom quad then closes the stern between the wall ends. With 3 panels
 * that is 8 + 8 + 4 = 20 vertices and 42 indices, exactly filling the arrays.
 */
using UnityEngine;

public class HullMesh : MonoBehaviour {
	// Use this for initialization
	private void Start () {
        MeshFilter m = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        m.mesh = mesh;

        float phi, x;
        int panels = 3;

        float s = .80f, w = 0.3f;
        Vector3[] vert = new Vector3[4 * panels + 8];
        Vector3[] norms = new Vector3[4 * panels + 8];
        Vector2[] uv = new Vector2[4 * panels + 8];
        int[] tri = new int[(panels * 12 + 6)];
        int k = 0, m0 = 0;

        // first we do the two outer strips
        for (int i = 0; i <= panels; i++)
        {
            phi = s * i/panels;
            // x is never positive on the left wall: phi 0.4 gives -0.24 and phi 0.8 gives -0.16.
            x = phi * (phi - 1) ;

            vert[k] = new Vector3(x, 0, -phi);
            norms[k] = new Vector3(-1, 0, 0);
            uv[k] = new Vector2((float)i/panels, 1);

            vert[k + 1] = new Vector3(x, w, -phi);
            norms[k + 1] = new Vector3(-1, 0, 0);
            uv[k + 1] = new Vector2((float)i / panels, 0);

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
        //...and here the right-side strips 

        for (int i = 0; i <= panels; i++)
        {
            phi = s * i / panels;
            x = phi * (1 - phi) ;

            vert[k] = new Vector3(x, 0, -phi);
            norms[k] = new Vector3(1, 0, 0);
            uv[k] = new Vector2((float)i/ panels, 0);

            vert[k + 1] = new Vector3(x, w, -phi);
            norms[k + 1] = new Vector3(1, 0, 0);
            uv[k + 1] = new Vector2((float)i / panels, 1);

            if (i < panels)
            {
                // Vertex order is mirrored from the left wall, to match the mirrored wall and its
                // +x normals.
                tri[m0] = k;
                tri[m0 + 1] = k+2;
                tri[m0 + 2] = k+1;

                tri[m0 + 3] = k + 1;
                tri[m0 + 4] = k + 2;
                tri[m0 + 5] = k + 3;

                m0 += 6;
            }
            k += 2;
        }

        // ... back to the left:

        phi = s;
        x = -phi * (1 - phi);
        vert[k] = new Vector3(x, 0, -phi); 
        norms[k] = new Vector3(0, 0, -1);
        uv[k] = new Vector2(0, 1);

        vert[k + 1] = new Vector3(x, w, -phi);
        norms[k + 1] = new Vector3(0, 0, -1);
        uv[k + 1] = new Vector2(0, 0);

        k += 2;

        x = -x;

        vert[k] = new Vector3(x, 0, -phi);
        norms[k] = new Vector3(0, 0, -1);
        uv[k] = new Vector2(1, 1);

        vert[k + 1] = new Vector3(x, w, -phi);
        norms[k + 1] = new Vector3(0, 0, -1);
        uv[k + 1] = new Vector2(1, 0);

        // k steps back to the first transom vertex, so the quad indexes k..k+3: the bottom-top
        // pair at x = -0.16, then the pair at +0.16.
        k -= 2;

        tri[m0] = k;
        tri[m0 + 1] = k + 1;
        tri[m0 + 2] = k + 2;

        tri[m0 + 3] = k + 3;
        tri[m0 + 4] = k + 2;
        tri[m0 + 5] = k + 1;

        mesh.vertices = vert;
        mesh.normals = norms;
        mesh.triangles = tri;
        mesh.uv = uv;
    }

	// Update is called once per frame
	private void Update () {
		
	}
}
