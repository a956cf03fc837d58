/*
 * Runs the HUD and round flow of the ball game. Start finds Canvas children by path, wires the
 * buttons, restores gold, best, current score and the day or night theme from PlayerPrefs, and
 * hides everything for later phases. The ball code and Boom call in through the static UICtrl to
 * add score, gold and hit marks, show praise pop-ups and end a round. Break and ShowFinish then
 * use Invoke to show the continue and replay buttons or reload the level1 scene, with saved keys
 * carrying level, score and theme across reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayCtrl : MonoBehaviour {
    public static DayCtrl UICtrl;
    /// <summary>
    /// Static, so it outlives scene reloads: only the first load of a session shows the title and
    /// help text, and later loads show the big level label instead.
    /// </summary>
    static bool bShowLogo = true;
    bool bNight;
    GameObject day, night;
    Button daySwitch;
    Button nightSwitch;
    Button BtContinue;
    Button BtReplayLevel;
    Image[] curScore;
    Image[] curScoreDay;
    Image[] curScoreNight;
    public Sprite[] spriteDay;
    public Sprite[] spriteNight;
    public Sprite[] mask;
    public Sprite[] spriteCongrate;
    Image imgMask;
    Color colorDay = new Color(0.9f, 0.9f, 0.9f);
    Color colorNight = new Color(0.18359375f, 0.23046875f, 0.31640625f);
    GameObject lineDay, lineNight;
    GameObject handDay, handNight;
    bool bFirst = true;
    GameObject titleDay, titleNight;
    //结束
    GameObject finish;
    Image imgFinish;
    /// <summary>
    /// Index of the last congratulation sprite, kept so ShowFinish does not repeat it.
    /// </summary>
    int tmp;
    //文本显示
    Text txtGold;
    Text txtScore;
    /// <summary>
    /// Static, yet Start overwrites it with the saved CurScore every time the scene loads.
    /// </summary>
    static int score;
    /// <summary>
    /// Score when the current level began, restored by OnBtReplayLevel.
    /// </summary>
    static int levelStartScore;
    Text txtBest;
    Text txtLevel;
    Text txtPersent;
    Text txtPer;
    Text txtLevelBig;
    Text txtHelp;
    GameObject bestDay,bestNight;
    int gold;
    int best;
    int hit;

    Vector3 curPos = Vector3.zero;
    Vector3 oldPos;
    float moveWidth;
    float tm;
    //复活
    Button btReplayDay;
    Button btReplayNight;


    /// <summary>
    /// Two variants each for good and perfect praise; ShowGood and ShowPrefect pick one at random.
    /// </summary>
    FideOut[] good = new FideOut[2];
    FideOut[] prefect = new FideOut[2];
    FideOut goal;
      
    public static DayCtrl GetUICtrl()
    {
        return UICtrl;
    }
    // Use this for initialization
    void Start () {
        // The first instance becomes the shared controller; later ones do not replace it.
        if (UICtrl == null)
            UICtrl = this;

        // GameObject.Find returns null for missing or inactive objects, and the chained
        // GetComponent then throws, so all lookups come before the SetActive(false) calls further
        // down.
        imgMask = GameObject.Find("Canvas/mask").GetComponent<Image>();
        goal = GameObject.Find("Canvas/ImgGoal").GetComponent<FideOut>();
        good[0] = GameObject.Find("Canvas/ImgGood").GetComponent<FideOut>();
        good[1] = GameObject.Find("Canvas/ImgNice").GetComponent<FideOut>();
        prefect[0] = GameObject.Find("Canvas/ImgPerfect").GetComponent<FideOut>();
        prefect[1] = GameObject.Find("Canvas/ImgAmaze").GetComponent<FideOut>();
        btReplayDay = GameObject.Find("Canvas/Day/BtReplay").GetComponent<Button>();
        btReplayDay.onClick.AddListener(() => { OnBtReplay(); });
        btReplayNight = GameObject.Find("Canvas/Night/BtReplay").GetComponent<Button>();
        btReplayNight.onClick.AddListener(() => { OnBtReplay(); });
        BtReplayLevel = GameObject.Find("Canvas/BtReplayLevel").GetComponent<Button>();
        BtReplayLevel.onClick.AddListener(() => { OnBtReplayLevel(); });
        day = GameObject.Find("Canvas/Day");
        night = GameObject.Find("Canvas/Night");
        daySwitch = GameObject.Find("Canvas/Day/Bt1").GetComponent<Button>();
        daySwitch.onClick.AddListener(() => { Switch(); });
        nightSwitch = GameObject.Find("Canvas/Night/Bt1").GetComponent<Button>();
        nightSwitch.onClick.AddListener(() => { Switch(); });
        lineDay = GameObject.Find("Canvas/Day/line");
        lineNight = GameObject.Find("Canvas/Night/line");
        handDay = GameObject.Find("Canvas/Day/line/hand");
        handNight = GameObject.Find("Canvas/Night/line/hand");
        // The hand's centre is read once from the day hand and used for both hands.
        oldPos = handDay.transform.position;
        // The swing half-width is a quarter of the screen, e.g. 270 pixels on a 1080-wide screen.
        moveWidth = Screen.width * 0.25f;
        titleDay = GameObject.Find("Canvas/Day/title");
        titleNight = GameObject.Find("Canvas/Night/title");
        //文本显示
        txtGold = GameObject.Find("Canvas/txtGold").GetComponent<Text>();
        txtScore = GameObject.Find("Canvas/txtScore").GetComponent<Text>();
        txtBest = GameObject.Find("Canvas/txtBest").GetComponent<Text>();
        txtLevel = GameObject.Find("Canvas/txtLevel").GetComponent<Text>();
        txtPersent = GameObject.Find("Canvas/txtPersent").GetComponent<Text>();
        txtPer = GameObject.Find("Canvas/txtPer").GetComponent<Text>();
        txtLevelBig = GameObject.Find("Canvas/txtLevelBig").GetComponent<Text>();
        txtHelp = GameObject.Find("Canvas/txtHelp").GetComponent<Text>();
        bestDay = GameObject.Find("Canvas/Day/best");
        bestNight = GameObject.Find("Canvas/Night/best");
        BtContinue = GameObject.Find("Canvas/BtContinue").GetComponent<Button>();
        BtContinue.onClick.AddListener(() => { OnBtContinue();});
        curScoreDay = new Image[6];
        curScoreNight = new Image[6];

        curScoreDay[0] = GameObject.Find("Canvas/Day/num1").GetComponent<Image>();
        curScoreDay[1] = GameObject.Find("Canvas/Day/num2").GetComponent<Image>();
        curScoreDay[2] = GameObject.Find("Canvas/Day/num3").GetComponent<Image>();
        curScoreDay[3] = GameObject.Find("Canvas/Day/num4").GetComponent<Image>();
        curScoreDay[4] = GameObject.Find("Canvas/Day/num5").GetComponent<Image>();
        curScoreDay[5] = GameObject.Find("Canvas/Day/num6").GetComponent<Image>();

        curScoreNight[0] = GameObject.Find("Canvas/Night/num1").GetComponent<Image>();
        curScoreNight[1] = GameObject.Find("Canvas/Night/num2").GetComponent<Image>();
        curScoreNight[2] = GameObject.Find("Canvas/Night/num3").GetComponent<Image>();
        curScoreNight[3] = GameObject.Find("Canvas/Night/num4").GetComponent<Image>();
        curScoreNight[4] = GameObject.Find("Canvas/Night/num5").GetComponent<Image>();
        curScoreNight[5] = GameObject.Find("Canvas/Night/num6").GetComponent<Image>();
        //结束
        finish = GameObject.Find("Canvas/ImgFinish");
        imgFinish = finish.GetComponent<Image>();

        // Missing keys are created as 0, so later reads and writes find them set.
        if (!PlayerPrefs.HasKey("DayNight"))
            PlayerPrefs.SetInt("DayNight", 0);
        if (PlayerPrefs.HasKey("gold"))
            gold = PlayerPrefs.GetInt("gold");
        else
            PlayerPrefs.SetInt("gold", 0);
        if (PlayerPrefs.HasKey("best"))
            best = PlayerPrefs.GetInt("best");
        else
            PlayerPrefs.SetInt("best", 0);

        finish.SetActive(false);
        night.SetActive(false);
        txtScore.gameObject.SetActive(false);
        txtBest.gameObject.SetActive(false);
        bestDay.SetActive(false);
        bestNight.SetActive(false);
        btReplayDay.gameObject.SetActive(false);
        btReplayNight.gameObject.SetActive(false);
        BtReplayLevel.gameObject.SetActive(false);
        BtContinue.gameObject.SetActive(false);
        goal.gameObject.SetActive(false);
        good[0].gameObject.SetActive(false);
        good[1].gameObject.SetActive(false);
        prefect[0].gameObject.SetActive(false);
        prefect[1].gameObject.SetActive(false);
        txtPersent.gameObject.SetActive(false);
        txtPer.gameObject.SetActive(false);
        //文本显示
        txtGold.text = gold.ToString();
        // GetInt yields 0 when CurScore was never saved.
        score = PlayerPrefs.GetInt("CurScore");
        txtScore.text = score.ToString();
        ball.GetBallCtrl().PlaySoundWithIndex(9);
        txtLevel.text = "等级 " + ball.level;
        txtLevelBig.text = txtLevel.text;
        txtLevelBig.gameObject.SetActive(false);

        if (!bShowLogo)
        {
            titleDay.SetActive(false);
            titleNight.SetActive(false);
            txtHelp.gameObject.SetActive(false);
            txtLevelBig.gameObject.SetActive(true);
        }
        else
        {
            bShowLogo = false;
            txtLevelBig.gameObject.SetActive(false);
        }

        // bNight starts false, so one Switch restores a saved night theme; it needs every text and
        // panel found above.
        if (PlayerPrefs.GetInt("DayNight") == 1)
            Switch();
        LorbetraSdkUtil.GetInstance().CreateAd(AdPosition.ad_banner.ToString(), null);
    }
	// Update is called once per frame
	void Update ()
    {
        // While the start hint shows, both hands swing sideways by sin(tm * 3) * moveWidth, one
        // full cycle about every 2.1 seconds.
        if (bFirst)
        {
            tm += Time.deltaTime;
            curPos.x = Mathf.Sin(tm * 3) * moveWidth;
            handDay.transform.position = oldPos + curPos;
            handNight.transform.position = oldPos + curPos;
        }
	}
    //ShowFinish
    public void ShowFinish()
    {
         levelStartScore = score;

        // The integer Range excludes its top, giving 0 to 3; a roll equal to the last index moves
        // on by one, e.g. last 3 and roll 3 gives 0, so no picture shows twice in a row.
        // spriteCongrate needs four entries.
        int tmp1 = Random.Range(0, 4);
        if (tmp1 == tmp)
        {
            tmp = (tmp1 + 1) % 4;
        }
        else
        {
            tmp = tmp1;
        }

        imgFinish.sprite = spriteCongrate[tmp];

        finish.SetActive(true);
        // Level and score are saved before the reload 2.5 seconds later, so the next Start reads
        // them; the saved score is one above the current one.
        ball.level++;
        PlayerPrefs.SetInt("CurLevel", ball.level);
        PlayerPrefs.SetInt("CurScore", score + 1);
        Invoke("DelayLoadLevel", 2.5f);
    }
    public void OnBtContinue()
    {
        BtContinue.gameObject.SetActive(false);
        btReplayDay.gameObject.SetActive(false);
        btReplayNight.gameObject.SetActive(false);
        // The buttons hide at once; the resume itself waits half a second.
        Invoke("DelayBtContinue", 0.5f);
    }
    public void DelayBtContinue()
    {
        // Marks the continue as used, so the next DelayShow offers only replay until
        // DelayLoadLevel clears the flag.
        ball.bContinue = true;

        bFirst = true;
        lineDay.SetActive(true);
        lineNight.SetActive(true);
        // On level 1 the HUD goes back to its pre-start look: score hidden, theme switches shown.
        if (ball.level == 1)
        {
            txtScore.gameObject.SetActive(false);
            txtPersent.gameObject.SetActive(false);
            txtPer.gameObject.SetActive(false);
            daySwitch.gameObject.SetActive(true);
            nightSwitch.gameObject.SetActive(true);
        }
        ball.GetBallCtrl().OnContinue();
        LorbetraSdkUtil.GetInstance().CreateAd(AdPosition.GameResume.ToString(), null);
    }

    public void OnBtReplay()
    {
        // A full restart drops both scores to zero before the reload 1.5 seconds later.
        score = 0;
        levelStartScore = 0;
        ball.GetBallCtrl().BtReplay(true);
        Invoke("DelayLoadLevel", 1.5f);
    }
    public void OnBtReplayLevel()
    {
        score = levelStartScore;
        ball.GetBallCtrl().BtReplay(false);
        Invoke("DelayLoadLevel", 1.5f);
    }
    public void DelayLoadLevel()
    {
        ball.bContinue = false;
        // DelayShow raises best only in memory; it is written to PlayerPrefs here, just before the
        // reload.
        PlayerPrefs.SetInt("best", best);
        UnityEngine.SceneManagement.SceneManager.LoadScene("level1");
        LorbetraSdkUtil.GetInstance().CreateAd(AdPosition.NextLevel.ToString(), null);
    }

    /// <summary>
    /// Swaps the active panel, camera background, mask sprite and every text colour, and saves the
    /// theme as DayNight 0 or 1; mask needs entry 0 for day and 1 for night.
    /// </summary>
    void Switch()
    {
        if (bNight)
        {
            bNight = false;
            day.SetActive(true);
            night.SetActive(false);
            Camera.main.backgroundColor = colorDay;
            imgMask.sprite = mask[0];
            txtGold.color = Color.black;
            txtScore.color = Color.black;
            txtBest.color = Color.black;
            txtLevel.color = Color.black;
            txtPersent.color = Color.black;
            txtPer.color = Color.black;
            txtLevelBig.color = Color.black;
            txtHelp.color = Color.black;
            PlayerPrefs.SetInt("DayNight", 0);
           
        }
        else
        {
            bNight = true;
            night.SetActive(true);
            day.SetActive(false);
            Camera.main.backgroundColor = colorNight;
            imgMask.sprite = mask[1];
            txtGold.color = Color.white;
            txtScore.color = Color.white;
            txtBest.color = Color.white;
            txtLevel.color = Color.white;
            txtPersent.color = Color.white;
            txtPer.color = Color.white;
            txtLevelBig.color = Color.white;
            txtHelp.color = Color.white;
            PlayerPrefs.SetInt("DayNight", 1);
        }
    }

    /// <summary>
    /// Stops the hand animation, hides start-screen items, clears all six hit marks and shows the
    /// score and progress texts before passing control to the ball controller.
    /// </summary>
    public void OnBtStart()
    {
        btReplayDay.gameObject.SetActive(false);
        btReplayNight.gameObject.SetActive(false);
        daySwitch.gameObject.SetActive(false);
        nightSwitch.gameObject.SetActive(false);
        txtLevelBig.gameObject.SetActive(false);

        bFirst = false;
        lineDay.SetActive(false);
        lineNight.SetActive(false);
        titleDay.SetActive(false);
        titleNight.SetActive(false);
        txtBest.gameObject.SetActive(false);
        txtHelp.gameObject.SetActive(false);
        bestDay.SetActive(false);
        bestNight.SetActive(false);
       
        for (int i = 0; i < 6; i++)
        {
            curScoreDay[i].sprite = spriteDay[0];
            curScoreNight[i].sprite = spriteNight[0];
        }
        hit = 0;
        txtScore.gameObject.SetActive(true);
        txtPersent.gameObject.SetActive(true);
        txtPer.gameObject.SetActive(true);
        txtPersent.text = "0";
        ball.GetBallCtrl().OnBtStart();
    }

    public void Break()
    {
        Invoke("DelayShow",1);
    }

    void DelayShow()
    {
        if (best < score)
        {
            best = score;
        }
        // If continue has not been used since the last load, offer it with replay; otherwise show
        // the best score and only the full replay.
        if (!ball.bContinue)
        {
            BtContinue.gameObject.SetActive(true);
            btReplayDay.gameObject.SetActive(true);
            btReplayNight.gameObject.SetActive(true);
        }
        else
        {
            txtBest.gameObject.SetActive(true);
            txtBest.text = best.ToString();
            bestDay.SetActive(true);
            bestNight.SetActive(true);

            btReplayDay.gameObject.SetActive(true);
            btReplayNight.gameObject.SetActive(true);
            BtReplayLevel.gameObject.SetActive(false);
        }
    }

    public void ShowGood()
    {
        // Integer Range(0, 2) returns 0 or 1, an even pick between the two pop-ups; each is
        // activated before Begin so it can run.
        if (Random.Range(0,2) == 0)
        {
            good[0].gameObject.SetActive(true);
            good[0].Begin();
        }
        else
        {
            good[1].gameObject.SetActive(true);
            good[1].Begin();
        }
    }
    public void ShowPrefect()
    {
        if (Random.Range(0, 2) == 0)
        {
            prefect[0].gameObject.SetActive(true);
            prefect[0].Begin();
        }
        else
        {
            prefect[1].gameObject.SetActive(true);
            prefect[1].Begin();
        }
    }
    public void ShowGoal()
    {
        goal.gameObject.SetActive(true);
        goal.Begin();
    }

    public void HideMask()
    {
        imgMask.gameObject.SetActive(false);
    }
    public void NextStep(string txt)
    {
        // Each step scores one point and shows the passed text as progress.
        AddScore(1);
        txtPersent.text = txt;
    }

    public void AddScore(int _score)
    {
        score += _score;
        if (score > 9999)
            score = 9999;

        txtScore.text = score.ToString();
    }

    public void AddGold()
    {
        // Gold stops at 999, but the value is still shown and saved on every call.
        if (gold < 999)
            gold++;
        txtGold.text = gold.ToString();
        PlayerPrefs.SetInt("gold", gold);
    }

    public void ResetHit()
    {
        hit = 0;
        for (int i = 0; i < 6; i++)
        {
            curScoreDay[i].sprite = spriteDay[0];
            curScoreNight[i].sprite = spriteNight[0];
        }
    }

    public void AddHit(int success)
    {
        // All six marks are cleared first, then the first success of them lit: AddHit(3) lights
        // marks 0 to 2. The sixth lights only at exactly 6, so 7 lights five.
        ResetHit();
        hit = success;
        if (hit >= 1)
        {
            curScoreDay[0].sprite = spriteDay[1];
            curScoreNight[0].sprite = spriteNight[1];
        }
        if (hit >= 2)
        {
            curScoreDay[1].sprite = spriteDay[1];
            curScoreNight[1].sprite = spriteNight[1];
        }
        if (hit >= 3)
        {
            curScoreDay[2].sprite = spriteDay[1];
            curScoreNight[2].sprite = spriteNight[1];
        }
        if (hit >= 4)
        {
            curScoreDay[3].sprite = spriteDay[1];
            curScoreNight[3].sprite = spriteNight[1];
        }
        if (hit >= 5)
        {
            curScoreDay[4].sprite = spriteDay[1];
            curScoreNight[4].sprite = spriteNight[1];
        }
        if (hit == 6)
        {
            curScoreDay[5].sprite = spriteDay[1];
            curScoreNight[5].sprite = spriteNight[1];
        }
    }
}
