/*
 * Stores purchase receipts in a list and lets them be removed either by object or by transaction
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReceiptCollection{

	public List<Receipt> receipts = new List<Receipt>();

	public Receipt this[int index]
	{
		get {
			return receipts[index];
		}
		// Only subclasses can replace an entry by index.
		protected set {
			receipts[index] = value;
		}
	}

	public void Add(Receipt receipt)
	{
		receipts.Add(receipt);
	}

	public void Remove(Receipt receipt)
	{
		// List.Remove compares with Equals, which Receipt does not override, so only that same
		// instance is removed.
		receipts.Remove(receipt);
	}

	public void RemoveByTransactionId(string tId)
	{
		// Removes at most the first receipt whose TransactionId matches exactly; no match leaves
		// the list unchanged.
		Receipt r = FindReceipt(tId);
		if (r != null) {
			Remove (r);
		}
	}

	private Receipt FindReceipt(string tId)
	{
		foreach (var item in receipts) {
			if (item.TransactionId == tId) {
				return item;
			}
		}
		return null;
	}

	public int Count {
		get {
			return receipts.Count;
		}
	}
}


public class Receipt{

	private string itemId;
	private string payload;
	private string transactionId;

	public Receipt(string _id, string _payload, string _transactionId)
	{
		itemId = _id;
		payload = _payload;
		transactionId = _transactionId;
	}

	public string ItemId
	{
		get { return itemId; }
		set { itemId = value; }
	}

	public string Payload
	{
		get { return payload; }
		set { payload = value; }
	}

	public string TransactionId
	{
		get { return transactionId; }
		set { transactionId = value; }
	}
}
