/*
 * Handles ads through the TGSDK library and pays in-game rewards when a rewarded ad completes.
 * ShowRewardAds stores which reward was asked for in rewardNum and then tries to show the rewarded
 * ad. The SDK later calls OnAdRewardSuccess, which plays a sound and calls SendReward. SendReward
 * reads rewardNum to decide what to pay: open the collected boxes, extend the supply timer and
 * open one box, or pay this round's gold a second time. Other scripts reach the single live
 * instance through Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Together;

public class AdsManager : MonoBehaviour
{
    //----------------- Singleton
    // $$$$$ 싱글톤 만들기 : AdsManager 인스턴스를 다른 스크립트에서도 쓸 수 있음.
    private static AdsManager instance;

    /// <summary>
    /// Stays null until the first AdsManager's Awake has run, so callers that run before that get
    /// null.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first instance is kept alive across scene loads. Any later copy destroys its whole
    /// GameObject, which also removes every other component on that object.
    /// </summary>
    void Awake()
    {
        // -> 인스턴스가 비어있다면
        if (instance == null)
        {
            // -> Destroy되지 않도록 함.
            DontDestroyOnLoad(gameObject);
           
            // -> 나 자기자신을 instance에 넣는다.
            instance = this;
        }
        // -> 만약 인스턴스에 이미 다른 게 들어있다면 (혹시 몰라 Destroy해줌)
        else
        {
            // -> 파괴한다.
            DestroyObject(gameObject);
        }
    }
    // $$$$$ 싱글톤 만들기 끝

    // -> 광고 보상 종류 (0 : 보물 상자, 1 : 군수 물자, 2 : 파밍량 복사)
    private int rewardNum;

    /// <summary>
    /// The success callback is set after preloading. OnAdRewardSuccess is the only path by which a
    /// watched rewarded ad pays out.
    /// </summary>
    void Start()
    {
        //-----------광고----------
        TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");

        TGSDK.PreloadAd();

        TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;
    }

    public void ShowFullBanner()
    {
        // If no ad is ready, nothing happens and the player gets no feedback.
        if (TGSDK.CouldShowAd("YOUR_BANNER_SCENE_ID"))
        {
            TGSDK.ShowAd("YOUR_BANNER_SCENE_ID");
        }
    }

    public void ShowRewardAds(int adsNum)
    {
        // The callback receives only a string, so the requested reward is kept in this field for
        // SendReward to read. A second request made before the callback arrives overwrites it.
        rewardNum = adsNum;
        YomobAdsReward();
    }
    
    private void YomobAdsReward()
    {
        if (TGSDK.CouldShowAd("YOUR_REWARD_SCENE_ID"))
        {
            TGSDK.ShowAd("YOUR_REWARD_SCENE_ID");
        }
        else
        {
            // When no ad can be shown, rewardNum is still set, but no reward follows unless the
            // callback fires later.
            SoundManager.Instance.ErrorSound();
        }
    }

    public void OnAdRewardSuccess(string ret)
    {
        // The ret string is never read. The payout depends only on rewardNum.
        SendReward();
    }

    private void SendReward()
    {
        SoundManager.Instance.SuccessSound();

        //-------------- 0 -> 보물 상자 얻기
        if (rewardNum == 0)
        {
            // Opens as many boxes as were collected this run. Because isResult is true,
            // BoxcardManager shows the result panel after the last box closes.
            GameObject.Find("BoxcardManager").GetComponent<BoxcardManager>().ShowBox(GameObject.Find("GameManager").GetComponent<GameManager>().getBoxNumber, true);
            GameObject.Find("GameManager").GetComponent<GameManager>().foundBoxPanel.SetActive(false);
            GameObject.Find("GameManager").GetComponent<GameManager>().alreadyShowAds = true;
        }
        //-------------- 1 -> 군수 물자 대기 시간 감소
        else if (rewardNum == 1)
        {
            //--------------------------------------------------------------------
            DataManager.Instance.supplyAdsLeftTime += GameObject.Find("IAPManager").GetComponent<IAPManager>().supplyAdsWaitTime;
            // The added wait time is applied before the text is refreshed, so the label shows the
            // new value.
            GameObject.Find("IAPManager").GetComponent<IAPManager>().ChangeSupplyAdsText();

            //--------------------------------------------------------------------
            GameObject.Find("BoxcardManager").GetComponent<BoxcardManager>().ShowBox(1, false);
        }
        //-------------- 2 -> 결과창 파밍량 복사
        else if (rewardNum == 2)
        {
            //----------------------
            DataManager.Instance.currentGold += GameObject.Find("Player").GetComponent<Player>().sumOfGoldThisRound;

            // The gold is added before the sum is doubled. For example, with 120 gold this round,
            // currentGold gains 120 and the result screen then shows 240. Doing the doubling first
            // would pay 240 extra.
            GameObject.Find("GameManager").GetComponent<GameManager>().SetGoldText();
            
            //------------------ sum
            GameObject.Find("Player").GetComponent<Player>().sumOfGoldThisRound = GameObject.Find("Player").GetComponent<Player>().sumOfGoldThisRound * 2;
            
            // Format "0" rounds the double to a whole number, so 239.6 is shown as "240".
            GameObject.Find("GameManager").GetComponent<GameManager>().result_GoldText.text = "" + GameObject.Find("Player").GetComponent<Player>().sumOfGoldThisRound.ToString("0");
            GameObject.Find("GameManager").GetComponent<GameManager>().alreadyShowAds = true;
        }
    }
}
