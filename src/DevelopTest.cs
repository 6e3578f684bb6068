/*
 * Lets this component show a live frame rate and copy Unity log messages into a text file under
 * persistentDataPath. Awake publishes the instance. Start reads the two flags once, starting the
 * FPS coroutine and registering the log callback, and Update drains the queue that the callback
 * fills. The private Add methods grant fixed item amounts through DataManager.I.currData for
 * testing.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class DevelopTest : MonoBehaviour
{
    public bool bUseRestrict = true;
    public bool isShowFPS;
    public bool isUseAndroidLog;

    private float fps;
    private float refreshTime;
    private Queue<string> writeTexts;
    private string outPath;


    /// <summary>
    /// Set in Awake without any check, so if several instances exist, the one that woke last is
    /// kept.
    /// </summary>
    public static DevelopTest Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        if(isShowFPS)
        {
            // The frame rate is averaged over windows of at least half a second.
            refreshTime = 0.5f;
            StartCoroutine(HandleFPSCount());
        }
        if (isUseAndroidLog)
        {
            writeTexts = new Queue<string>();
            outPath = Application.persistentDataPath + "/OutLog.txt";
            // A log file left by an earlier run is deleted, so the file holds only this session's
            // messages.
            if (File.Exists(outPath))
            {
                File.Delete(outPath);
            }
            // Registered only after the queue exists, because the callback enqueues into it.
            Application.RegisterLogCallback(HandleLog);
        }

    }
    IEnumerator HandleFPSCount()
    {
        float timeleft = 0;
        float sampleFps = 0;
        while (true)
        {
            timeleft += Time.deltaTime;
            sampleFps++;
            // For example, 31 frames whose times add up to 0.51 s give fps = 31 / 0.51, about
            // 60.8. Both counters then restart for the next window.
            if (timeleft >= refreshTime)
            {
                fps = sampleFps / timeleft;
                sampleFps = 0;
                timeleft = 0;
            }
            yield return null;
        }
    }

    void OnGUI()
    {
        if (isShowFPS)
        {
            // Shows two decimal places, for example 60.78.
            GUILayout.Label(fps.ToString("f2"));
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // The message and the stack trace are queued as separate entries, so each log takes at
        // least two lines in the file.
        writeTexts.Enqueue(logString);
        writeTexts.Enqueue(stackTrace);
    }

    void Update()
    {
        if (isUseAndroidLog)
        {
            if (writeTexts.Count > 0)
            {
                // The file is opened in append mode on each frame that has queued text and closed
                // again, so entries reach disk on the frame after they are logged or sooner.
                using (StreamWriter sw = new StreamWriter(outPath, true, System.Text.Encoding.UTF8))
                {
                    while (writeTexts.Count > 0)
                    {
                        sw.WriteLine(writeTexts.Dequeue());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds ten each of items 3909 and 3910.
    /// </summary>
    private void AddLotteryTicket() {
        ItemData iData = new ItemData();
        iData.hashId = 3909;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3910;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);
    }

    /// <summary>
    /// Adds ten each of items 3140 through 3145.
    /// </summary>
    private void AddBallTest() {
        Debug.Log("AddBallTest");
        ItemData iData = new ItemData();
        iData.hashId = 3140;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3141;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3142;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3143;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3144;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);

        iData = new ItemData();
        iData.hashId = 3145;
        iData.amount = 10;
        DataManager.I.currData.AddItem(iData);
    }
    private void AddSkillBookTest() {
        Debug.Log("技能書");
        ItemData iData = new ItemData();
        // Covers ids 1254 to 1277, adding 24 items with an amount of one each.
        for (int i = 1254; i < 1278;i++) {
            iData = new ItemData();
            iData.hashId = i;
            iData.amount = 1;
            DataManager.I.currData.AddItem(iData);
        }
    }

    private void AddMonsterShard() {
        // Adds 30 each of 3147, 3148, 3149 and 3164. One ItemData object is reused, with hashId
        // and amount changed between AddItem calls.
        ItemData iData = new ItemData();
        iData.hashId = 3147;
        iData.amount = 30;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3148;
        iData.amount = 30;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3149;
        iData.amount = 30;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3164;
        iData.amount = 30;
        DataManager.I.currData.AddItem(iData);
    }

    private void AddTimeGateShard() {
        ItemData iData = new ItemData();
        iData.hashId = 3101;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);
    }

    private void AddPowerCore() {
         ItemData iData = new ItemData();
        iData.hashId = 3123;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);
    }

    /// <summary>
    /// Adds 300 each of 3116, 3117 and 3118, reusing one ItemData object.
    /// </summary>
    private void AddEvoItem() {
        ItemData iData = new ItemData();
        iData.hashId = 3116;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3117;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3118;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);
    }

    private void AddFruitItem() {
        ItemData iData = new ItemData();
        iData.hashId = 3601;
        iData.amount = 300;
        // Changes stored amounts directly through UpdateItemAmount, by -250 for 3601 and by -260
        // for 3602.
        DataManager.I.currData.UpdateItemAmount(3601,-250);

        iData.hashId = 3602;
        iData.amount = 300;
        DataManager.I.currData.UpdateItemAmount(3602,-260);
    }

    private void AddCaoYaoItem() {
        ItemData iData = new ItemData();
        iData.hashId = 3134;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3135;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3136;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3137;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);
    }

    private void AddFightingBadge() {
        ItemData iData = new ItemData();
        iData.hashId = 3166;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3167;
        iData.amount = 300;
        DataManager.I.currData.AddItem(iData);
    }

    /// <summary>
    /// Adds 20 each of the seven even ids from 3082 to 3094.
    /// </summary>
    private void AddStone() {
        ItemData iData = new ItemData();
        iData.hashId = 3082;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3084;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3086;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3088;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3090;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3092;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);

        iData.hashId = 3094;
        iData.amount = 20;
        DataManager.I.currData.AddItem(iData);
    }


    private void AddEvoITest() {
        ItemData iData = new ItemData();
        // The loop bounds allow only i = 3161, so exactly one item is added.
        for (int i = 3161; i < 3162;i++) {
            iData = new ItemData();
            iData.hashId = i;
            iData.amount = 1;
            DataManager.I.currData.AddItem(iData);
        }
    }
}
