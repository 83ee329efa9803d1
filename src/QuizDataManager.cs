/*
 * Reads every line of the quiz text asset into MoMoQuizData at startup, throwing on the first
 * malformed line, blank lines included, with its one-based number, then derives how many stages
 * the quizzes fill. Lookups by stage level go through GameUtil's quiz number, which counts from
 * one.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class QuizDataManager : Singleton<QuizDataManager> {
	public TextAsset quizTextAsset;
	public int stageCnt { private set; get; }
	public int quizCnt { private set; get; }
	List<MoMoQuizData> quizList = new List<MoMoQuizData>();

	//Called by GameManager
	public void InitQuizDataManager() {
		quizCnt = 0;
		stageCnt = 0;
		using (StringReader reader = new StringReader(quizTextAsset.text)) {
			string line = string.Empty;
			while((line = reader.ReadLine()) != null) {
				quizCnt++;
				MoMoQuizData tmp = new MoMoQuizData();
				if (tmp.IsClear(line) == false)
					throw new UnityException("Quiz is not Clear!!, QuizNum: "+quizCnt);
				tmp.AcceptQuiz(line);
				quizList.Add(tmp);
			}
		}

		//Need to Count Stage!
		int levelCntByOneStage = GlobalValue.constData.levelCntByOneStage;
		quizCnt = quizList.Count;
		// Ceiling division, so levelCntByOneStage must be nonzero: with 10 levels per stage, 25
		// quizzes give 2 + 1 = 3 stages and 20 give exactly 2.
		stageCnt = (quizCnt / levelCntByOneStage) + ((quizCnt % levelCntByOneStage) == 0 ? 0 : 1);
	}

	public MoMoQuizData GetQuizByStageLevel(StageLevel sl) {
		int quizIdx = GameUtil.GetQuizNumByStageLevel(sl) - 1;
		// Quiz number 1 maps to index 0; numbers past the loaded count throw rather than wrap.
		if (quizIdx < 0 || quizIdx > quizList.Count-1)
			throw new UnityException("QuizIdx is Over!!!! Danger!, SL: "+sl.ToStringForDebug()+", quizIdx:"+quizIdx);
		return quizList[quizIdx];
	}

	public int GetQuizCount() {
		return quizList.Count;
	}
}
