/*
 * Plays all child particle systems, gathered in Start, when ShowHappy is called.
 */
using UnityEngine;

public class PartHappy : MonoBehaviour
{
	ParticleSystem[] parts;

	void Start()
	{
		parts = transform.GetComponentsInChildren<ParticleSystem> ();
	}

	public void ShowHappy(){
		for (int i = 0; i < parts.Length; i++) {
			parts [i].Play ();
		}
	}
}
