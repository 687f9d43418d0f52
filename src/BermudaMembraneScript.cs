/*
 * Builds a mainsail as a fan of triangles around a tack vertex at the origin, plus a second
 * back-facing fan, and reshapes it every frame from the boom's yaw. updateMesh deforms a fresh
 * clone of the rest vertices in leechVertices0. updateTwist and liftBoom then read the clew back
 * from the mesh to yaw this object and tilt boomLiftRotationEmpty, so they must run after
 * updateMesh.
 */
using UnityEngine;

/* controls the mainsail geometry
 */

public class BermudaMembraneScript : MonoBehaviour {
	
	public float footLength = 0.64f;
	public float luffLength = 1.45f;

	public int panels;
	public float tensionFactor;
	
	public Transform boomTrimTransform;
	public Transform boomLiftRotationEmpty;
	
	public float twist;

	// private
	
	private Vector3[] leechVertices0;
	private int[] tri;
    private int[] triP;

	private Mesh mesh;

	// Use this for initialization
	private void Start () {
		// These overwrite any Inspector values before the mesh is built.
		footLength = 0.7f;
		luffLength = 1.45f;
		panels = 8;
		tensionFactor = 9f;
		
		initMesh ();
	}
	
	// Update is called once per frame
	private void Update () {
		updateMesh ();
		updateTwist ();
	}

	
	private void updateMesh () {
		Vector3 angles = boomTrimTransform.localEulerAngles;
		float boomSine = Mathf.Sin(Mathf.Deg2Rad*angles.y);
		bool leftBoom = (boomSine > 0) ;
		// Degrees per hinge, and even in the boom's sine, so either side twists alike:
		// tensionFactor 9 with the boom at 90 degrees gives 9, and on the centre line it gives 0.
		float twistAngle = tensionFactor * boomSine * boomSine; 
		Vector3[] vertices = (Vector3[])leechVertices0.Clone();
		Vector3 rotationAxis;
		Quaternion rotation;
		// Each leech line through vertices[i] acts as a hinge. Every point beyond it, in both
		// front and back copies, turns about it, so outer points add up the turns of all inner
		// hinges.
		for(int i = 2; i <= panels; i++){
			rotationAxis = vertices[i];
			rotation = Quaternion.AngleAxis(twistAngle, rotationAxis);
			for(int j = i+1; j <= panels+1; j++){
				vertices[j] = rotation * vertices[j];
				vertices[panels+2+j] = vertices[j];
			}
		}
		if(leftBoom){
			for(int i = 0; i < 2*panels+4; i++){
				vertices[i].z = -vertices[i].z;
			}
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateNormals ();
	}
	
	private void updateTwist () {
		Vector3 boomTip = mesh.vertices [2 * panels + 3];
		twist = Mathf.Rad2Deg * Mathf.Acos (Vector3.Dot (boomTip.normalized, new Vector3 (1, 0, 0)));
		if (boomTip.z < 0) twist *= -1;
		transform.localEulerAngles = new Vector3 (0, twist, 0);
		
		liftBoom ();
	}

	private void liftBoom () {
		Vector3 tip0 = mesh.vertices[2*panels+3];
		float rotAngle = Mathf.Rad2Deg*Mathf.Asin(tip0.y/footLength);		
		boomLiftRotationEmpty.localEulerAngles = new Vector3(
			boomLiftRotationEmpty.localEulerAngles.x, boomLiftRotationEmpty.localEulerAngles.y, rotAngle);
	}

	private void initMesh()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		mesh = new Mesh();
		meshFilter.mesh = mesh;

		// Leech points lie at equal angles from the luff (y) to the foot (x). Rays steeper than
		// phiIntersect meet y = luffLength, the rest meet x = footLength. With 8 panels, i = 2
		// gives (0.60, 1.45), i = 3 gives (0.70, 1.05), and i = panels gives the clew near (0.70,
		// 0).
		float phi0 = (0.5f * Mathf.PI)/panels;
		float phiIntersect = Mathf.Atan(footLength/luffLength);

		// initialise leech vertex array

		leechVertices0 = new Vector3[2*panels +4];

		leechVertices0[0] = Vector3.zero;
		leechVertices0[panels+2] = Vector3.zero; 

		float phi, x, y;

		for(int i = 0; i <= panels; i++){
			phi = i*phi0;
			if(phi < phiIntersect){
				y = luffLength;
				x = Mathf.Tan(phi)*y;
			}else{
				x = footLength;
				y = x/Mathf.Tan(phi);
			}

			leechVertices0[i+1]= new Vector3 (x,y,0);
			leechVertices0[panels+2+i+1]= new Vector3 (x,y,0);
		}

		mesh.vertices = leechVertices0;

		Vector2[] uv = new Vector2[2*panels+4];
		for(int i = 0; i < 2*panels+4; i++){
			uv[i] = new Vector2(leechVertices0[i].x/footLength,
				leechVertices0[i].y/luffLength);
		}
		mesh.uv = uv;


		// initialise triangle array

		tri = new int[6*panels];
        triP = new int[6 * panels];
        int j = 0;
		for(int i = 0; i < panels; i++){
			tri[j] = 0;
			tri[j+2] = i+1;
			tri[j+1] = i+2;

            triP[j] = 0;
            triP[j + 2] = i + 2;
            triP[j + 1] = i + 1;

            j+=3;
		}
		for(int i = panels+2; i < 2*panels+2; i++){
			tri[j] = panels+2;
			tri[j + 2] = i+2;
			tri[j + 1] = i+1;

            triP[j] = panels+2;
            triP[j + 2] = i + 1;
            triP[j + 1] = i+2 ;


            j += 3;
		}
		
		mesh.triangles = tri;

    }

}
