/*
 * Base for rune visual effects: subclasses override PlayEffect and work with the sprite renderer
 * given through SetRuneSprite or the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuneEffect : MonoBehaviour
{
	public List<ParticleSystem> particleSystems;

	[SerializeField]
	protected SpriteRenderer sprite;

	public RuneEffect()
	{

	}

	public virtual void PlayEffect()
	{
	}

	public virtual void SetRuneSprite(SpriteRenderer renderer)
	{
		sprite = renderer;
	}
}
