/*
 * Makes this camera cull CoverBoxes-layer objects beyond CoverObjects units, while zero entries
 * leave other layers at the far plane.
 */
using UnityEngine;

public class LayerDistance : MonoBehaviour {

	public float CoverObjects = 30;
	void Start () {
		Camera cam = GetComponent<Camera>();
		
		float[] distances = new float[32];
		distances[LayerMask.NameToLayer("CoverBoxes")] = CoverObjects;

		cam.layerCullDistances = distances;
	}
	

}
