using UnityEngine;

public class JibMembraneScript : MonoBehaviour {
	
	/* controls the jib geometry
	 */

    public float luffLength = 1.5f;
    public float luffPerpLength = 0.7f;
    public float sigma = 0.3f;  // distance of foot "aft" of the mast (as fraction of luffLength)

	public int panels;
	public float tensionFactor;
	public Transform boomTrimTransform;

	private Vector3[] meshVertices0;
	private int[] tri;
	private Mesh mesh;
	
	// Use this for initialization
	private void Start () {
		// These overwrite the field initialisers and inspector values before initMesh.
		luffLength = 1.1f;
		luffPerpLength = 0.36f;
        sigma = 0.09f;
		panels = 4;
		tensionFactor = 10f;
		
		initMesh ();
	}
	
	// Update is called once per frame
	private void Update () {
		updateMesh ();
		cframAdjust ();
	}

	private void updateMesh () {
		Vector3 angles = boomTrimTransform.localEulerAngles;
		float boomSine = Mathf.Sin(Mathf.Deg2Rad*angles.y);
		bool rightBoom = (boomSine > 0);
		float twistAngle = tensionFactor * boomSine * boomSine; 
		Vector3[] vertices = (Vector3[])meshVertices0.Clone();
		Quaternion rotation = Quaternion.AngleAxis(twistAngle, Vector3.down);
		for(int i = 0; i <= panels; i++){
			// Pair p turns p times about the vertical axis, ending p*twistAngle round. With
			// boomSine=1 and 4 panels the clew pair turns 40 degrees.
			for(int j = 2*i+2; j <= 2*panels+1; j++){
				vertices[j] = rotation * vertices[j];
				vertices[2*panels+j+2] = vertices[j];
			}
		}
		if(!rightBoom){
			for(int i = 0; i < 4*panels+4; i++){
				vertices[i].z = -vertices[i].z;
			}
		}
		
		// Below 3 degrees (|boomSine| under about 0.55) the inner vertices flutter with amplitude
		// 0.08*boomSine. That is zero on the centre line, and the luff and clew pairs stay still.
		if (twistAngle < 3) {
			for (int i = 2; i < 2*panels; i++) {
				vertices[i].z += 0.08f * boomSine * Mathf.Sin(15*Time.time);
				vertices[2*panels + i + 2].z = vertices[i].z;
			}
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals ();
	}

	private void cframAdjust () {
		// adjust such that foot is parallel with the centre (x=0) line
		Vector3 tip0 = mesh.vertices[2*panels];
		// Turning about the vertical keeps the clew luffPerpLength from it, so -z/luffPerpLength
		// stays within Acos's range.
		float rotAngle = Mathf.Rad2Deg*Mathf.Acos(-tip0.z/luffPerpLength);	
		transform.localEulerAngles = new Vector3(0, rotAngle, 0);
	}

	private void initMesh () {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		mesh = new Mesh ();
		meshFilter.mesh = mesh;
		
		float x0 = 0;
		float y0 = 0;
		float y1 = luffLength;
		// The foot rises and the luff drops until both meet at the clew (luffPerpLength,
		// sigma*luffLength), which is (0.36, 0.099) here.
		float deltaX = luffPerpLength/panels;
		float deltaY = sigma*luffLength/panels;
        float deltaY1 = (1 - sigma) * luffLength / panels;
		
		// initialise mesh vertex array
		meshVertices0 = new Vector3[4*panels+4];
		Vector2[] uv = new Vector2[4*panels+4];
		for(int i = 0; i <= panels; i++){
			meshVertices0[2*i] = new Vector3(x0,y0,0);
			meshVertices0[2*i+1] = new Vector3(x0,y1,0);
			meshVertices0[2*i+2*panels+2] = new Vector3(x0,y0,0);
			meshVertices0[2*i+1+2*panels+2] = new Vector3(x0,y1,0);

			uv[2*i] = new Vector2(x0/luffPerpLength, 0);
			// v runs from -1 at the luff to 0 at the clew.
			uv[2*i+1] = new Vector2(x0/luffPerpLength, (y0-y1)/luffLength); 
			uv[2*i+2*panels+2] = new Vector2(x0/luffPerpLength, 0);
			uv[2*i+1+2*panels+2] = new Vector2(x0/luffPerpLength, (y0-y1)/luffLength);

			x0 += deltaX;
			y0 += deltaY;
			y1 -= deltaY1;

		}
		mesh.vertices = meshVertices0;
		mesh.uv = uv;

		// initialise triangle array
		tri = new int[12*panels];
		int j = 0;
		for(int i = 0; i < panels; i++){
			tri[j] = 2*i;
			tri[j+1] = 2*i + 1;
			tri[j+2] = 2*i +3;
			tri[j+3] = 2*i;
			tri[j+4] = 2*i +3;
			tri[j+5] = 2*i +2;
			j = j + 6;
		}
		int l;
		for(int i = 0; i < panels; i++){
			l = 2*i + 2*panels+2;
			tri[j] = l;
			tri[j+1] = l+3;
			tri[j+2] = l+1;
			tri[j+3] = l;
			tri[j+4] = l+2;
			tri[j+5] = l+3;
			j = j + 6;
		}

		mesh.triangles = tri;
	}
}
