/// <summary>
/// The sound effects that SoundManager plays.
/// </summary>
public enum Sfx
{
    bubblePops,
    bubbleMoves,
    bubbleCollected,
    spikeBall,
    starCollected,
    endpoint
}
