/*
 * Keeps one persistent DataManager holding the player's progress and settings, such as gold,
 * upgrade levels, hats, items and tutorial flags, and exposes it through Instance. The first
 * instance survives scene loads, and any later one is destroyed.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    public double currentGold;
    public float farthestDistance;
    public int gateLevel;
    public bool bgmOff;
    public bool sfxOff;
    public bool reviewPanelOpen;
    public float supplyAdsLeftTime;
    public bool facebookReward;
    public float sumOfPlayTime;
    public int playNumber;
    public bool adbreakerON;
    public int wearHatNumber = -1;
    public int[] upgradeLevel;
    public bool[] getNormalHat;
    public int[] consumableItem;
    public bool[] inhouseInstalled;
    public bool[] tutorial;
    public static DataManager Instance { get { return instance; } }
    private void Awake()
    {
        Application.targetFrameRate = 60;
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Height is computed with integer math from the width, so a width of 1920 gives 1920/16*9
        // = 1080. This runs even in a duplicate that is being destroyed.
        Screen.SetResolution(Screen.width, Screen.width / 16 * 9, true);
    }
}
