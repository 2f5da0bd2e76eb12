/*
 * Help entry of type REWARD with an icon key, a text and an info string; HelpCollection fills text
 * and info from TextManager lookups.
 */
namespace ru.evrevex.spades.models {
	public class RewardHelpModel : HelpModel
	{
		private string icon;
		private string text;
		private string info;

		public RewardHelpModel(string _icon, string _text, string _info, CategoryTypes _category) : base (HelpTypes.REWARD, _category) {
			icon = _icon;
			text = _text;
			info = _info;
		}

		public string Icon {
			get {
				return icon;
			}
		}

		public string Text {
			get {
				return text;
			}
		}

		public string Info {
			get {
				return info;
			}
		}

	}
}
