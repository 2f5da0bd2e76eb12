/*
 * Help entry of type HEADER that carries an icon key and a text, both fixed at construction,
 * within a category.
 */
namespace ru.evrevex.spades.models {
	public class HeaderHelpModel : HelpModel
	{
		private string icon;
		private string text;

		public HeaderHelpModel(string _icon, string _text, CategoryTypes _category) : base (HelpTypes.HEADER, _category) {
			icon = _icon;
			text = _text;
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

	}
}
