/*
 * Drives the shop's ad-supply entry. A realtime countdown in DataManager.supplyAdsLeftTime drops
 * by one each second, and the text of shopManager.iapList[0] shows either the time left or a
 * localized ready label. Start draws the text, starts the endless countdown and hides the no-ads
 * purchase button when adbreakerON is set. InitReduceTimerForSupply subtracts the time that passed
 * while away, as computed by SaveAndLoad. Claiming either requests a reward ad or, with
 * adbreakerON, restarts the countdown and opens box 1 directly.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour
{
    public ShopManager shopManager;
    public BoxcardManager boxcardManager;
    public Button supplyAdsButton;
    public int[] inappSupplyItemNumber;
    public GameObject noAdsIAPButton;
    private int hours;
    private int minutes;
    private int seconds;
    public Canvas canvas;
    /// <summary>
    /// Seconds added to the countdown per claim; 3600 is one hour.
    /// </summary>
    public float supplyAdsWaitTime = 3600;
    
    void Start()
    {
        ChangeSupplyAdsText();
        StartCoroutine(ReduceTimerForSupplyAds());
        ChangeButtonState();
    }

    public void InitReduceTimerForSupply()
    {
        // Clamped to zero so a long absence cannot leave a negative remainder that would shorten
        // the wait added by the next claim.
        DataManager.Instance.supplyAdsLeftTime -= SaveAndLoad.Instance.CalculateDifferenceTime();
        if (DataManager.Instance.supplyAdsLeftTime < 0)
        {
            DataManager.Instance.supplyAdsLeftTime = 0;
        }
    }

    IEnumerator ReduceTimerForSupplyAds()
    {
        ChangeSupplyAdsText();
        while (true)
        {
            // Realtime waiting keeps the countdown going when Time.timeScale is changed, for
            // example set to zero.
            yield return new WaitForSecondsRealtime(1f);

            DataManager.Instance.supplyAdsLeftTime -= 1;

            if (DataManager.Instance.supplyAdsLeftTime < 0)
            {
                DataManager.Instance.supplyAdsLeftTime = 0;
            }
            // The label is refreshed only outside a run, while GameManager.gameStart is false. The
            // countdown itself keeps running either way.
            if (GameManager.gameStart == false)
            {
                ChangeSupplyAdsText();
            }
        }
    }

    public void ChangeSupplyAdsText()
    {
        if (DataManager.Instance.supplyAdsLeftTime > 0)
        {
            SetHoursAndMinutes(DataManager.Instance.supplyAdsLeftTime);

            // Hours appear only when at least one remains. For example, 3725 s gives "1:02:05" and
            // 725 s gives "12:05".
            if (hours > 0)
            {
                shopManager.iapList[0].currentPriceText.text = string.Empty + hours + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
            }
            else
            {
                shopManager.iapList[0].currentPriceText.text = string.Empty + minutes + ":" + seconds.ToString("D2");
            }

            // The claim button stays disabled until the countdown reaches zero.
            supplyAdsButton.interactable = false;
        }
        else
        {
            // Languages 1 to 3 each get their own label. Every other value falls back to the
            // English one.
            if(SaveAndLoad.languageNum == 1)
            {
                shopManager.iapList[0].currentPriceText.text = "획득!";
            }
            else if(SaveAndLoad.languageNum == 2)
            {
                shopManager.iapList[0].currentPriceText.text = "obține!";
            }
            else if(SaveAndLoad.languageNum == 3)
            {
                shopManager.iapList[0].currentPriceText.font = shopManager.arialFont;
                shopManager.iapList[0].currentPriceText.text = "得到!";
            }
            else
            {
                shopManager.iapList[0].currentPriceText.text = "Get!";
            }
            
            supplyAdsButton.interactable = true;
        }
    }

    private void SetHoursAndMinutes(float restTime)
    {
        // The cast truncates fractions. Minutes and seconds come from the remainder after whole
        // hours.
        hours = (int)restTime / 3600;
        minutes = ((int)restTime % 3600) / 60;
        seconds = ((int)restTime % 3600) % 60;
    }

    public void SeeSupplyAds()
    {
        SoundManager.Instance.ClickSound();
        // Without adbreakerON only the ad is requested, with id 1. This method itself neither
        // restarts the timer nor shows the box in that case.
        if (DataManager.Instance.adbreakerON == false)
        {
            AdsManager.Instance.ShowRewardAds(1);
        }
        else
        {
            // With adbreakerON the ad is skipped: the wait restarts at once and box 1 is shown
            // directly.
            DataManager.Instance.supplyAdsLeftTime += supplyAdsWaitTime;
            ChangeSupplyAdsText();
            boxcardManager.ShowBox(1, false);
        }
    }

    private void ChangeButtonState()
    {
        if(DataManager.Instance.adbreakerON == true)
        {
            noAdsIAPButton.SetActive(false);
        }
    }

}
