/*
 * Tracks counts for a fixed set of ring rewards keyed by id. On "refresh" it reloads the counts
 * from a Hashtable and recomputes the top reward name before calling Save.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RewardsWidget: Widget {

	public Dictionary<string, RewardItem> rewards;

	/// <summary>
	/// Empty until a refresh finds a reward with a count above zero; it can also be set directly.
	/// </summary>
	private string topRewardName = string.Empty;

	public RewardsWidget(){
	}

	public RewardsWidget(string name, bool saveEnable = true)
	: base(name, saveEnable)
	{
		rewards = new Dictionary<string, RewardItem> ();
		rewards.Add ("black_spades", new RewardItem("Black Spades Ring",0, "Black spades",new string[]{"500_c", "500_e" }, true));
		rewards.Add("neon_blue", new RewardItem("Neon Blue Ring",0, "Neon blue",new string[]{"10K_c", "10K_e" }, true));
		rewards.Add("neon_red", new RewardItem("Neon Red Ring",0, "Neon red",new string[]{"50K_c", "50K_e" }, true));
		rewards.Add("cowboy", new RewardItem("Cowboy Ring",0, "Cowboy rodeo",new string[]{"100K_c", "100K_e" }, true));
		rewards.Add("xo", new RewardItem("XO Ring",0, "XO",new string[]{"500K_c", "500K_e" }, true));
		rewards.Add("elite", new RewardItem("Elite Ring",0, "Elite", new string[]{"1000K_c", "1000_e" }, true));
		rewards.Add("ultimate", new RewardItem("Ultimate Ring", 0, "Ultimate", new string[]{"2500K_c", "2500_e" }, true));
	}

	public string TopRewardName {
		get { return topRewardName; }
		set {
			topRewardName = value;
		}
	}

	public override void Do (params object[] args)
	{
		switch ((string)args [0]) {

		case "refresh":
			Refresh((Hashtable)args[1]);
			SetTopReward();
			Save();
			break;
		}
	}
		
	/// <summary>
	/// Every count is reset to zero first; only rewards with isDisplay true take a value, and only
	/// when the Hashtable has their key. Values go through ToString, so numbers and numeric strings
	/// both parse; for example, {"xo": "3"} sets xo to 3 and leaves the rest at 0.
	/// </summary>
	private void Refresh(Hashtable values){

		foreach (KeyValuePair<string, RewardItem> r in rewards) {
			r.Value.count = 0;
			if (r.Value.isDisplay) {
				if (values.ContainsKey (r.Key)) {
					r.Value.count = int.Parse ((values [r.Key]).ToString ());
				}
			}
		}
	}


	/// <summary>
	/// Keeps the last reward in enumeration order that has a positive count, or an empty string if
	/// none do.
	/// </summary>
	private void SetTopReward(){
		topRewardName = string.Empty;
		foreach (KeyValuePair<string, RewardItem> r in rewards) {
			if (r.Value.count > 0) {
				topRewardName = r.Key;
			}
		}
	}

}


public class RewardItem{

	public RewardItem(string _title, int _count, string _info, string[] _rewards, bool _isDisplay){
		this.title = _title;
		this.count = _count;
		this.info = _info;
		this.rewards = _rewards;
		this.isDisplay = _isDisplay;
	}

	public string title { get; set; }
	public int count { get; set; }
	public string info { get; set; }
	public string[] rewards { get; set; }
	public bool isDisplay { get; set; } 
}
