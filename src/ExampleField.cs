/*
 * Arranges the example words into a grid of oneLineCnt blocks per row, filling rows from the top
 * down, and pools the blocks between stages. PreInitExampleField must run before InitExampleField.
 * The list index of each block equals its index in the examples array, and SolvingArea uses that
 * index for pressing, unpressing and lookups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 연습장 필드 클래스
public class ExampleField : MonoBehaviour {
	[SerializeField]
	ExampleBlock blockTextPrefab;
	// 연습장 오브젝트풀
	ObjectPool<ExampleBlock> blockTextPool;
	// 연습장 필드에 배치된 語彙들
	List<ExampleBlock> blockTextList;

	[SerializeField]
	int oneLineCnt;		// 한 줄의 어휘 갯수
	[SerializeField]
	float blockMarginX;
	[SerializeField]
	float blockMarginY;

	public void PreInitExampleField()
	{
		// The pool starts with enough blocks for two full rows.
		blockTextPool = new ObjectPool<ExampleBlock>(blockTextPrefab, "Example", this.transform, oneLineCnt * 2, 4);
		blockTextList = new List<ExampleBlock>();
	}

	// 연습장 어휘들을 초기화해주는 함수
	public void InitExampleField(string[] examples, int[] deleteWordIdxs, BlockListener blockListener)
	{
		if(examples == null)
		{
			throw new UnityException("Examples is NULL!!!");
		}

		// At least 16 examples are required, and a shorter array throws.
		if(examples.Length < 16)
		{
			throw new UnityException("Example is Low!!, examLen: " + examples.Length);
		}
		
		// The line count is rounded up, so a partly filled last row still counts; with oneLineCnt
		// 8, 16 examples give 2 lines and 17 give 3.
		int lineCnt = examples.Length / oneLineCnt + (examples.Length % oneLineCnt > 0 ? 1 : 0);
		Rect rect = blockTextPrefab.GetComponent<RectTransform>().rect;

		float beginX = GameUtil.GetDivideStartPos(rect.width, blockMarginX, oneLineCnt, true);		// X 시작 좌표
		float beginY = GameUtil.GetDivideStartPos(rect.height, blockMarginY, lineCnt, false);	// Y 시작 좌표
		float tempBeginX = beginX;

		for(int i = 0; i < examples.Length; i++)
		{
			// Every oneLineCnt blocks, x returns to the row start and y drops by one block height
			// plus the margin.
			if(i > 0 && i % oneLineCnt == 0)	// 한줄을 넘길 때
			{
				beginX = tempBeginX;
				beginY -= (rect.height + blockMarginY);
			}

			ExampleBlock block = blockTextPool.Pop(false);
			block.transform.localPosition = new Vector2(beginX, beginY);
			// The block index i is the same as the example index, which is the value later passed
			// to PressBlock and GetExamBlock.
			block.InitBlockText(i, examples[i], blockListener);

			blockTextList.Add(block);
			beginX += rect.width + blockMarginX;
		}
	}

	// 파괴될 때 필요한 녀석을 여기에
	public void ReleaseExampleField()
	{
		for(int i = 0; i < blockTextList.Count; i++)
		{
			blockTextList[i].ReleaseBlock();
			blockTextPool.Push(blockTextList[i]);
		}
		blockTextList.Clear();
	}

	// 각 연습장 어휘의 액션을 보여주는 코루틴
	public IEnumerator ShowExamples()
	{
		// One wait object is reused for every block; deleted blocks are skipped without a delay.
		YieldInstruction examWait = new WaitForSeconds(0.05f);
		for(int i = 0; i < blockTextList.Count; i++)
		{
			if(!blockTextList[i].isDeleted)
			{
				blockTextList[i].ShowExample();
				yield return examWait;
			}
		}
	}

	// 정답을 스펠링으로 풀었을 때 연습장 IDX를 반환해주는 함수
	public int[] GetAnswerWordIdxs(string answer)
	{
		// For each answer character, the first example with the same text that is not already
		// taken is chosen. For answer "ABA" and examples [B, A, C, A], the result is [1, 0, 3]. A
		// character with no unused match is skipped, so the result can be shorter than the answer.
		List<int> answerIdxsOfExample = new List<int>();
		for(int i = 0; i < answer.Length; i++)
		{
			for(int j = 0; j < blockTextList.Count; j++)
			{
				if(answer[i].ToString() == blockTextList[j].source && !answerIdxsOfExample.Contains(j))
				{
					answerIdxsOfExample.Add(j);
					break;
				}
			}
		}

		return answerIdxsOfExample.ToArray();
	}

	public void PressBlock(int examIdx, bool useItem)
	{
		// There is no bounds check; an out-of-range index throws from the List indexer.
		blockTextList[examIdx].PressBlock(useItem);
	}

	public void UnPressBlock(int examIdx)
	{
		blockTextList[examIdx].UnPressBlock();
	}

	public ExampleBlock GetExamBlock(int examIdx)
	{
		return blockTextList[examIdx];
	}

	public bool GetExamplePressed(int examIdx)
	{
   		return blockTextList[examIdx].isPressed;
    }
}
