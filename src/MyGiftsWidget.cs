/*
 * Keeps the gift list in step with commands: "refresh" rebuilds it from Hashtable entries,
 * "delete" removes one gift by id and raises OnRefreshed with that gift, and "clean" drops gifts
 * with negative ids. Each command then calls Save.
 */
using ExitGames.Client.Photon;
using ru.evrevex.spades;

public class MyGiftsWidget: Widget{

	public System.Collections.Generic.List<MyGiftsItem> items;

	public event MainGameController.DChanged OnRefreshed;

	public MyGiftsWidget(){
	}

	public MyGiftsWidget(string name, bool saveEnable = true)
	: base(name, saveEnable)
	{
		items = new System.Collections.Generic.List<MyGiftsItem> ();

		OnRefreshed += new MainGameController.DChanged((object[] a) => {});
	}


	public override void Do (params object[] args){
		switch ((string)args [0]) {
		case "refresh":
			Refresh((Hashtable[])(args[1]));
			Save();
			break;
		case "delete":
			Delete((string)args[1]);
			Save();
			break;
		case "clean":
			Clean();
			Save();
			break;
		}
	}

	/// <summary>
	/// The list is emptied first and entries are added in input order; a giftId already added from
	/// the same batch is skipped, so among duplicates the first occurrence is kept.
	/// </summary>
	private void Refresh(Hashtable[] gifts){
		Delete ();

		for (int i = 0; i < gifts.Length; i++) {

			if (!IsAdded(int.Parse(gifts [i] ["giftId"].ToString()))) {
				items.Add (new MyGiftsItem ((string)(gifts [i] ["name"]),
					(string)(gifts [i] ["sender"]),
					(string)(gifts [i] ["dateIn"]),
					(string)(gifts [i] ["dateOut"]),
					byte.Parse(gifts [i] ["giftType"].ToString()),
					int.Parse(gifts [i] ["giftId"].ToString())));
			}
		}
	}

	private void Clean(){
		// Walks backwards so that RemoveAt does not shift unvisited elements and cause any to be
		// skipped.
		for (int i = (items.Count - 1); i > -1; i--) {
			if (items [i].id < 0) {
				items.RemoveAt (i);
			}
		}
	}

	private void Delete(){
		while (items.Count > 0) {
			items.RemoveAt (0);
		}
	}

	/// <summary>
	/// Only the first gift with the parsed id is removed; if nothing matches, the list is unchanged
	/// and the event is not raised.
	/// </summary>
	private void Delete(string id){
		MyGiftsItem item = null;
		foreach (MyGiftsItem i in items) {
			if (i.id == int.Parse(id)) {
				item = i;
				break;
			}
		}
		if (item != null) {
			items.Remove (item);
			OnRefreshed (item);
		}
	}

	private bool IsAdded(int id){
		foreach (MyGiftsItem i in items) {
			if (i.id == id) {
				return true;
			}
		}
		return false;
	}

}

public class MyGiftsItem{

	public MyGiftsItem(string name, string sender, string date_in, string date_out, byte gift_type, int id){
		this.name = name;
		this.sender = sender;
		this.dateIn = date_in;
		this.dateOut = date_out;
		this.giftType = gift_type;
		this.id = id;
	}

	public string name {get; set;}
	public string sender {get; set;}
	public string dateIn {get; set;}
	public string dateOut {get; set;}
	public byte giftType {get; set;} 
	public int id {get; set;}
}
