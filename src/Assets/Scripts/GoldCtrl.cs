/*
 * Hides this object when hit and starts Boom.boom at its position.
 */
using UnityEngine;

public class GoldCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void BeHit() {
		this.gameObject.SetActive (false);
		Boom.boom.Begin (transform.position, true);
	}
}
