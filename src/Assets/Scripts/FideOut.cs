/*
 * Fades a UI Image out: Begin sets it to near-opaque white, holds 0.8 seconds, then lowers alpha
 * stepwise and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class FideOut : MonoBehaviour
{
	UnityEngine.UI.Image img; 
	Color32 colorDot = new Color32(255,255,255,250);//原本颜色  
	byte step =25;//淡入淡出 每次减少颜色值的单位大小  
	// Use this for initialization  
	void Start ()  
	{  
		img = transform.GetComponent<UnityEngine.UI.Image>();  
	}
	
	public void Begin() {

		StartCoroutine (_FideOut());
	}

	IEnumerator _FideOut()
	{  
		Color32 cr = colorDot;
		// Begin may run before Start has cached the Image, so fetch it here if needed.
		if (img == null) {
			img = transform.GetComponent<UnityEngine.UI.Image> ();  
		}
		img.color = cr;  
		yield return new WaitForSeconds(0.8f);
		// Ten steps of 25 take alpha from 250 to exactly 0 without wrapping the byte.
		for(byte i=1;i<11;i++)  
		{  
			cr.a-=step;  
			img.color = cr;  
			yield return new WaitForSeconds(0.05f);  
		}  
		gameObject.SetActive(false);  
	}  

}
