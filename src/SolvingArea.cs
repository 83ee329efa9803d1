using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolvingArea : MonoBehaviour, BlockListener {
	[SerializeField]
	AnswerField answerField;
	[SerializeField]
	ExampleField exampleField;
	[SerializeField]
	WrongEffect wrongEffect;

	string answer;				// 정답
	string[] ansCell;			// 정답에 배치된 어휘들
	string[] exampleCell;		// 연습장에 배치된 어휘들
	int[] ansCellexampleIdxs;	// 정답 어휘와 대응하는 연습장 어휘 IDX

	int[] answerIdxForExample;	// 연습장에서 정답에 배치되는 어휘의 IDX
	bool[] canDeleteExampleIdxs;	// 연습장에서 사라질 수 있는(지우개 쓸 수 있는) IDX
	bool[] canHintAnsIdxs;		// 힌트를 쓸수 있는(정답에 힌트 쓸 수 있는) IDX

	int tempDeleteCnt;			// 현재 스테이지에서 지우개 썼던 횟수

	// 연습장 버튼 보여줄 때 돌던 코루틴(파괴시 참조 날리기 위함)
	Coroutine showExamRoutine;
	// 내가 속한 게임 인스턴스
	InGameController ingameInstance;

	public void PreInitSolvingArea(InGameController instance)
	{
		ingameInstance = instance;

		answerField.PreInitAnswerField();
		exampleField.PreInitExampleField();
		wrongEffect.PreInitWrongEffect();
	}

	// 문제 풀이할 수 있도록 초기화
	// => 정답배열 한 칸, 연습장 한 칸, 지워진 어휘, 이미 배치된 정답 배치
	public void InitSolvingArea(string answer, string[] examples, int[] ansHint, int[] deleteWordIdxs)
	{
		// 정답
		this.answer = answer;
		// 정답칸 초기화
		answerField.InitAnswerField(answer, this);
		// 연습장칸 초기화
		exampleField.InitExampleField(examples, deleteWordIdxs, this);

		// 연습장 초기화
		exampleCell = examples;
		// 정답칸 초기화
		ansCell = new string[answer.Length];
		// 연습장-정답 IDX 초기화
		ansCellexampleIdxs = new int[answer.Length];
		// 초반 세팅
		answerIdxForExample = exampleField.GetAnswerWordIdxs(answer);
		// 지우개로 없앨 수 있는 어휘 IDX 초기화
		canDeleteExampleIdxs = new bool[examples.Length];
		// 힌트로 띄워줄 어휘 IDX 초기화
		canHintAnsIdxs = new bool[answer.Length];

		// 지우개 횟수 저장용 변수 초기화
		tempDeleteCnt = 0;

		wrongEffect.InitWrongEffect(answer.Length);

		for(int i = 0; i < ansCell.Length; i++)
		{
			ansCell[i] = string.Empty;
			canHintAnsIdxs[i] = true;
			ansCellexampleIdxs[i] = 99;
		}

		for(int i = 0; i < ansHint.Length; i++)
		{
			int ansIdx = ansHint[i];
			if(ansIdx > answer.Length - 1)
			{
				throw new UnityException("ansHint is over than answer Length!!!, ansHint[i]: " + ansIdx + ", answerLen: " + answer.Length);
			}

			ansCell[ansIdx] = answer[ansIdx].ToString();
		}

		// 힌트로 쓰인 단어는 정답칸에 배치
		for(int i = 0; i < ansHint.Length; i++)
		{
			for(int j = 0; j < answerIdxForExample.Length; j++)
			{
				int exIdx = answerIdxForExample[j];
				if(answer[ansHint[i]].ToString() == exampleCell[exIdx] && !exampleField.GetExamBlock(exIdx).isDeleted)
				{
					canDeleteExampleIdxs[exIdx] = false;
					canHintAnsIdxs[ansHint[i]] = false;

					exampleField.PressBlock(exIdx, true);
					answerField.FillBlock(ansHint[i], answer[ansHint[i]].ToString(), exIdx, true);
					break;
				}
			}
		}

        // 모든 연습장 IDX마다
        for (int i = 0; i < canDeleteExampleIdxs.Length; i++)
		{
			// 일단 지우기 가능하도록 세팅하고
			canDeleteExampleIdxs[i] = true;

			// 이미 지워진 녀석들은 false로 세팅하고 연습장에서 지움
			for(int j = 0; j < deleteWordIdxs.Length; j++)
			{
				if(i == deleteWordIdxs[j])
				{
					canDeleteExampleIdxs[i] = false;
					exampleField.PressBlock(deleteWordIdxs[j], true);
					break;
				}
			}

			// 정답에 들어갈 녀석들은 false로 세팅
			for(int j = 0; j < answerIdxForExample.Length; j++)
			{
				if(i == answerIdxForExample[j])
				{
					canDeleteExampleIdxs[i] = false;
					break;
				}
			}
		}

		if(IsCorrect())
		{
			answerField.SetColorToExample();
			ingameInstance.OnCleared();
		}
	}

	// 풀이 Area 리셋
	public void ReleaseSolvingArea(bool relAnswer, bool relExample)
	{
		if(showExamRoutine != null)
		{
			StopCoroutine(showExamRoutine);
			showExamRoutine = null;
		}

		if(relAnswer) answerField.ReleaseAnswerField();
		if(relExample) exampleField.ReleaseExampleField();
	}

	// 풀이가 완료되면 정답 어휘를 고정해준다.
	public void FixingAnswerField()
	{
		answerField.FixedBlocks();
	}

	// 풀이 Area에서 스펠링이 들어갈 連語(연어)를 보여준다.
	public void ShowExampleButtons()
	{
		showExamRoutine = StartCoroutine(exampleField.ShowExamples());
	}

	public IEnumerator StartEndAnimation(int idx)
	{
		if(idx == 0) yield return answerField.WaveAnswers();
		else if(idx == 1) yield return answerField.MoveUpAnswers();
    }

	/// <summary>
	/// 單語(단어) 버튼을 누르면 호출되는 함수
	/// </summary>
	/// <param name="btType">연습장 버튼일까 아니면 정답칸 버튼일까</param>
	/// <param name="idx">몇 번째 IDX의 버튼일까</param>
	/// <param name="source">그 버튼의 모양은</param>
	public void OnPressTextBlock(BlockTextType btType, int idx, string source)
	{
		// 정답칸 버튼을 눌렀다면
		if(btType == BlockTextType.Answer)
		{
			if(ansCell[idx] == null)
			{
				throw new UnityException("ansCell Idx is Wrong!!, Idx: " + idx);
			}
			exampleField.UnPressBlock(ansCellexampleIdxs[idx]);
			ansCellexampleIdxs[idx] = 99;
		}
		// 연습장 버튼을 눌렀다면
		else if(btType == BlockTextType.Example)
		{
			if(exampleCell[idx] == null)
			{
				throw new UnityException("exampleCell Idx is Wrong!!, Idx: " + idx);
			}

			// 정답칸에 빈 칸을 찾아서 넣어줌
			for(int i = 0; i < ansCell.Length; i++)
			{
				if(ansCell[i] == string.Empty)
				{
					ansCell[i] = exampleCell[idx];
					ansCellexampleIdxs[i] = idx;
					// 정답칸 텍스트버튼 화면에 보여주고
					answerField.FillBlock(i, exampleCell[idx], idx);

					break;
				}
			}

			// 정답칸이 다 찼다면
			if(IsFullAnsCell())
			{
				// 제대로 쓰는 것까지 풀었다면
				if(IsCorrect())
				{
					answerField.SetColorToExample();
					ingameInstance.OnCleared();
				}
				// 틀린 답을 풀었다면
				else{
					wrongEffect.ShowWrongEffect();
				}
			}
		}
	}

	// 아이템을 사용했을 때 처리해주는 함수
	public bool UseItem(ItemType useItem)
	{
		switch(useItem)
		{
		case ItemType.Eraser:
			int deleteCount = GameUtil.IsLast(GlobalValue.currSL) ? Singleton<PlayerDataManager>.Instance.GetUserInfo().deleteCount : tempDeleteCnt;
			if(deleteCount >= GlobalValue.constData.eraseUseMaxCnt)
			{
				return false;
			}

			// 지우개로 지워진 연습장 버튼을 제외한 연습장 버튼의 갯수
			int avalibleEraseCnt = 0;
			// 지울 수 있는 연습장 버튼마다
			for(int i = 0; i < canDeleteExampleIdxs.Length; i++)
			{
				if(canDeleteExampleIdxs[i]) avalibleEraseCnt++;
				else
				{
					for(int j = 0; j < answerIdxForExample.Length; j++)
					{
						if(i == answerIdxForExample[j]) { avalibleEraseCnt++; break; }
					}
				}
			}

			int[] deleteWords = GetDeletingWords(GlobalValue.constData.eraseDeleteWords);
			if(deleteWords.Length == 0) return false;

			for(int i = 0; i < deleteWords.Length; ++i)
			{
				int deleteIdx = deleteWords[i];

				for(int j = 0; j < ansCellexampleIdxs.Length; j++)
				{
					if(deleteIdx == ansCellexampleIdxs[j])
					{
						answerField.UnFillBlockByExamIdx(deleteIdx);
						break;
					}
				}

				canDeleteExampleIdxs[deleteIdx] = false;
				exampleField.PressBlock(deleteIdx, true);
			}

			if(GameUtil.IsLast(GlobalValue.currSL))
			{
				Singleton<PlayerDataManager>.Instance.AddDeleteWords(deleteWords);
				Singleton<PlayerDataManager>.Instance.AddDeleteCount(1);
			}
			else
			{
				tempDeleteCnt++;
			}
			break;
		case ItemType.Hint:
			int ansRandIdx = GetShowAnsRandIdx();
			if(ansRandIdx == 99) return false;

			// 연습장을 돌면서
			for(int i = 0; i < exampleCell.Length; i++)
			{
				// 내가 보여주려고 힌트로 들어온 文句(문구)가 연습장에 존재한다면
				string ansSpell = answer[ansRandIdx].ToString();
				if(ansSpell == exampleCell[i] && !exampleField.GetExamBlock(i).isDeleted)
				{
					canDeleteExampleIdxs[i] = false;	// 지워지지 않도록 하며
					canHintAnsIdxs[ansRandIdx] = false;	// 얘를 힌트에 다시 넣지 않도록 한다.
					// 답이 입력된 단어를 UnFill
					answerField.UnFillBlock(ansRandIdx);
					for(int j = 0; j < ansCellexampleIdxs.Length; j++)
					{
						if(ansCellexampleIdxs[j] == i)
						{
							answerField.UnFillBlock(j);
							break;
						}
					}
					

					// 힌트 단어를 풀이장 가운데 정답어휘에 배치하도록 한다.
					exampleField.PressBlock(i, true);
					answerField.FillBlock(ansRandIdx, ansSpell, i, true);
					ansCell[ansRandIdx] = answer[ansRandIdx].ToString();
					break;
				}
			}

			if(GameUtil.IsLast(GlobalValue.currSL))
			{
				Singleton<PlayerDataManager>.Instance.AddAnsHint(ansRandIdx);
			}

			if(IsCorrect()) ingameInstance.OnCleared();

			break;
		default:
			return false;
		}

		return true;
	}

	// 정답칸에서 버튼이 눌려지면 처리해주는 함수
	public void OnPressAnswerBlock(int ansIdx, int examIdx)
	{
		exampleCell[examIdx] = ansCell[ansIdx];
		ansCell[ansIdx] = string.Empty;
		exampleField.UnPressBlock(examIdx);
	}

	// 맞게 풀었는지 체크해주는 함수
	private bool IsCorrect()
	{
		for(int i = 0; i < ansCell.Length; i++)
		{
			if(ansCell[i] != answer[i].ToString()) return false;
		}

		return true;
	}

	// 정답칸이 다 찼는지 체크해주는 함수
	public bool IsFullAnsCell()
	{
		for(int i = 0; i < ansCell.Length; i++)
		{
			if(ansCell[i] == string.Empty) return false;
		}

		return true;
	}

	// 지우개로 지워질 단어 Idx를 랜덤으로 배열에 채워준다.
	private int[] GetDeletingWords(int deleteCnt)
	{
		List<int> canRandomIdxs = new List<int>();
		List<int> randomIdxs = new List<int>();

		for(int i = 0; i < canDeleteExampleIdxs.Length; ++i)
		{
			if(canDeleteExampleIdxs[i]) canRandomIdxs.Add(i);
		}

		for(int i = 0; i < deleteCnt && canRandomIdxs.Count > 0; ++i)
		{
			int randomIdx = UnityEngine.Random.Range(0, canRandomIdxs.Count);
			randomIdxs.Add(canRandomIdxs[randomIdx]);
			canRandomIdxs.RemoveAt(randomIdx);
		}

		return randomIdxs.ToArray();
	}

	// 힌트로 보여줄 정답칸의 랜덤 Idx를 반환해주는 함수
	private int GetShowAnsRandIdx()
	{
		List<int> canRandomIdxs = new List<int>();
		for(int i = 0; i < canHintAnsIdxs.Length; ++i)
		{
			if(canHintAnsIdxs[i]) canRandomIdxs.Add(i);
		}

		if(canRandomIdxs.Count == 0)
		{
			return 99;
		}

		return canRandomIdxs[UnityEngine.Random.Range(0, canRandomIdxs.Count)];
	}
}
