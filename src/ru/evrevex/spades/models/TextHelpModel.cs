/*
 * Help entry holding a size and a text. Its type defaults to TEXT, and HelpCollection also passes
 * SIMPLE_TEXT and MARKER_TEXT.
 */
namespace ru.evrevex.spades.models {
	public class TextHelpModel : HelpModel
	{
		private int size;
		private string text;

		public TextHelpModel(int _size, string _text, CategoryTypes _category, HelpTypes _type = HelpTypes.TEXT) : base (_type, _category) {
			size = _size;
			text = _text;
		}

		public int Size {
			get {
				return size;
			}
		}

		public string Text {
			get {
				return text;
			}
		}

	}
}
