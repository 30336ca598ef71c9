using UnityEngine;

public class LightParam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// This is rebuilt every frame so the matrix follows this transform. The transform is
		// applied first, then the scale by 2, then the 80x80 orthographic box.
		var camP = Matrix4x4.Ortho(-40, 40, -40, 40, 0.1f, 500);
		var camPS = Matrix4x4.Scale( new Vector3( 2,2,2 ));
		Shader.SetGlobalMatrix ("_LightMatrixe0", camP*camPS*transform.localToWorldMatrix);
	}
}
