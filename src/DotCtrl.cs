/*
 * Shows a dot, and on a hit hides it while the child "num" plays an 11-frame texture sequence.
 * BeHit picks the set by number. Start caches the sets from ball.GetBallCtrl(). Reset restores the
 * dot.
 */
using UnityEngine;
using System.Collections;

public class DotCtrl : MonoBehaviour {
   MeshRenderer render;
   MeshRenderer renderNum;
   Texture[] num1;
    Texture[] num2;
    Texture[] num3;
    Texture[] num4;
    Texture[] num5;
    Texture[] num;
    byte step;
    Color32 colorDot = new Color32(255,255,255,160);
    void Start()
    {
        render = GetComponent<MeshRenderer>();
        num1 = ball.GetBallCtrl().texNum1;
        num2 = ball.GetBallCtrl().texNum2;
        num3 = ball.GetBallCtrl().texNum3;
        num4 = ball.GetBallCtrl().texNum4;
        num5 = ball.GetBallCtrl().texNum5;
        renderNum = transform.FindChild("num").GetComponent<MeshRenderer>();
        render.material.color = colorDot;
        renderNum.gameObject.SetActive(false);
    }
    public void	Reset()
    {
        // Reset may run before Start has cached render.
        if (render == null)
            return;
        render.enabled = true;
        renderNum.gameObject.SetActive(false);
    }
    public void	BeHit(int _num)
    {
        if (_num == 1)
        {
            num = num1;
        }
        else if (_num == 2)
        {
            num = num2;
        }else if (_num == 3)
        {
            num = num3;
        }else if (_num == 4)
        {
            num = num4;
        }else
        {
            num = num5;
        }

       StartCoroutine(show());
    }

    IEnumerator show()
    {
        // The dot stays hidden after this coroutine ends; only Reset re-enables it.
        render.enabled = false;
        renderNum.gameObject.SetActive(true);
        // At 0.05 s per frame this takes about 0.55 s, and each set needs at least 11 textures.
        for (byte i = 0; i < 11; i++)
        {
            renderNum.material.mainTexture = num[i];
            yield return new WaitForSeconds(0.05f);

            if (ball.bPause)
                break;
        }

        renderNum.gameObject.SetActive(false);
    }
}
