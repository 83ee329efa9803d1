/*
 * Static helpers load saved values with fallbacks, convert between one-based quiz numbers and
 * zero-based stage and level indices, and compute a layout offset.
 */
using UnityEngine;

public static class GameUtil
{
    public static T ES2Load<T>(string identifier, T defaultT)
    {
        // A missing key returns the default without trying a load; a load that throws logs the key
        // and returns the same default.
        if (!ES2.Exists(identifier))
        {
            return defaultT;
        }

        try
        {
            return ES2.Load<T>(identifier);
        }
        catch
        {
            Debug.Log("Load Fail!!, " + identifier);
            return defaultT;
        }
    }


    public static T[] ES2LoadArray<T>(string identifier, T[] defaultT)
    {
        if (!ES2.Exists(identifier))
        {
            return defaultT;
        }

        try
        {
            return ES2.LoadArray<T>(identifier);
        }
        catch
        {
            Debug.Log("Load Fail!!, " + identifier);
            return defaultT;
        }
    }

    // =====================================StageLevel Statics =================================
    public static StageLevel GetStageLvelByQuizNum(int quizNum)
    {
        int oneStageLevelCnt = GlobalValue.constData.levelCntByOneStage;


        // With 20 levels per stage, quiz 45 gives 44 / 20 and 44 % 20, which is stage 2, level 4;
        // GetQuizNumByStageLevel reverses this as 2 * 20 + 5 = 45.
        return new StageLevel((quizNum - 1) / oneStageLevelCnt, (quizNum - 1) % oneStageLevelCnt);
    }

    public static int GetQuizNumByStageLevel(StageLevel sl)
    {
        return sl.stageIdx * GlobalValue.constData.levelCntByOneStage + (sl.levelIdx + 1);

    }

    public static float GetDivideStartPos(float targetSize, float targetMargin, float totalCnt, bool isFirstMinus = true)
    {
        // Gives the first of totalCnt items centred on zero and spaced size plus margin apart:
        // size 100, margin 20 and three items give -(50 + 10) * 2 = -120.
        return (isFirstMinus ? -1 : 1) * (targetSize / 2f + targetMargin / 2f) * (totalCnt - 1);
    }

    public static StageLevel GetNextSL(StageLevel sl)
    {
        StageLevel tempSl = sl;
        if (sl.levelIdx + 1>= GlobalValue.constData.levelCntByOneStage)
        {
            tempSl.stageIdx++;
            tempSl.levelIdx = 0;
            
        }
        else
        {
            tempSl.levelIdx++;
        }
        return tempSl;
    }

    public static bool IsLast(this StageLevel sl)
    {
        if(sl == Singleton<PlayerDataManager>.Instance.GetUserInfo().lastSL)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsFinalLevel(StageLevel sl)
    {
        // Returns true once the quiz number passes quizCnt: with 20 per stage and 100 quizzes,
        // stage 5 level 0 gives 101.
        if (sl.stageIdx * GlobalValue.constData.levelCntByOneStage + (sl.levelIdx + 1) > Singleton<QuizDataManager>.Instance.quizCnt)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
