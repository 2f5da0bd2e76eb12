/// <summary>
/// Plain data for one leaderboard row. The full constructor turns the experience value into Level
/// through MyXpController.Instance.XpToLvl, so that instance must be available when it runs.
/// </summary>
public class LeaderboardItemModel
{
	public int Place;
	public int Id;
	public int Score;
	public string Nickname;
	public string Url;
	public int Level;
    public bool ItsMe;

    public LeaderboardItemModel() { }
	
	public LeaderboardItemModel(int _id, int _place, int _score, string _nickname, string _url, int _exp, bool _itsMe = false)
	{
		Id = _id;
        Place = _place;
        Score = _score;
        Nickname = _nickname;
        Url = _url;
		Level = MyXpController.Instance.XpToLvl (_exp);
        ItsMe = _itsMe;
	}
}
