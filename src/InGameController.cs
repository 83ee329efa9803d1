/*
 * Runs one stage of play through a MonsterLove state machine with None, EnterGame and ClearGame
 * states, driving the quiz, solving, bottom and result areas. PreInit must run before InitGame,
 * since InitGame ends by switching the machine that PreInit creates. Reaching ClearGame plays the
 * end animations. For the last level of a stage it then advances the saved progress, pays the
 * clear coin and resets hints, and the result animation shows whether coin was paid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MonsterLove.StateMachine;
using SmartLocalization;
using Firebase.Analytics;
using GarmeRen;

public class InGameController : Singleton<InGameController>
{
	// ---------------------------------------------------
	// name : InGameController
	// desc : InGameController
	// ---------------------------------------------------

	//=====================================================
	// Serialize members
	//=====================================================
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private QuizArea quizArea;

	[SerializeField]
	private SolvingArea solvingArea;

	[SerializeField]
	private BottomArea bottomArea;

	[SerializeField]
	private ResultArea resultArea;


	//=====================================================
	// Private members
	//=====================================================

	private StateMachine<GameState> fsm;

	private bool isRewaredCoin;


	//=====================================================
	// Functions
	//=====================================================

	public void PreInit()
	{
		// The state machine binds to methods on this object named State_Enter, so EnterGame_Enter
		// and ClearGame_Enter run when those states are entered, and the IEnumerator one runs as a
		// coroutine.
		fsm = StateMachine<GameState>.Initialize(this);

		solvingArea.PreInitSolvingArea(this);
		quizArea.PreInitQuizArea(QuizType.FourImage);
		bottomArea.PreInitBottomArea();
	}

	public void InitGame()
	{
		var userInfo = Singleton<PlayerDataManager>.Instance.GetUserInfo();
		var quiz = Singleton<QuizDataManager>.Instance.GetQuizByStageLevel(GlobalValue.currSL);
		bool isLast = GameUtil.IsLast(GlobalValue.currSL);
		// Saved answer hints and deleted words apply only when GameUtil.IsLast holds for the
		// current stage level; otherwise the solving area starts with empty arrays.
		var ansHints = isLast ? userInfo.ansHints : new int[0];
		var deleteWords = isLast ? userInfo.deleteWords : new int[0];

		titleText.text = "STAGE  " + GlobalValue.currSL.ToString();
		quizArea.InitQuizArea(QuizType.FourImage, GlobalValue.currSL);
		solvingArea.InitSolvingArea(quiz.answer, quiz.quizWord, ansHints, deleteWords);
		bottomArea.SetActiveBottomArea(true);
		resultArea.InitPlayResultAnimation();

		// 최초 스테이지 인지 확인해서 튜토리얼 시작
		if (GlobalValue.currSL == new StageLevel(0, 0) && userInfo.isDoneTutorial == false)
		{
			Singleton<TutorialManager>.Instance.StartTutorial();
			// The tutorial flag is saved as soon as the tutorial starts, so leaving mid-tutorial
			// does not bring it back on the next visit to stage level 0,0.
			Singleton<PlayerDataManager>.Instance.SetTutorialDone(true);
		}

		isRewaredCoin = false;
		fsm.ChangeState(GameState.EnterGame);
	}

	public void ReleaseGame()
	{
		StopAllCoroutines();

		if (Singleton<TutorialManager>.Instance.isTutorial)
		{
			Singleton<TutorialManager>.Instance.EndTutorial();
		}
		
		quizArea.ReleaseQuizArea(true);
		solvingArea.ReleaseSolvingArea(true, true);

		fsm.ChangeState(GameState.None);
	}

	public void ResetGame()
	{
		// Releasing before InitGame ends any tutorial, stops this component's coroutines and puts
		// the machine in None before the stage is set up again.
		ReleaseGame();
		InitGame();
	}


	//=====================================================
	// FSM functions
	//=====================================================

	public void EnterGame_Enter()
	{
		solvingArea.ShowExampleButtons();
	}

	public IEnumerator ClearGame_Enter()
	{
		// Touch stays disabled across both end animation phases and is re-enabled only after the
		// areas have been released.
		Singleton<GameSceneManager>.Instance.disableTouch = true;
		solvingArea.FixingAnswerField();
		yield return solvingArea.StartEndAnimation(0);

		quizArea.ReleaseQuizArea(true);
		solvingArea.ReleaseSolvingArea(false, true);
		bottomArea.SetActiveBottomArea(false);
		yield return solvingArea.StartEndAnimation(1);

		Singleton<GameSceneManager>.Instance.disableTouch = false;

		// 마지막 fsm에서 코인 보상 다루기
		if (GameUtil.IsLast(GlobalValue.currSL))
		{
			// 4지선다, 9문제 마다 문제 번호 로깅
			var quizNum = GameUtil.GetQuizNumByStageLevel(GlobalValue.currSL);
			// Logging happens only for quiz numbers 1, 10, 19 and so on; see IsLogQuizNum.
			if (IsLogQuizNum(quizNum))
			{
				Singleton<AnalyticsManager>.Instance.SetQuizNumLog(quizNum);
			}

			SetLastStage();

			var coin = Singleton<PlayerDataManager>.Instance.GetUserInfo().coin;
			Singleton<PlayerDataManager>.Instance.SetCoin(coin + GlobalValue.constData.levelClearCoin);
			Singleton<PlayerDataManager>.Instance.ResetHint();
			isRewaredCoin = true;
		}

		// The coin flag stays false here unless the last-level branch above ran in this clear.
		resultArea.PlayResultAnimation(isRewaredCoin);
	}


	//=====================================================
	// Callback functions
	//=====================================================

	public void OnCleared()
	{
		fsm.ChangeState(GameState.ClearGame);
	}


	//=====================================================
	// User data functions
	//=====================================================

	private void SetLastStage()
	{
		// GameUtil.GetNextSL is given the saved lastSL rather than currSL, so saved progress moves
		// one step each time a last level is cleared.
		var nextSL = GameUtil.GetNextSL(Singleton<PlayerDataManager>.Instance.GetUserInfo().lastSL);
		Singleton<PlayerDataManager>.Instance.SetLastStage(nextSL);
	}


	//=====================================================
	// External functions
	//=====================================================

	public bool IsSolvingGame()
	{
		return fsm.State == GameState.EnterGame;
	}


	//=====================================================
	// Bug
	//=====================================================

	public void Bug()
	{
		Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinWithAnimation(1000, transform.localPosition, 0, true, 0f, 0.5f);
	}


	//=====================================================
	// Helper functions
	//=====================================================

	private bool IsLogQuizNum(int quizNum)
	{
		// Counts from 1 in steps of 9: quizNum 10 gives 9 % 9 == 0 and logs, while quizNum 11
		// gives 10 % 9 == 1 and does not.
		if ((quizNum - 1) % 9 == 0)
		{
			return true;
		}

		return false;
	}
}
