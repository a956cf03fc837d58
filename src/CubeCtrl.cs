/*
 * Drives one cube's per-physics-step visuals: its material color fades toward a target, and its
 * position either eases back to oldPos or swings sideways. ChangeColor restarts the fade by
 * zeroing count. ChangeGray sets the color at once and pushes count past the fade window. style
 * chooses the motion: -2 skips it, -1 returns to oldPos and then becomes 0, and other values swing
 * on x while move is nonzero.
 */
using UnityEngine;

public class CubeCtrl : MonoBehaviour {
    public DotCtrl dotCtrl;
    public Transform shadow;
    public GoldCtrl goldCtrl;
    public waveCtrl waveCtrl;
    public bool bBlank;
    public int style = -2;
    float delayTime = 0.5f;
    Transform trs;
    MeshRenderer render;
    Color32 colorTmp;
    Color32 colorPinTmp;
    public int move;
    public Vector3 oldPos;
    Vector3 curPos;
    float tm = 0;
    byte byTmp;
    int count;
    public GameObject[] pins;
    bool bHidePins;
    void Awake()
    {
        trs = transform;
        render = transform.GetComponent<MeshRenderer>();
    }

    void FixedUpdate()
    {
        count++;
        // count is 1 on the first step after ChangeColor, so the 10% lerp runs for 89 steps and
        // then stops.
        if(count < 90)
        render.material.color = Color32.Lerp(render.material.color, colorTmp, 0.1f);

        if (style == -2)
            return;
        //正常暗红复活
        if (style == -1)
        {
            tm += Time.fixedDeltaTime;
            // Eases 20% of the remaining distance each step for delayTime seconds, then snaps
            // exactly and resets tm for the swing.
            if (tm < delayTime)
            {
                trs.localPosition = Vector3.Lerp(trs.localPosition, oldPos, 0.2f);
            }
            else
            {
                trs.localPosition = oldPos;
                tm = 0;
                style = 0;
            }
        }
		else if (move != 0)
        {
            tm += Time.fixedDeltaTime;
            // For example, move 1 at tm 0 gives x = -0.4, so the swing spans ±0.4×|move| around
            // oldPos.
            curPos.x = -move * Mathf.Cos(tm * 2.2f) * 0.4f;
            // curPos only ever sets x, so copying the current z leaves z movement untouched.
            oldPos.z = trs.position.z;

            trs.position = oldPos + curPos;
        }
       
    }

    public void ChangeColor(Color32 color)
    {
        colorTmp = color;

        count = 0;
    }
    public void ChangeGray(Color32 color)
    {
        render.material.color = color;
        // 100 is already past the 90 cutoff, so FixedUpdate won't fade this gray back toward
        // colorTmp.
        count = 100;
    }

    public void StopMove()
    {
        move = 0;
        Vector3 pos = trs.localPosition;
        pos.x = 0;
        trs.localPosition = pos;
    }

    public void HidePins()
    {
        bHidePins = true;
        for(int i= 0; i < pins.Length;i++)
        pins[i].SetActive(false);
    }

    public void ShowPins()
    {
        // Only reactivates pins that HidePins turned off.
        if (bHidePins)
        {
            bHidePins = false;
            for (int i = 0; i < pins.Length; i++)
                pins[i].SetActive(true);
        }
    }
}
