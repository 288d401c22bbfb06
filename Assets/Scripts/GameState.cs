/// <summary>
/// Phases of a game, from countdown and play through pause, finish and replay.
/// </summary>
public enum GameState
{
	GameCountDown,
	GameRunning,
	GamePaused,
	GameFinished,
	GameReplay
}
