/*
 * Plays a two-layer flipbook on each hit: both renderers start hidden, BeHit shows them, swaps
 * textures every 0.01 seconds, then hides them once tex is exhausted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class animCircle : MonoBehaviour {
	public Texture[] tex;
	public Texture[] tex2;
	MeshRenderer render;
	MeshRenderer render2;
	int count;
	int count2;
	// Use this for initialization
	void Start () {
		render=transform.GetComponent<MeshRenderer>();
		render.enabled=false;
		render2=transform.FindChild("anim2").GetComponent<MeshRenderer>();
		render2.enabled=false;
		count=tex.Length;
		count2=tex2.Length;
	}
	
	public void BeHit () {
		StartCoroutine(show());
	}
	IEnumerator show (){
		render.enabled=true;
		render2.enabled=true;
		for (int i=0;i<count;i++){
			render.material.mainTexture=tex[i];
			// The frame count comes from tex alone, so a shorter tex2 freezes on its last frame
			// but stays visible until tex ends.
			if (i<count2){
				render2.material.mainTexture=tex2[i];
			}
			yield return new WaitForSeconds(0.01f);
		}
		render.enabled=false;
		render2.enabled=false;
	}
}
