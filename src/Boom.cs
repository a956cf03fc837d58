/*
 * Plays short burst effects from pooled fragment cubes. Start clones the child named Cube into 16
 * gold and 60 ball fragments, gives each a random rotation and an upward drift vector, and hides
 * them. Begin moves this object to the hit point and starts one of two coroutines. Each coroutine
 * resets its fragments to the centre, scales them at random, pushes them outward over ten timed
 * steps and hides them again. The ball burst also shakes the main camera and then calls
 * DayCtrl.Break.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boom : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to reach Start; later instances leave it unchanged, and it is null
    /// until then.
    /// </summary>
    public static Boom boom = null;
    public static Boom GetBoom()
    {
        return boom;
    }

    public Material matGold;
    public Material matBall;
    GameObject prefab;
    const int partNumGold  = 16;
    const int partNumBall = 60;
    //碎片
    GameObject[] objPartGold  = new GameObject[partNumGold];
    //方向
    Vector3[] dirGold = new Vector3[partNumGold];
    //颜色
    MeshRenderer[] meshPartGold = new MeshRenderer[partNumGold];
    //碎片
    GameObject[] objPartBall = new GameObject[partNumBall];
    //方向
    Vector3[] dirBall = new Vector3[partNumBall];
    //颜色
    MeshRenderer[] meshPartBall = new MeshRenderer[partNumBall];
    //tempColor
    Color32 colGold;
    Color32 colBall;

    // Use this for initialization
    void Start () {
        if (boom == null)
            boom = this;
        //配置常量池
        prefab = transform.FindChild("Cube").gameObject;
        // The clones share the Cube's parent, this transform, so moving this object in Begin
        // carries the whole pool with it.
        Transform tmpTrs = prefab.transform.parent;
        for (int i = 0; i < partNumGold; i++)
        {
            objPartGold[i] = Instantiate(prefab);
            objPartGold[i].transform.SetParent(tmpTrs);
            objPartGold[i].transform.localRotation = Random.rotation;
            // Drift vectors lie inside a sphere of radius 0.1; only y is flipped here, so gold
            // pieces never drift downward in local space.
            dirGold[i] = Random.insideUnitSphere * 0.1f;
            if (dirGold[i].y < 0)
                dirGold[i].y = -dirGold[i].y;

            meshPartGold[i] = objPartGold[i].GetComponent<MeshRenderer>();
            objPartGold[i].SetActive(false);
        }

        for (int i = 0; i < partNumBall; i++)
        {
            objPartBall[i] = Instantiate(prefab);
            objPartBall[i].transform.SetParent(tmpTrs);
            objPartBall[i].transform.localRotation = Random.rotation;
            dirBall[i] = Random.insideUnitSphere * 0.1f;
            // Here the whole vector is negated when y is negative, which makes y positive and
            // mirrors x and z as well.
            if (dirBall[i].y < 0)
                dirBall[i] = -dirBall[i];

            meshPartBall[i] = objPartBall[i].GetComponent<MeshRenderer>();
            objPartBall[i].SetActive(false);
        }
        // The template is hidden only after every clone is made, so it never shows in a burst.
        prefab.SetActive(false);
    }

    public void Begin(Vector3 pos, bool bIsGold = true)
    {
        transform.position = pos;
        //记录颜色  
        colGold = matGold.color;
        colBall = matBall.color;

        // Each call starts a new coroutine; a second call before the first ends moves the same
        // pooled fragments in both.
        if (bIsGold)
            StartCoroutine(BoomGold());
        else
            StartCoroutine(BoomBall());
    }
    IEnumerator BoomGold()
    {
        float zoom = 0.2f;
        for (int i = 0; i < partNumGold; i++)
        {
            objPartGold[i].SetActive(true);
            objPartGold[i].transform.localPosition = Vector3.zero;
            meshPartGold[i].material = matGold;
            zoom = Random.Range(0.04f, 0.06f);
            objPartGold[i].transform.localScale = new Vector3(zoom, zoom, zoom);
        }

        // Translate works in each fragment's own randomly rotated space, and the step shrinks each
        // round: (30 - j) * 0.02 gives 0.6 times the drift vector at j = 0 and 0.42 at j = 9.
        for (int j = 0; j < 10; j++)
        {
             for (int i = 0; i < partNumGold; i++)
             {
                 objPartGold[i].transform.Translate(dirGold[i] * (30 - j) * 0.02f);
             }
             yield return new WaitForSeconds(0.014f);
        }

        for (int i = 0; i < partNumGold; i++)
            objPartGold[i].SetActive(false);
    }

    IEnumerator BoomBall()
    {
        float zoom = 0.2f;
        for (int i = 0; i < partNumBall; i++)
        {
            objPartBall[i].SetActive(true);
            objPartBall[i].transform.localPosition = Vector3.zero;
            meshPartBall[i].material = matBall;
            zoom = Random.Range(0.02f, 0.05f);
            objPartBall[i].transform.localScale = new Vector3(zoom, zoom, zoom);
        }

        for (int j = 0; j < 10; j++)
        {
            // Mathf.Sin takes radians; the amplitude 0.08 * (10 - j) falls from 0.8 at j = 0 to
            // 0.08 at j = 9, and each step adds to the camera's current x.
            Camera.main.transform.position += new Vector3(Mathf.Sin((j + 1) * 72) * 0.08f * (10 - j),0,0);

            for (int i = 0; i < partNumBall; i++)
            {
                // (40 - j) * 0.025 runs from 1.0 down to 0.775, so ball fragments travel farther
                // per step than gold ones.
                objPartBall[i].transform.Translate(dirBall[i] * (40 - j) * 0.025f);
            }
            yield return new WaitForSeconds(0.016f);
        }

        for (int i = 0; i < partNumBall; i++)
            objPartBall[i].SetActive(false);

        // Only the ball burst reports back; Break shows the continue or replay buttons one second
        // later.
        DayCtrl.GetUICtrl().Break();
    }
}
