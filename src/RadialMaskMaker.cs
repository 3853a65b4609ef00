/*
 * Builds a radial gradient texture at startup and puts it on the renderer's material. Awake
 * generates the mask before assigning it.
 */
using UnityEngine;


public class RadialMaskMaker : MonoBehaviour {

	[SerializeField] Texture2D mask;
	[SerializeField] MeshRenderer meshRenderer;
	public Vector2 dimensions = new Vector2 (512f, 512f);
	public Vector2 center = new Vector2 (0.5f, 0.3f);
	float maskThreshold = 2.0f;
	[SerializeField] Color startColor = Color.white;
	[SerializeField] Color endColor = Color.black;

	void Awake() {
		GenerateTexture ();
		meshRenderer.material.mainTexture = mask;
	}

	void GenerateTexture() {
		mask = new Texture2D ((int)dimensions.x, (int)dimensions.y, TextureFormat.RGBA32, true);
		mask.anisoLevel = 0;
		Vector2 inflectionPoint = new Vector2 (dimensions.x * center.x, dimensions.y * center.y);

		for(int y = 0; y < dimensions.y; y++) {
			for(int x = 0; x < dimensions.x; x++) {
				float distance = Vector2.Distance (inflectionPoint, new Vector2 (x, y));
				// At the inflection point alpha is 1 (startColor); 256 pixels away on a 512-wide
				// texture it reaches 0, and Lerp clamps farther pixels to endColor.
				float alpha = (0.5f - distance/dimensions.x) * maskThreshold;
				mask.SetPixel (x, y, Color.Lerp (endColor, startColor, alpha));
			}
		}
		mask.Apply ();
	}

}
