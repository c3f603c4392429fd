/*
 * Drives two first-run tutorials as a chain of panels held in tutorialList, gated by the
 * DataManager.Instance.tutorial flags. The first runs panels 0 to 3 during play: each button hides
 * its panel, restores time scale and uses Invoke to show the next panel a few seconds later, where
 * time is stopped again. That chain ends by spawning a box. Panels 4 and 5 are shown and hidden
 * through their own public methods. The second tutorial walks panels 6, 7 and 8 and sets
 * tutorial[1] at the end, and all text comes from per-language string arrays picked by
 * SaveAndLoad.languageNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Static, so other classes can read it without a reference, and it keeps its value across
    /// scene loads. Start sets it true when the first tutorial begins, and Tutorial_3 clears it.
    /// </summary>
    public static bool puffTutorial = false;
    
    public ShopManager shopManager;
    public BoxcardManager boxcardManager;

    /// <summary>
    /// Indexed up to 8, so it needs at least nine entries; entry i holds panel i and its pages of
    /// text, with one string array per language.
    /// </summary>
    public TutorialList[] tutorialList;

    public GameObject tutorialStartButton;

    public Transform spawnPos;
    public GameObject box;

    public Text boxcard0Text;
    public Text boxcard1Text;

    [System.Serializable]
    public class TutorialList
    {
        public GameObject tutorialGB;
        public Text explanationText;
        
        /// <summary>
        /// Index 0 is the first page, set by SetTutorialText; panels 0 and 7 also read index 1 for
        /// a second page.
        /// </summary>
        [TextArea]
        public string[] korExplanation;
        [TextArea]
        public string[] engExplanation;
        [TextArea]
        public string[] romExplanation;
        [TextArea]
        public string[] chsExplanation;
    }

    /// <summary>
    /// Counts clicks on panel 7: at 0 a click shows the second page, at 1 it moves to panel 8, and
    /// later clicks only increase the count.
    /// </summary>
    int tutorial7ClickNumber;

    void Start()
    {
        // Text is filled in whenever either tutorial may still show.
        if( !DataManager.Instance.tutorial[0] || !DataManager.Instance.tutorial[1] )
        {
            SetTutorialText();
        }

        if( !DataManager.Instance.tutorial[0] )
        {
            puffTutorial = true;
            tutorialList[0].tutorialGB.SetActive( true );
        }

        // The second tutorial opens only after the first is done, so both never open in the same
        // Start.
        if( !DataManager.Instance.tutorial[1] && DataManager.Instance.tutorial[0] )
        {
            tutorialList[6].tutorialGB.SetActive( true );
        }
    }

    /// <summary>
    /// Gives every panel its page 0 in the current language and gives the two box-card labels the
    /// name of hat 0 and of consumable item 1. For Chinese, it switches each font to
    /// shopManager.arialFont before setting the text.
    /// </summary>
    void SetTutorialText()
    {
        if( SaveAndLoad.languageNum == 1 )
        {
            for( int i = 0; i < tutorialList.Length; i++ )
            {
                tutorialList[i].explanationText.text = tutorialList[i].korExplanation[0];
            }
            
            boxcard0Text.text  = shopManager.normalHatPro[0].korName;
            boxcard1Text.text = boxcardManager.consumableItemKorName[1];
        }

        else if( SaveAndLoad.languageNum == 2 )
        {
            for( int i = 0; i < tutorialList.Length; i++ )
            {
                tutorialList[i].explanationText.text = tutorialList[i].romExplanation[0];
            }
            
            boxcard0Text.text  = shopManager.normalHatPro[0].romName;
            boxcard1Text.text = boxcardManager.consumableItemRomName[1];
        }

        else if( SaveAndLoad.languageNum == 3 )
        {
            for( int i = 0; i < tutorialList.Length; i++ )
            {
                tutorialList[i].explanationText.font = shopManager.arialFont;
                tutorialList[i].explanationText.text = tutorialList[i].chsExplanation[0];
            }
            
            boxcard0Text.font = shopManager.arialFont;
            boxcard1Text.font = shopManager.arialFont;
            
            boxcard0Text.text  = shopManager.normalHatPro[0].chsName;
            boxcard1Text.text = boxcardManager.consumableItemChsName[1];
        }

        else
        {
            for( int i = 0; i < tutorialList.Length; i++ )
            {
                tutorialList[i].explanationText.text = tutorialList[i].engExplanation[0];
            }
            
            boxcard0Text.text = shopManager.normalHatPro[0].engName;
            boxcard1Text.text = boxcardManager.consumableItemEngName[1];
        }
    }

    public void TutorialButton_0()
    {
        SoundManager.Instance.ClickSound();

        if( SaveAndLoad.languageNum == 1 )
        {
            tutorialList[0].explanationText.text = tutorialList[0].korExplanation[1];
        }

        else if( SaveAndLoad.languageNum == 2 )
        {
            tutorialList[0].explanationText.text = tutorialList[0].romExplanation[1];
        }

        else if( SaveAndLoad.languageNum == 3 )
        {
            tutorialList[0].explanationText.font = shopManager.arialFont;
            tutorialList[0].explanationText.text = tutorialList[0].chsExplanation[1];
        }

        else
        {
            tutorialList[0].explanationText.text = tutorialList[0].engExplanation[1];
        }
        
        tutorialStartButton.SetActive( true );
        // Disabling the panel's Button stops another click from rerunning this method; the
        // separate start button carries the flow on.
        tutorialList[0].tutorialGB.GetComponent<Button>().enabled = false;
    }

    public void TutorialStartButton_0()
    {
        tutorialList[0].tutorialGB.SetActive( false );
        
        // Invoke counts down in scaled time, so these delays only run while time is running; each
        // button restores time before scheduling the next step.
        Invoke( "Tutorial_1" , 3f );
    }

    void Tutorial_1()
    {
        // Pauses play while panel 1 is up; TutorialButton_1 restores it.
        SaveAndLoad.Instance.TimeScaleStopController();
        
        tutorialList[1].tutorialGB.SetActive( true );
    }

    public void TutorialButton_1()
    {
        SoundManager.Instance.ClickSound();

        SaveAndLoad.Instance.TimeScaleRestoreController();
        tutorialList[1].tutorialGB.SetActive( false );

        Invoke( "Tutorial_2" , 3f );
    }

    void Tutorial_2()
    {
        SaveAndLoad.Instance.TimeScaleStopController();

        tutorialList[2].tutorialGB.SetActive( true );
    }


    public void TutorialButton_2()
    {
        SoundManager.Instance.ClickSound();
        
        SaveAndLoad.Instance.TimeScaleRestoreController();
        tutorialList[2].tutorialGB.SetActive( false );

        Invoke( "Tutorial_3" , 3f );
    }

    void Tutorial_3()
    {
        // Cleared before panel 3 shows, so puffTutorial is already false while the last panel of
        // the first tutorial is up.
        puffTutorial = false;

        SaveAndLoad.Instance.TimeScaleStopController();
        
        tutorialList[3].tutorialGB.SetActive( true );
    }

    public void TutorialButton_3()
    {
        SaveAndLoad.Instance.TimeScaleRestoreController();
        tutorialList[3].tutorialGB.SetActive( false );

        // The box appears two seconds after time is restored, at spawnPos with no rotation.
        Invoke( "SpawnBox" , 2f );
    }

    void SpawnBox()
    {
        Instantiate( box , spawnPos.position , Quaternion.identity );
    }

    /// <summary>
    /// Only shows panel 4; Tutorial_4_Boxcard0_ButtonClick hides it again.
    /// </summary>
    public void Tutorial_4_Boxcard0()
    {
        tutorialList[4].tutorialGB.SetActive( true );
    }

    public void Tutorial_4_Boxcard0_ButtonClick()
    {
        SoundManager.Instance.ClickSound();
        tutorialList[4].tutorialGB.SetActive( false );
    }

    public void Tutorial_5_Boxcard1()
    {
        tutorialList[5].tutorialGB.SetActive( true );
    }

    public void Tutorial_5_Boxcard1_ButtonClick()
    {
        SoundManager.Instance.ClickSound();
        tutorialList[5].tutorialGB.SetActive( false );
    }

    public void TutorialButton_6()
    {
        tutorialList[6].tutorialGB.SetActive( false );
        tutorialList[7].tutorialGB.SetActive( true );
    }

    public void TutorialButton_7()
    {
        // The second page uses index 1 of the chosen language's array, so panel 7 needs two
        // strings per language.
        if( tutorial7ClickNumber == 0 )
        {
            SoundManager.Instance.ClickSound();
        
            if( SaveAndLoad.languageNum == 1 )
            {
                tutorialList[7].explanationText.text = tutorialList[7].korExplanation[1];
            }

            else if( SaveAndLoad.languageNum == 2 )
            {
                tutorialList[7].explanationText.text = tutorialList[7].romExplanation[1];
            }

            else if( SaveAndLoad.languageNum == 3 )
            {
                tutorialList[7].explanationText.font = shopManager.arialFont;
                tutorialList[7].explanationText.text = tutorialList[7].chsExplanation[1];
            }

            else
            {
                tutorialList[7].explanationText.text = tutorialList[7].engExplanation[1];
            }
        }

        else if( tutorial7ClickNumber == 1 )
        {
            SoundManager.Instance.ClickSound();

            tutorialList[7].tutorialGB.SetActive( false );
            tutorialList[8].tutorialGB.SetActive( true );
        }
        
        tutorial7ClickNumber++;
    }

    public void TutorialButton_8()
    {
        tutorialList[8].tutorialGB.SetActive( false );
        // Marks the second tutorial done, so Start skips panel 6 from then on.
        DataManager.Instance.tutorial[1] = true;
    }
}
