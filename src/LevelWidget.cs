/*
 * Tracks level and points and keeps the previous value of each, so callers can compare them before
 * and after a "refresh".
 */
using ExitGames.Client.Photon;
using UnityEngine;


public class LevelWidget: Widget {

	private int oldLevel;
	private int level;

	private int points;
	private int oldPoints;


	public LevelWidget(){
	}

	public LevelWidget(string name, bool saveEnable = true)
		:base(name, saveEnable){

		level = 1;
		points = 0;
	}

	public LevelWidget(string name, int level, int points)
		:base(name, true){

		this.level = level;
		this.points = points;

	}

	public int OldLevel {
		get { return oldLevel; }
	}
	public int Level {
		get { return level; }
		set { 
			// The old value is captured before it is overwritten, so OldLevel reflects only the
			// most recent set; it stays 0 until Level is first assigned.
			oldLevel = level;
			level = value;
			Save();
		}
	}

	public int Points {
		get {
			return points;
		}
		set {
			oldPoints = points;
			points = value;
			Save();
		}
	}

	public int OldPoints {
		get {
			return oldPoints;
		}
	}

	public override void Do (params object[] args){
		switch ((string)args [0]) {
		case "refresh":
			Points = (int) args[1];
			// Points must be set first, because Level is derived from the just-updated Points.
			Level = MyXpController.Instance.XpToLvl(Points);
			Debug.LogError("points = "+ points +" old points = "+ oldPoints +" lvl = "+ level +" old lvl = "+ oldLevel);
			Save();
			break;
		}
	}
}
