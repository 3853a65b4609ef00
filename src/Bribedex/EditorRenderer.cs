/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

namespace Bribedex
{
	public class EditorRenderer : MonoBehaviour
	{
		void Start ()
		{
		}
		
		void Update ()
		{
		}
	}
}
