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
