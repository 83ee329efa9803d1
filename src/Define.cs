/// <summary>
/// Declares the shared contracts and value sets used across the game: listener interfaces for text
/// and answer blocks, stage clearing, quiz images, a quiz board and quiz data, plus enums for game,
/// scene, popup, button, shop, item, stage-button, tutorial and saved-user-info kinds. GameState
/// names the in-game FSM states, StageButtonType the four stage-button looks, and TutorialStep the
/// steps TutorialRoot acts on.
/// </summary>
public interface BlockListener
{
	void OnPressTextBlock(BlockTextType btType, int idx, string source);
	void OnPressAnswerBlock(int ansIdx, int examIdx);
	bool IsFullAnsCell();
}
public enum BlockTextType
{
	Example,
	Answer
}
public enum EffectSound
{
	Coin = 0,
	Result,
	Touch
}
public interface GameListener
{
	void OnCleared();
}
public enum GameState
{
	None,
	EnterGame,
	ClearGame
}
public enum ButtonState
{
	None,
	Show,
	Hide,
	Idle,
	Pressed,
	UnPressed
}
public enum SceneType
{
	TitleScene,
	StageSelectScene,
	InGameScene
}
public enum PopupType
{
	CreditPopup,
	ItemPopup,
	FreeCoinPopup,
	ShopPopup,
	ComingSoonPopup,
	CoinBonusPopup
}
public enum ShopType
{
	Common,
	Lack
}
public enum ItemType
{
	None,
	Eraser,
	Hint
}
public enum ShopCellType
{
	Ad,
	Coin
}
public enum StageButtonType
{
	Clear,
	Doing,
	Lock,
	ComingSoon
}
public enum TutorialStep
{
	None,
	ChooseExample,
	ChooseAnswer,
	End
}
public enum QuizType
{
	FourImage
}
public enum UserInfoType
{
	LastSL,
	Coin,
	ImageHint,
	DeleteWord,
	AnsHint,
	DeleteCount,
	IsDoneTutorial,
	IsSoundOn
}
public interface IQuizBoard
{
	void InitQuizBoard(StageLevel curSL);
	void ReleaseQuizBoard(bool isReuse);
}
public interface QuizImageEventListener
{
	void OnPressImage(int imgIdx);
}
public interface QuizDataInterface
{
	bool IsClear(string source);
	void AcceptQuiz(string source);
}
