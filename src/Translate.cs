/*
 * Sets the text of the main UI labels in one language when the scene starts.
 * SaveAndLoad.languageNum picks it: 1 is Korean, 2 Romanian, 3 Simplified Chinese and any other
 * value English. The choice is made once in Start, so a later change to languageNum does not
 * relabel these fields until a new instance starts. Only the Chinese branch changes fonts.
 */
using UnityEngine;
using UnityEngine.UI;


public class Translate : MonoBehaviour {

    public Text tapToStartText;
    public Text settingTitleText;
    public Text giveUpText;
    public Text resumeText;
    public Text resultTitleText;
    public Text bestRecordText;
    public Text equippmentUnlockText;
    public Text distanceText;
    public Text nextLevelText;
    public Text goldText;
    public Text labText;
    public Text foundBoxText;
    public Text foundBoxExplanationText;
    public Text yesText;
    public Text quitGameText;
    public Text yesQuit;
    public Text noQuit;

    /// <summary>
    /// Only the Chinese branch assigns this font; the other branches keep whatever font each label
    /// already has.
    /// </summary>
    public Font arialFont;

    /// <summary>
    /// Every branch writes every Text field, so each must be assigned in the Inspector; a missing
    /// reference makes Start throw partway through and leaves the rest of the labels unchanged.
    /// </summary>
    void Start()
    {
        // The branches are tested in the order 1, 2, 3; any other number, including 0, falls
        // through to English.
        if( SaveAndLoad.languageNum == 1 )
        {
            // Korean labels, drawn in each label's existing font.
            tapToStartText.text = "- 탭을 눌러 시작 -";
            settingTitleText.text = "설정";
            giveUpText.text = "포기";
            resumeText.text = "재개";
            
            resultTitleText.text = "결과";
            bestRecordText.text = "최고 점수!";
            equippmentUnlockText.text = "새로운 아이템 개방!";
            distanceText.text = "이동거리";
            nextLevelText.text = "다음 레벨";
            goldText.text = "골드";
            labText.text = "실험실";
            
            foundBoxText.text = "박스 발견";
            foundBoxExplanationText.text = "무작위 아이템을 가져가세요!";
            yesText.text = "예";
            quitGameText.text = "게임을 종료하시겠습니까?";
            yesQuit.text = "네";
            noQuit.text = "아니오";
        }

        else if( SaveAndLoad.languageNum == 2 )
        {
            // Romanian labels; yesText and yesQuit get the same word here.
            tapToStartText.text = "-Atingeți pentru a începe-";
            settingTitleText.text = "SETĂRI";
            giveUpText.text = "Renunță";
            resumeText.text = "Continuare";
            
            resultTitleText.text = "REZULTAT";
            bestRecordText.text = "Cel mai mare record!";
            equippmentUnlockText.text = "Echipament deblocat!";
            distanceText.text = "Distanță";
            nextLevelText.text = "următorul nivel";
            goldText.text = "Aur";
            labText.text = "Laborator";
            
            foundBoxText.text = "AI GĂSIT O CUTIE";
            foundBoxExplanationText.text = "Luați obiecte aleatorii!";
            yesText.text = "Da";
            quitGameText.text = "Vrei să ieși din joc?";
            yesQuit.text = "Da";
            noQuit.text = "Nup";
        }
        
        else if( SaveAndLoad.languageNum == 3 )
        {
            // All seventeen labels switch to arialFont before their Chinese text is set.
            tapToStartText.font = arialFont;
            settingTitleText.font = arialFont;
            giveUpText.font = arialFont;
            resumeText.font = arialFont;
            resultTitleText.font = arialFont;
            bestRecordText.font = arialFont;
            equippmentUnlockText.font = arialFont;
            distanceText.font = arialFont;
            nextLevelText.font = arialFont;
            goldText.font = arialFont;
            labText.font = arialFont;

            foundBoxText.font = arialFont;
            foundBoxExplanationText.font = arialFont;
            yesText.font = arialFont;
            quitGameText.font = arialFont;
            yesQuit.font = arialFont;
            noQuit.font = arialFont;

            tapToStartText.text = "- 点按开始 -";
            settingTitleText.text = "设置";
            giveUpText.text = "放弃";
            resumeText.text = "继续";
            
            resultTitleText.text = "成就";
            bestRecordText.text = "最高记录!";
            equippmentUnlockText.text = "解锁新装备!";
            distanceText.text = "距离";
            nextLevelText.text = "下一级";
            goldText.text = "金币";
            labText.text = "实验室";
            
            foundBoxText.text = "发现箱子";
            foundBoxExplanationText.text = "选各种礼包!";
            yesText.text = "是";
            quitGameText.text = "你要退出游戏吗?";
            yesQuit.text = "是";
            noQuit.text = "不是";
        }

        else
        {
            // Fallback for any languageNum other than 1, 2 or 3.
            tapToStartText.text = "-Tap to Start-";
            settingTitleText.text = "SETTING";
            giveUpText.text = "Give Up";
            resumeText.text = "Resume";
            
            resultTitleText.text = "RESULT";
            bestRecordText.text = "Best Record!";
            equippmentUnlockText.text = "Equippedment unlock!";
            distanceText.text = "Distance";
            nextLevelText.text = "Next Level";
            goldText.text = "Gold";
            labText.text = "Lab";
            
            foundBoxText.text = "FOUND BOX";
            foundBoxExplanationText.text = "Get random items!";
            yesText.text = "Yes";
            quitGameText.text = "Do you want to quit the game?";
            yesQuit.text = "Yes";
            noQuit.text = "Nope";
        }
    }
}
