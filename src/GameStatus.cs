/// <summary>
/// Four named phases of a round of play, as plain enum values starting at zero.
/// </summary>
public enum GameStatus
{
    starting,
    playing,
    gameover,
    win
}
