/*
 * Help entry of type SPACING holding a width and height; HelpCollection uses 10 by 5 and 10 by 10
 * between other entries.
 */
namespace ru.evrevex.spades.models {
	public class SpacingHelpModel : HelpModel
	{
		private int width;
		private int height;

		public SpacingHelpModel(int _width, int _height, CategoryTypes _category) : base (HelpTypes.SPACING, _category) {
			width = _width;
			height = _height;
		}

		public int Width {
			get {
				return width;
			}
		}

		public int Height {
			get {
				return height;
			}
		}

	}
}
