using UnityEngine;

public class StageModel
{
    // ---------------------------------------------------
    // name : StageModel
    // desc : StageModel for grid
    // ---------------------------------------------------

    //=====================================================
    // Public members
    //=====================================================

    public int stageIdx;

    public StageButtonType buttonType;
}
