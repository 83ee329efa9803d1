/*
 * Owns the current quiz board, instantiated from a prefab by quiz type; only FourImage is
 * supported and any other type throws. PreInitQuizArea can create the board ahead of time,
 * InitQuizArea creates one if none exists and fills it for the stage level, and ReleaseQuizArea
 * either clears it for reuse or releases it and drops the reference so the next InitQuizArea
 * builds a new one.
 */
using UnityEngine;

public class QuizArea : MonoBehaviour {
	//4Image Board
	[SerializeField]
	FourImageBoard fourImgBoardPrefab;

	IQuizBoard curQuizBoard;

	public void PreInitQuizArea(QuizType preInitType) {
		curQuizBoard = CreateQuizBoard(preInitType);
	}
	
	#region Show
	public void InitQuizArea(QuizType quizType, StageLevel curSL) {
		if (curQuizBoard == null) {
			curQuizBoard = CreateQuizBoard(quizType);
			if (curQuizBoard == null)
				throw new UnityException("Quiz board is Wrong!!");
		}
		curQuizBoard.InitQuizBoard(curSL);
	}
	#endregion

	#region Release
	public void ReleaseQuizArea(bool isReuse = true) {
		// curQuizBoard is used without a null check, so a board must exist before release.
		curQuizBoard.ReleaseQuizBoard(isReuse);
		if (!isReuse)
			curQuizBoard = null;
	}
	#endregion
	
	#region etc
	IQuizBoard CreateQuizBoard(QuizType quizType) {
		switch(quizType) {
			case QuizType.FourImage:
				return Instantiate<FourImageBoard>(fourImgBoardPrefab, transform, false);
			default:
				throw new UnityException("QuizType is Not impl.., QuizType: "+quizType.ToString());
		}
	}
	#endregion
}
