/// <summary>
/// Holds a trick's current seat, leading seat and led suit.
/// </summary>
public class PlayLogicContainer
{
    public int currentIndex { get; set; }
    public int leader { get; set; }
    public string leadSuit { get; set; }
}
