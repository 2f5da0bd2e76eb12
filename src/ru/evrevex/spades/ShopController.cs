using System.Collections.Generic;
using LitJson;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades
{
	/// <summary>
	/// Keeps each store purchase as a receipt until the server has credited it. Receipts left from an
	/// earlier run are sent again on the first update.
	/// </summary>
	public class ShopController
	{
		MainGameController controller;
		bool pendingSent;

		public ShopController(MainGameController controller)
		{
			this.controller = controller;
		}

		public void Update()
		{
			if (pendingSent)
				return;

			pendingSent = true;
			foreach (Receipt r in controller.receipts.receipts)
				Send(r);
		}

		/// <summary>
		/// args: product id, the store's receipt (JSON holding "TransactionID"), coins.
		/// </summary>
		public void Purchased(object[] args)
		{
			string payload = (string)args[1];
			Receipt r = new Receipt((string)args[0], payload, (string)JsonMapper.ToObject(payload)["TransactionID"]);
			controller.receipts.Add(r);
			controller.SaveReceipts();
			Send(r);
		}

		public void Response(JsonData data)
		{
			string transactionId = (string)data["transactionId"];

			switch ((string)data["status"])
			{
				case "OK":
					int balance = (int)data["balance"];
					controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", balance);
					controller.DoGlobalEvent(this, "on_set_balance_effect", balance.ToString());
					controller.receipts.RemoveByTransactionId(transactionId);
					controller.SaveReceipts();
					break;
				case "ERR":
					string msg = (string)data["msg"];
					if (msg == "Not valid receipt" || msg == "Invalid signature")
					{
						controller.receipts.RemoveByTransactionId(transactionId);
						controller.SaveReceipts();
					}
					break;
			}
		}

		void Send(Receipt r)
		{
			var dict = new Dictionary<string, object>();
			dict.Add("uid", controller.DeviceId);
			dict.Add("game", controller.nameGame);
			dict.Add("transactionId", r.TransactionId);
			dict.Add("store", "gp");
			dict.Add("receipt", JsonMapper.ToObject(r.Payload));

			controller.DoGlobalEvent(this, "on_afapi_request", "send_receipt", dict, "POST");
		}
	}
}
