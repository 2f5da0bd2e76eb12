/*
 * Holds leaderboard rows in a public list and raises OnAdded or OnRemoved when rows go in or out
 * through its methods, passing a one-element argument array that holds the row. The constructor
 * attaches empty handlers, so both events can be invoked with no outside subscribers. Clear
 * empties the list without raising any event. RemoveAll raises OnRemoved for every row first and
 * then empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardItemCollection
{
	public List<LeaderboardItemModel> records = new List<LeaderboardItemModel>();
	public event ru.evrevex.spades.MainGameController.DChanged OnAdded;
	public event ru.evrevex.spades.MainGameController.DChanged OnRemoved;
	
	public LeaderboardItemCollection() {
		// These empty handlers keep OnAdded and OnRemoved non-null, so Add and the remove methods
		// can call Invoke without a null check.
		OnAdded += (object[] args) => {};
		OnRemoved += (object[] args) => {};
	}
	
	public LeaderboardItemModel this[int index]
	{
		get { return records[index]; }
		protected set { records[index] = value; }
	}
	
	public void Add(LeaderboardItemModel m)
	{
		records.Add(m);
		OnAdded.Invoke(new object[]{m});
	}
	
	public int Count
	{
		get { return records.Count; }
	}
	
	/// <summary>
	/// Linear scan that returns true at the first row whose Place matches; an empty list gives
	/// false.
	/// </summary>
	public bool ContaiansByPlace(int place) {
		foreach(LeaderboardItemModel item in records) {
			if (item.Place == place) return true;
		}
		return false;
	}
	
	public void Clear()
	{
		records.Clear();
	}
	
	public bool Contains(LeaderboardItemModel item)
	{
		return records.Contains(item);
	}
	
	public void CopyTo(LeaderboardItemModel[] array, int arrayIndex)
	{
		records.CopyTo(array, arrayIndex);
	}

	/// <summary>
	/// OnRemoved fires for each row while all rows are still in the list. The rows are then taken
	/// off one at a time from the front.
	/// </summary>
	public void RemoveAll() {
		foreach (LeaderboardItemModel item in records) {
			OnRemoved.Invoke(new object[]{item});
		}
		while (records.Count > 0) records.Remove(records[0]);
	}

	public virtual void Remove(LeaderboardItemModel item)
	{
		records.Remove(item);
		OnRemoved.Invoke(new object[]{item});
	}
	
	public virtual void RemoveAt(int index)
	{
		// The row is read before RemoveAt so the event can carry it. An index out of range throws
		// here, before the list or the event is touched.
		var item = records[index];
		records.RemoveAt(index);
		OnRemoved.Invoke(new object[]{item});
	}
	
	public bool IsReadOnly {
		get { return true; }
	}
	
	public IEnumerator GetEnumerator()
	{
		return records.GetEnumerator();
	}
}
