/// <summary>
/// ゲームの進行状態
/// </summary>
public enum GameState
{
	NotPlaying,
	WaitTap,
	PlayingTurn,
	None,
}
