/*
 * Builds a fixed catalogue of seven collections with five items each, and keeps per-item counts
 * and progress in step with commands sent to Do. "refresh" replaces every count and progress from
 * a Hashtable array, and "set_count_item" changes one item's count; both call Save afterwards.
 * Items are found by position, not by search: an id such as "3_2" is split on the underscore and
 * used as collections[3].items[2].
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class ItemCollectionsWidget : Widget {

	/// <summary>
	/// Refresh and SetItemCount index into this list by position, so reordering or removing entries
	/// changes which item an id reaches.
	/// </summary>
	public List<ItemCollection> collections;

	public ItemCollectionsWidget(){
	}

	public ItemCollectionsWidget(string name, bool saveEnable = true)
	: base(name, saveEnable)
	{
		// Each group below adds items "k_0" to "k_4" at indices 0 to 4 of the k-th collection,
		// which is the layout the index lookups rely on. The last argument becomes
		// maxValueProgress unchanged.
		collections = new List<ItemCollection> ();

		List<CollectItem> items0 = new List<CollectItem>();
		items0.Add(new CollectItem("0_0","0_0_item", 0, "0_0_quest", 0, 10));
		items0.Add(new CollectItem("0_1","0_1_item", 0, "0_1_quest", 0, -1));
		items0.Add(new CollectItem("0_2","0_2_item", 0, "0_2_quest", 0,  3));
		items0.Add(new CollectItem("0_3","0_3_item", 0, "0_3_quest", 0, 10));
		items0.Add(new CollectItem("0_4","0_4_item", 0, "0_4_quest", 0, -1));
		// The first two collections have isLocked false and unlock level -1; collections 2 to 6
		// are locked, with unlock levels 3, 5, 7, 9 and 11.
		collections.Add(new ItemCollection ("0_title", new string[] { "1000_c", "1000_e" }, true, false, false, -1, items0));

		List<CollectItem> items1 = new List<CollectItem>();
		items1.Add(new CollectItem("1_0","1_0_item", 0, "1_0_quest", 0, -1));
		items1.Add(new CollectItem("1_1","1_1_item", 0, "1_1_quest", 0, 5));
		items1.Add(new CollectItem("1_2","1_2_item", 0, "1_2_quest", 0, 35));
		items1.Add(new CollectItem("1_3","1_3_item", 0, "1_3_quest", 0, 5));
		items1.Add(new CollectItem("1_4","1_4_item", 0, "1_4_quest", 0, 15));
		collections.Add(new ItemCollection ("1_title", new string[] { "2500_c", "2500_e" }, true, false, false, -1, items1));

		List<CollectItem> items2 = new List<CollectItem>();
		items2.Add(new CollectItem("2_0","2_0_item", 0, "2_0_quest", 0, 100));
		items2.Add(new CollectItem("2_1","2_1_item", 0, "2_1_quest", 0, 15));
		items2.Add(new CollectItem("2_2","2_2_item", 0, "2_2_quest", 0, 3));
		items2.Add(new CollectItem("2_3","2_3_item", 0, "2_3_quest", 0, -1));
		items2.Add(new CollectItem("2_4","2_4_item", 0, "2_4_quest", 0, -1));
		collections.Add(new ItemCollection ("2_title", new string[] { "5000_c", "5000_e" }, true, false, true, 3, items2));

		List<CollectItem> items3 = new List<CollectItem>();
		items3.Add(new CollectItem("3_0","3_0_item", 0, "3_0_quest", 0, 7));
		items3.Add(new CollectItem("3_1","3_1_item", 0, "3_1_quest", 0, 75));
		items3.Add(new CollectItem("3_2","3_2_item", 0, "3_2_quest", 0, 100));
		items3.Add(new CollectItem("3_3","3_3_item", 0, "3_3_quest", 0, -1));
		items3.Add(new CollectItem("3_4","3_4_item", 0, "3_4_quest", 0, 10));
		collections.Add(new ItemCollection ("3_title", new string[] { "5000_c", "10K_e", "50_db" }, true, false, true, 5, items3));

		List<CollectItem> items4 = new List<CollectItem>();
		items4.Add(new CollectItem("4_0","4_0_item", 0, "4_0_quest", 0, 14));
		items4.Add(new CollectItem("4_1","4_1_item", 0, "4_1_quest", 0, 250));
		items4.Add(new CollectItem("4_2","4_2_item", 0, "4_2_quest", 0, 1000));
		items4.Add(new CollectItem("4_3","4_3_item", 0, "4_3_quest", 0, -1));
		items4.Add(new CollectItem("4_4","4_4_item", 0, "4_4_quest", 0, 300));
		collections.Add(new ItemCollection ("4_title", new string[] { "7500_c", "25K_e", "100_db" }, true, false, true, 7, items4));

		List<CollectItem> items5 = new List<CollectItem>();
		items5.Add(new CollectItem("5_0","5_0_item", 0, "5_0_quest", 0, 30));
		items5.Add(new CollectItem("5_1","5_1_item", 0, "5_1_quest", 0, 5));
		items5.Add(new CollectItem("5_2","5_2_item", 0, "5_2_quest", 0, 300));
		items5.Add(new CollectItem("5_3","5_3_item", 0, "5_3_quest", 0, 100));
		items5.Add(new CollectItem("5_4","5_4_item", 0, "5_4_quest", 0, 50));
		collections.Add(new ItemCollection ("5_title", new string[] { "15K_c", "50K_e", "1_fs" }, true, false, true, 9, items5));

		List<CollectItem> items6 = new List<CollectItem>();
		items6.Add(new CollectItem("6_0","6_0_item", 0, "6_0_quest", 0, 7));
		items6.Add(new CollectItem("6_1","6_1_item", 0, "6_1_quest", 0, 1500));
		items6.Add(new CollectItem("6_2","6_2_item", 0, "6_2_quest", 0, 1000));
		items6.Add(new CollectItem("6_3","6_3_item", 0, "6_3_quest", 0, -1));
		items6.Add(new CollectItem("6_4","6_4_item", 0, "6_4_quest", 0, 50));
		collections.Add(new ItemCollection ("6_title", new string[] { "25K_c", "100K_e", "150_db" }, true, false, true, 11, items6));
		

	}

	/// <summary>
	/// args[0] selects the command; unknown commands are ignored and nothing is saved. The casts
	/// throw InvalidCastException if the arguments have other runtime types.
	/// </summary>
	public override void Do (params object[] args){
		switch ((string)args [0]) {
		case "refresh":
			Refresh((Hashtable[])(args[1]));
			Save ();
			break;
		case "set_count_item":
			SetItemCount((string)(args[1]), (int)(args[2]));
			Save();
			break;
		}
	}

	/// <summary>
	/// Every item is reset to count 0 and progress 0 first, so any item missing from the input ends
	/// at zero. Each entry needs "id", "count" and "progress"; count and progress are read through
	/// ToString, so numbers and numeric strings both parse. Example: {id "4_1", count 2, progress
	/// 120} sets collections[4].items[1] to count 2 and progress 120. An id outside the catalogue
	/// throws ArgumentOutOfRangeException after the reset.
	/// </summary>
	private void Refresh(Hashtable[] items){

		for (int i = 0; i < collections.Count; i ++) {
			for (int m = 0; m < collections [i].items.Count; m++) {
				collections [i].items [m].count = 0;
				collections [i].items [m].currentValueProgress = 0;
			}
		}
				
		for (int j = 0; j < items.Length; j ++) {
			int categoryId = int.Parse (((string)(items[j] ["id"])).Split ('_') [0]);
			int itemId = int.Parse (((string)(items[j] ["id"])).Split ('_') [1]);
			int count = int.Parse (items[j] ["count"].ToString ());
			int progress = int.Parse (items[j] ["progress"].ToString ());

			collections [categoryId].items [itemId].count = count;
			collections [categoryId].items [itemId].currentValueProgress = progress;
		}


	}

	/// <summary>
	/// -1 decrements and -2 increments the stored count; any other value, zero included, replaces
	/// it. Example: from 4, -2 gives 5, -1 gives 3, and 7 gives 7. A count of exactly -1 or -2
	/// cannot be set directly.
	/// </summary>
	private void SetItemCount(string item, int count){
		int categoryId = int.Parse(item.Split('_')[0]);
		int itemId = int.Parse(item.Split('_')[1]);

		switch (count) {
		case -1:
			{
				collections [categoryId].items [itemId].count -= 1;
				break;
			}
		case -2:
			{
				collections [categoryId].items [itemId].count += 1;
				break;
			}
		default:
			{
				collections [categoryId].items [itemId].count = count;
				break;
			}
		}
	}
}







/// <summary>
/// The constructor maps lvl to unlockLvl and stores the given items list reference as is.
/// </summary>
public class ItemCollection{

	public ItemCollection(string title, string[] rewards, bool isDisplay, bool isDone, bool isLocked, int lvl, List<CollectItem> items){
		this.title = title;
		this.rewards = rewards;
		this.isDisplay = isDisplay;
		this.isDone = isDone;
		this.isLocked = isLocked;
		unlockLvl = lvl;

		this.items = items;
	}

	public string title { get; set; }
	public string[] rewards {get; set; }
	public bool isDisplay { get; set; }
	public bool isDone { get; set; }
	public bool isLocked { get; set; }
	public int unlockLvl { get; set; }
	public List<CollectItem> items { get; set; }
}


/// <summary>
/// The id holds the category and item positions joined by an underscore.
/// </summary>
public class CollectItem{

	public CollectItem(string id, string title, int count, string task, int currentValueProgress, int maxValueProgress){
		this.id = id;
		this.title = title;
		this.count = count;
		this.task = task;
		this.currentValueProgress = currentValueProgress;
		this.maxValueProgress = maxValueProgress;
	}

	public string id { get; set; }
	public string title { get; set; }
	public int count { get; set; }
	public string task { get; set; }
	public int currentValueProgress { get; set; }
	public int maxValueProgress { get; set; }

	/// <summary>
	/// Returns the text before the first underscore; for example, "4_2" gives "4".
	/// </summary>
	public string GetCategoryId(){
		return id.Split ('_')[0];
	}

	/// <summary>
	/// Returns the second underscore-separated part; for example, "4_2" gives "2". An id without an
	/// underscore throws IndexOutOfRangeException.
	/// </summary>
	public string GetItemId(){
		return id.Split ('_')[1];
	}
}
