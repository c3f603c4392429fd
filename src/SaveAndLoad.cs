/*
 * Persists across scenes as a singleton and loads saved progress into DataManager once per app
 * run. SaveData writes each field under its own ObscuredPrefs key and then writes all of them
 * again, joined by '%', under one string key. LoadData reads the per-key values and falls back to
 * that string when key "0" is empty or reading throws; LoadFromString raises errorOccur on a
 * missing or malformed string. It also stamps the time on pause and exit for
 * CalculateDifferenceTime, counts real-time seconds of play, and counts pause requests before
 * changing Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class SaveAndLoad : MonoBehaviour
{
    private static SaveAndLoad instance;
    public static SaveAndLoad Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Static, so the load below runs once per process even when a later scene creates a duplicate
    /// that is then destroyed.
    /// </summary>
    private static bool isNotFirst = false;
    public static bool errorOccur = false;

    private DateTime currentDate;
    private TimeSpan difference;
    /// <summary>
    /// Makes the first resume event skip saving.
    /// </summary>
    private bool isFirst = true;

    public int timeScaleZeroNumber = 0;

    private void Awake()
    {
        if(instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }

        if (!isNotFirst)
        {
            LoadData();
            SetLanguage();
            // Requires an object named IAPManager to exist in the first scene.
            GameObject.Find("IAPManager").GetComponent<IAPManager>().InitReduceTimerForSupply();

            isNotFirst = true;
        }
    }

    private void Start()
    {
        StartCoroutine(CalculateSumOfPlayTime());
    }

    /// <summary>
    /// Stays 0 for any system language not matched below.
    /// </summary>
    public static int languageNum = 0;
    private void SetLanguage()
    {
        //초기 언어 설정
        //한국어
        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            languageNum = 1;
        }
        else if (Application.systemLanguage == SystemLanguage.Romanian)
        {
            languageNum = 2;
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            languageNum = 3;
        }
        else
        {
            languageNum = 0;
        }
    }

    //테스트 빌드 떄 모바일 게임 강제 종료 버튼 누를 시 데이터 날라가는 문제 방지
    public void ExitGame()
    {
        SaveTimeData();

        // The timestamp is written on every exit, but progress only while GameManager.gameStart is
        // false.
        if (GameManager.gameStart == false)
        {
            SaveData();
        }

        Application.Quit();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            // A pause within the first 10 s after startup saves nothing.
            if(Time.time > 10f)
            {
                SaveTimeData();
                if (GameManager.gameStart == false)
                {
                    SaveData();
                }
            }
        }
        else
        {
            // A resume also stamps the time, except the first resume, which only clears isFirst.
            if(!isFirst && Time.time > 10f)
            {
                SaveTimeData();
            }

            isFirst = false;
        }
    }

    public float CalculateDifferenceTime()
    {
        if (ObscuredPrefs.HasKey("sysString"))
        {
            currentDate = UnbiasedTime.Instance.Now();
            // The stamp is stored as the text of DateTime.ToBinary and rebuilt with FromBinary. A
            // stamp of 15:00:00 read at 15:02:30 returns 150, and a stamp later than now returns
            // 0.
            long temp = Convert.ToInt64(ObscuredPrefs.GetString("sysString"));
            DateTime oldDate = DateTime.FromBinary(temp);

            difference = currentDate.Subtract(oldDate);

            return Mathf.Max((float)difference.TotalSeconds, 0.0f);
        }
        else
        {
            return 0;
        }
    }

    public void SaveTimeData()
    {
        ObscuredPrefs.SetString("sysString", UnbiasedTime.Instance.Now().ToBinary().ToString());
    }

    public void SaveDataByString()
    {
        // Every save writes to the single "SaveString" key, so each one replaces the previous
        // string.
        ObscuredPrefs.SetString("SaveString", GetSaveString());
    }

    public void LoadDataByString()
    {
        LoadFromString(ObscuredPrefs.GetString("SaveString"));
    }

    //앱이 종료되기 전에 저장시킴
    public void SaveData()
    {
        // Keys "0" to "11" must stay in step with the reads in LoadData.
        ObscuredPrefs.SetDouble("0", DataManager.Instance.currentGold);
        ObscuredPrefs.SetInt("1", DataManager.Instance.wearHatNumber);
        ObscuredPrefs.SetFloat("2", DataManager.Instance.farthestDistance);
        ObscuredPrefs.SetInt("3", DataManager.Instance.gateLevel);
        ObscuredPrefs.SetBool("4", DataManager.Instance.bgmOff);
        ObscuredPrefs.SetBool("5", DataManager.Instance.sfxOff);
        ObscuredPrefs.SetFloat("6", DataManager.Instance.supplyAdsLeftTime);
        ObscuredPrefs.SetBool("7", DataManager.Instance.facebookReward);
        ObscuredPrefs.SetFloat("8", DataManager.Instance.sumOfPlayTime);
        ObscuredPrefs.SetInt("9", DataManager.Instance.playNumber);
        ObscuredPrefs.SetBool("10", DataManager.Instance.adbreakerON);
        ObscuredPrefs.SetBool("11", DataManager.Instance.reviewPanelOpen);

        for (int i = 0; i < DataManager.Instance.upgradeLevel.Length; i++)
        {
            // An array key is the index followed by a suffix, so upgradeLevel[2] is stored under
            // "2upgradeLevel".
            ObscuredPrefs.SetInt(i + "upgradeLevel", DataManager.Instance.upgradeLevel[i]);
        }

        for (int i = 0; i < DataManager.Instance.getNormalHat.Length; i++)
        {
            ObscuredPrefs.SetBool(i + "getNormalHat", DataManager.Instance.getNormalHat[i]);
        }

        for (int i = 0; i < DataManager.Instance.consumableItem.Length; i++)
        {
            ObscuredPrefs.SetInt(i + "consumableItem", DataManager.Instance.consumableItem[i]);
        }

        for (int i = 0; i < DataManager.Instance.inhouseInstalled.Length; i++)
        {
            ObscuredPrefs.SetBool(i + "inhouseInstalled", DataManager.Instance.inhouseInstalled[i]);
        }

        for (int i = 0; i < DataManager.Instance.tutorial.Length; i++)
        {
            ObscuredPrefs.SetBool(i + "tutorial", DataManager.Instance.tutorial[i]);
        }

        // The '%' string copy is written after the per-key values, which gives LoadData its
        // fallback.
        SaveDataByString();
    }

    //앱이 첫 시작 되면 실행되는 함수. save 파일에 정해진 값을 불러와서 저장해줌.
    public void LoadData()
    {
        try
        {
            // When key "0" reads back as an empty string, the per-key save is taken as absent and
            // only the string copy is loaded.
            if(ObscuredPrefs.GetString("0") == string.Empty)
            {
                LoadDataByString();
                return;
            }

            DataManager.Instance.currentGold = ObscuredPrefs.GetDouble("0");
            DataManager.Instance.wearHatNumber = ObscuredPrefs.GetInt("1");
            DataManager.Instance.farthestDistance = ObscuredPrefs.GetFloat("2");
            DataManager.Instance.gateLevel = ObscuredPrefs.GetInt("3");
            DataManager.Instance.bgmOff = ObscuredPrefs.GetBool("4");
            DataManager.Instance.sfxOff = ObscuredPrefs.GetBool("5");
            DataManager.Instance.supplyAdsLeftTime = ObscuredPrefs.GetFloat("6");
            DataManager.Instance.facebookReward = ObscuredPrefs.GetBool("7");
            DataManager.Instance.sumOfPlayTime = ObscuredPrefs.GetFloat("8");
            DataManager.Instance.playNumber = ObscuredPrefs.GetInt("9");
            DataManager.Instance.adbreakerON = ObscuredPrefs.GetBool("10");
            DataManager.Instance.reviewPanelOpen = ObscuredPrefs.GetBool("11");

            // Each loop reads as many keys as DataManager's array currently holds.
            for (int i = 0; i < DataManager.Instance.upgradeLevel.Length; i++)
            {
                DataManager.Instance.upgradeLevel[i] = ObscuredPrefs.GetInt(i + "upgradeLevel");
            }

            for (int i = 0; i < DataManager.Instance.getNormalHat.Length; i++)
            {
                DataManager.Instance.getNormalHat[i] = ObscuredPrefs.GetBool(i + "getNormalHat");
            }

            for (int i = 0; i < DataManager.Instance.consumableItem.Length; i++)
            {
                DataManager.Instance.consumableItem[i] = ObscuredPrefs.GetInt(i + "consumableItem");
            }

            for (int i = 0; i < DataManager.Instance.inhouseInstalled.Length; i++)
            {
                DataManager.Instance.inhouseInstalled[i] = ObscuredPrefs.GetBool(i + "inhouseInstalled");
            }

            for (int i = 0; i < DataManager.Instance.tutorial.Length; i++)
            {
                DataManager.Instance.tutorial[i] = ObscuredPrefs.GetBool(i + "tutorial");
            }
        }
        catch (Exception e)
        {
            // Any exception switches to the string copy. Fields assigned before the throw keep
            // their per-key values unless the string load replaces them.
            Debug.Log(e.Message);
            LoadDataByString();
        }
    }

    public void LoadFromString(string savedData)
    {
        // An empty save string leaves DataManager untouched and only sets errorOccur.
        if(savedData == string.Empty)
        {
            errorOccur = true;
            Debug.Log("load error");

            return;
        }

        try
        {
            // GetSaveString ends every value with '%', so the split ends with one empty element.
            string[] divide = savedData.Split('%');
            DataManager.Instance.currentGold = double.Parse(divide[0]);
            DataManager.Instance.wearHatNumber = int.Parse(divide[1]);
            DataManager.Instance.farthestDistance = float.Parse(divide[2]);
            DataManager.Instance.gateLevel = int.Parse(divide[3]);
            DataManager.Instance.bgmOff = bool.Parse(divide[4]);
            DataManager.Instance.sfxOff = bool.Parse(divide[5]);
            DataManager.Instance.supplyAdsLeftTime = float.Parse(divide[6]);
            DataManager.Instance.facebookReward = bool.Parse(divide[7]);
            DataManager.Instance.sumOfPlayTime = float.Parse(divide[8]);
            DataManager.Instance.playNumber = int.Parse(divide[9]);
            DataManager.Instance.adbreakerON = bool.Parse(divide[10]);
            DataManager.Instance.reviewPanelOpen = bool.Parse(divide[11]);

            for (int i = 0; i < DataManager.Instance.upgradeLevel.Length; i++)
            {
                // Section starts are fixed: upgradeLevel at 12, getNormalHat at 27, consumableItem
                // at 102, inhouseInstalled at 107 and tutorial at 111. These match GetSaveString's
                // layout only while the first four arrays hold 15, 75, 5 and 4 entries.
                DataManager.Instance.upgradeLevel[i] = int.Parse(divide[i + 12]);
            }

            for (int i = 0; i < DataManager.Instance.getNormalHat.Length; i++)
            {
                DataManager.Instance.getNormalHat[i] = bool.Parse(divide[i + 12 + 15]);
            }

            for (int i = 0; i < DataManager.Instance.consumableItem.Length; i++)
            {
                DataManager.Instance.consumableItem[i] = int.Parse(divide[i + 12 + 15 + 75]);
            }

            for (int i = 0; i < DataManager.Instance.inhouseInstalled.Length; i++)
            {
                DataManager.Instance.inhouseInstalled[i] = bool.Parse(divide[i + 12 + 15 + 75 + 5]);
            }

            for (int i = 0; i < DataManager.Instance.tutorial.Length; i++)
            {
                DataManager.Instance.tutorial[i] = bool.Parse(divide[i + 12 + 15 + 75 + 5 + 4]);
            }
        }
        catch (Exception e)
        {
            // A malformed or short string stops at the first bad field, leaves the earlier fields
            // set, and raises errorOccur.
            Debug.Log(e.Message);
            Debug.Log("load error111");
            errorOccur = true;
        }
    }

    //저장할 정보를, 하나의 string 값으로 만들어줌.
    public string GetSaveString()
    {
        // Values use ToString in the current culture, which the Parse calls in LoadFromString read
        // back the same way. Bools become True or False, which bool.Parse accepts, and gold 1500
        // with hat 3 starts the string as "1500%3%".
        string result = string.Empty;

        //기본 정보
        result += DataManager.Instance.currentGold.ToString() + '%';
        result += DataManager.Instance.wearHatNumber.ToString() + '%';
        result += DataManager.Instance.farthestDistance.ToString() + '%';
        result += DataManager.Instance.gateLevel.ToString() + '%';
        result += DataManager.Instance.bgmOff.ToString() + '%';
        result += DataManager.Instance.sfxOff.ToString() + '%';
        result += DataManager.Instance.supplyAdsLeftTime.ToString() + '%';
        result += DataManager.Instance.facebookReward.ToString() + '%';
        result += DataManager.Instance.sumOfPlayTime.ToString() + '%';
        result += DataManager.Instance.playNumber.ToString() + '%';
        result += DataManager.Instance.adbreakerON.ToString() + '%';
        result += DataManager.Instance.reviewPanelOpen.ToString() + '%';

        for (int i = 0; i < DataManager.Instance.upgradeLevel.Length; i++)
        {
            result += DataManager.Instance.upgradeLevel[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.getNormalHat.Length; i++)
        {
            result += DataManager.Instance.getNormalHat[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.consumableItem.Length; i++)
        {
            result += DataManager.Instance.consumableItem[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.inhouseInstalled.Length; i++)
        {
            result += DataManager.Instance.inhouseInstalled[i].ToString() + '%';
        }

        for (int i = 0; i < DataManager.Instance.tutorial.Length; i++)
        {
            result += DataManager.Instance.tutorial[i].ToString() + '%';
        }

        return result;
    }


    public void TimeScaleStopController()
    {
        //광고 등의 이유로 timeScale = 0 인 경우, 하나의 함수가 먼저 불렀을 때 timeScale = 1로 만드는 문제가 발생함.
        timeScaleZeroNumber++;
        // Each stop adds to a counter, so only the last matching restore resumes time.
        Time.timeScale = 0f;
    }

    public void TimeScaleRestoreController()
    {
        timeScaleZeroNumber--;

        // If an ad stops time (1) and then a menu stops it (2), the ad's restore leaves the count
        // at 1 and time frozen. The menu's restore brings the count to 0 and timeScale back to 1.
        if(timeScaleZeroNumber > 0)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    private IEnumerator CalculateSumOfPlayTime()
    {
        while(true)
        {
            // The real-time wait keeps play time counting while timeScale is 0, adding one per
            // second.
            DataManager.Instance.sumOfPlayTime++;
            yield return new WaitForSecondsRealtime(1.0f);
        }
    }
}
