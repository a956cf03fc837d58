/*
 * Plays a short texture animation on this mesh when hit. The renderer is hidden from Start onward,
 * cycles through ball's texListWave at 0.03-second intervals, and then hides again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class waveCtrl : MonoBehaviour {

	 MeshRenderer render;
	 Texture[] texList;
	 Text txtAdd;

	// Use this for initialization
	void Start () {
		render = GetComponent<MeshRenderer> ();
		render.enabled = false;
	}

	public void BeHit() {
		StartCoroutine (show ());
	}

	IEnumerator show() {
		if (texList == null) {
			// Fetched on the first hit only and reused afterward.
			texList = ball.GetBallCtrl ().texListWave;
		}
		render.enabled = true;
		for (byte i = 0; i < texList.Length; i++) {
			render.material.mainTexture = texList [i];
			yield return new WaitForSeconds (0.03f);
			// Checked after each wait, so pausing ends the animation and hides the mesh.
			if (ball.bPause) {
				break;
			}
		}
		render.enabled = false;
	}
}
