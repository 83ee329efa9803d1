/*
 * Copies the serialized Const asset into static constData, so any code can read it without an
 * instance. It also holds static state shared across screens, such as the current stage and level
 * and a coin reward multiplier. StageLevel is a pair of zero-based indices whose equality
 * operators compare both fields.
 */
using UnityEngine;

public class GlobalValue : Singleton<GlobalValue>{
    [SerializeField] private Const constDataAsset;
    public static Const constData;

    public static bool isBeforeMainMenuScene = false;
    public static StageLevel currSL = new StageLevel(0, 0);
    public static int multipleRewardCoin = 1;

    public void InitGlobalValue(){
        // constData stays null until this runs, so readers such as PlayerDataManager must be
        // initialised after it.
        constData = constDataAsset;
    }
}

[System.Serializable]
public struct StageLevel{
    public int stageIdx;
    public int levelIdx;

    public StageLevel(int stIdx, int lvIdx){
        this.stageIdx = stIdx;
        this.levelIdx = lvIdx;
    }
    public static bool operator==(StageLevel sl1, StageLevel sl2){
        if(sl1.stageIdx != sl2.stageIdx){
            return false;
        }
        if(sl1.levelIdx != sl2.levelIdx){
            return false;
        }

        return true;
    }

    public static bool operator!=(StageLevel sl1, StageLevel sl2){
        if(sl1.stageIdx != sl2.stageIdx){
            return true;
        }
        if(sl1.levelIdx != sl2.levelIdx){
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        // Shows the indices one-based. For example, stageIdx 0 and levelIdx 4 give "1-5".
        return ((stageIdx + 1) + "-" + (levelIdx + 1));
    }

    public string ToStringForDebug(){
        return "Stage Idx: " + this.stageIdx + ", Level Idx: " + this.levelIdx;
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
