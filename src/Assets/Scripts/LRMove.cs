/*
 * Sways the object on x around its start position, frozen while ball.bPause is set.
 */
using UnityEngine;

public class LRMove : MonoBehaviour
{
	public int move;
	private Transform trs;
	private Vector3 oldPos;
	private Vector3 curPos;
	float tm;

	void Start() {
		trs = transform;
		oldPos = trs.position;
	}

	void Update() {
		if (ball.bPause) {
			return;
		}

		tm += Time.deltaTime;
		// With move 2, x swings between +0.5 and −0.5, one cycle every π seconds.
		curPos.x = move*Mathf.Cos (tm*2)*0.25f;
		oldPos.z = trs.position.z;
		trs.position = oldPos+curPos;
	}
}
