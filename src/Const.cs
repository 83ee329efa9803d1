/*
 * Holds the game's tunable numbers and colours as a ScriptableObject asset made from the Create
 * menu. GameUtil reads it through GlobalValue.constData, for example to map quiz numbers onto
 * stages.
 */
using UnityEngine;

// 전역적으로 사용되는 상수값
[CreateAssetMenu(fileName = "ConstData", menuName = "Const", order = 1)]
public class Const : ScriptableObject
{
    /// <summary>
    /// The levels-per-stage value is a divisor in the quiz-number mapping, so it must be above
    /// zero.
    /// </summary>
    [Header("Game System")]
    public int levelCntByOneStage;
    public int levelClearCoin;
    public int eraserCost;
    public int eraseUseMaxCnt;
    public int eraseDeleteWords;
    public int hintCost;
    public int imageHintCost;
    public int[] coinProductValue;

    [Header("Ads")]
    public int intersitialInterval;
    public int intersitialStartQuizNum;
    public int showAdRewardCoin;
    public int evnetAdMultiple;
    public int bonusCoinPopupDelayHour;
    public int[] localPushIntervalDay;
    public int[] showReviewLevel; // 구글 인앱 리뷰 띄우는 레벨.
    public string andLink;
    public string iosLink;


    public bool gameReset ;

    /// <summary>
    /// These colours stay white until they are set on the asset.
    /// </summary>
    [Header("StageSelect Color")]
    public Color stageBtnBG_Clear = Color.white;
    public Color stageBtnBG_Lock = Color.white;
    public Color stageBtnText_Clear = Color.white;
    public Color stageBtnText_Doing = Color.white;
    public Color stageBtnText_Lock = Color.white;

    [Header("InGame Color")]
    public Color exampleBlock_Text = Color.white;
    public Color answerBlock_BG = Color.white;
    public Color answerBlock_Hint = Color.white;
    public Color bottomButton_BG = Color.white;
    public Color imageHintButton_BG = Color.white;
}
