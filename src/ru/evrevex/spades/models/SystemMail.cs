/*
 * Read-only system mail model. The base MFGModel receives the mail id, type, notRead flag and an
 * empty string. This class keeps the title, text, banner, action id and action data.
 */
using UnityEngine;

namespace ru.evrevex.spades.models
{
	public class SystemMail : MFGModel
	{
		private int actionId;
		private string title = string.Empty;
		private string text = string.Empty;
		private string banner = string.Empty;
		private string actionData = string.Empty;

		/// <summary>
		/// The parameters put text before title, so a call with the two swapped shows each in the
		/// other's place.
		/// </summary>
		public SystemMail (int mailId, MFGTypes mailType, string text, string title, string banner, int actionId, string actionData, bool notRead) : base(mailId, mailType, notRead, string.Empty)
		{
			this.title = title;
			this.text = text;
			this.banner = banner;
			this.actionId = actionId;
			this.actionData = actionData;
		}

		public string Title
		{
			get { return title; }
		}

		public string Text
		{
			get { return text; }
		}

		public string Banner
		{
			get { return banner; }
		}

		public int ActionId
		{
			get { return actionId; }
		}

		public string ActionData
		{
			get { return actionData; }
		}
	}
}
