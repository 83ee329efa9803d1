/*
 * Lays out one pooled answer block per character of the answer in a single horizontal row and
 * drives their fill, colour and end-of-stage animations. PreInitAnswerField must run once before
 * InitAnswerField, because it creates the pool and the list that every other method uses.
 * blockTextList keeps blocks in answer-position order, so FillBlock and UnFillBlock address a
 * block by its answer index. ReleaseAnswerField returns every block to the pool and resets the
 * field's height for the next stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MELMEMEX.Extensions;

public class AnswerField : MonoBehaviour {
	[SerializeField]
	AnswerBlock blockTextPrefab;
	// 정답 필드의 오브젝트풀
	ObjectPool<AnswerBlock> blockTextPool;
	// 정답 필드에 배치된 語彙들
	List<AnswerBlock> blockTextList;

	// 정답 어휘 간 사이
	[SerializeField]
	float blockMargin;

	public void PreInitAnswerField()
	{
		// Created only once; Init and Release then reuse these blocks through Pop and Push instead
		// of creating new ones.
		blockTextPool = new ObjectPool<AnswerBlock>(blockTextPrefab, "Answer", this.transform, 8, 4);
		blockTextList = new List<AnswerBlock>();
	}

	public void InitAnswerField(string answer, BlockListener blockLisener)
	{
		float blockWidth = blockTextPrefab.GetComponent<RectTransform>().rect.width;
		// Only the first block's x comes from GameUtil, and each later block shifts by width plus
		// margin; with a start of -165, width 100 and margin 10, four letters sit at -165, -55, 55
		// and 165.
		float beginPos = GameUtil.GetDivideStartPos(blockWidth, blockMargin, answer.Length, true);

		for(int i = 0; i < answer.Length; ++i)
		{
			AnswerBlock block = blockTextPool.Pop(true);
			block.transform.SetLocalX(beginPos);
			// Block i holds the single character answer[i], and i is the answer position later
			// passed to FillBlock.
			block.InitBlockText(i, answer[i].ToString(), blockLisener);
			blockTextList.Add(block);

			beginPos += (blockWidth + blockMargin);
		}
	}

	public void ReleaseAnswerField()
	{
		for(int i = 0; i < blockTextList.Count; ++i)
		{
			blockTextList[i].ReleaseBlock();
			blockTextPool.Push(blockTextList[i]);
		}
		blockTextList.Clear();

		// Puts the field back at local y -330, undoing the rise to 130 that MoveUpAnswers tweens.
		transform.localPosition = new Vector2(this.transform.localPosition.x, -330);
	}

	public void FixedBlocks()
	{
		for(int i = 0; i < blockTextList.Count; ++i)
		{
			blockTextList[i].FixingBlock();
		}
	}

	public IEnumerator WaveAnswers()
	{
		float upDownTime = 0.25f;

		for(int i = 0; i < blockTextList.Count; ++i)
		{
			blockTextList[i].SetExampleBlockColor();
			Transform trs = blockTextList[i].transform;

			trs.DOLocalMoveY(60, upDownTime / 2).SetEase(Ease.InQuad).OnComplete(() => {
				trs.DOLocalMoveY(0, upDownTime / 2).SetEase(Ease.InQuad);
			});

			// Each bounce lasts 0.25 s and the next starts 0.05 s later; with five blocks the loop
			// takes 0.25 s, and the final wait lets the last bounce finish, so the whole wave
			// takes 0.5 s.
			yield return new WaitForSeconds(0.05f);
		}

		yield return new WaitForSeconds(upDownTime);
	}

	public IEnumerator MoveUpAnswers()
	{
		// Yielding WaitForCompletion makes the caller's coroutine resume only after the 0.4 s
		// tween has ended.
		yield return transform.DOLocalMoveY(130, 0.4f).SetEase(Ease.InBack, 3).WaitForCompletion();
	}

	public void SetColorToExample()
	{
		for(int i = 0; i < blockTextList.Count; ++i)
		{
			blockTextList[i].SetExampleBlockColor();
		}
	}

	public void FillBlock(int ansIdx, string source, int examIdx, bool isItem = false)
	{
		// Only the upper bound is checked here; a negative index still throws from the List
		// indexer.
		if(ansIdx > blockTextList.Count - 1)
		{
			throw new UnityException("ansIdx is over than blockTextList!, ansIdx: " + ansIdx);
		}
		
		blockTextList[ansIdx].FillAnswerBlock(source, examIdx, isItem);
	}

	public void UnFillBlock(int ansIdx)
	{
		if(ansIdx > blockTextList.Count - 1)
		{
			throw new UnityException("ansIdx is over than blockTextList!, ansIdx: " + ansIdx);
		}
		
		blockTextList[ansIdx].OnPressedAnswerBlock();
	}

	public void UnFillBlockByExamIdx(int examIdx)
	{
		for(int i = 0; i < blockTextList.Count; ++i)
		{
			// Acts on the first block that holds this example index, then stops; if no block
			// matches, nothing happens.
			if(blockTextList[i].exampleIdx == examIdx)
			{
				blockTextList[i].OnPressedAnswerBlock();
				return;
			}
		}
	}
}
