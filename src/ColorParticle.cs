/*
 * Particles that touch average their colors, so touching clusters drift toward one shared color.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ColorParticle : MonoBehaviour
{
	public Color currentColor = Color.white;
	public float bleedOffRate = 0.5f;
	public bool shouldMix = true;

	void OnCollisionStay2D(Collision2D coll)
	{
		if (shouldMix)
		{
			var particle = coll.gameObject.GetComponent<ColorParticle>();
			if (particle != null)
			{
				MergeColors(this, particle, bleedOffRate);
			}
		}
	}

	public void SetColor(Color color)
	{
		currentColor = color;
		GetComponent<SpriteRenderer>().color = currentColor;
	}

	public static void MergeColors(ColorParticle particle1, ColorParticle particle2, float bleedOff = 0.1f)
	{
		if (particle1.currentColor != particle2.currentColor)
		{
			// Each channel takes the mean, so red (1,0,0) and blue (0,0,1) both become
			// (0.5,0,0.5); the three-argument Color sets alpha to 1.
			Color newColor = new Color((particle1.currentColor.r + particle2.currentColor.r) * .5f, (particle1.currentColor.g + particle2.currentColor.g) * .5f, (particle1.currentColor.b + particle2.currentColor.b) * .5f);
			particle1.SetColor(newColor);
			particle2.SetColor(newColor);
		}
	}
}
