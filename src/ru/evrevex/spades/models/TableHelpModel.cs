/*
 * Help entry of type TABLE with an icon key and the caller's cells array itself, so later changes
 * to that array show through Cells.
 */
namespace ru.evrevex.spades.models {
	public class TableHelpModel : HelpModel
	{
		private string icon;
		private string[] cells;

		public TableHelpModel(string _icon, string[] _cells, CategoryTypes _category) : base (HelpTypes.TABLE, _category) {
			icon = _icon;
			cells = _cells;
		}

		public string Icon {
			get {
				return icon;
			}
		}

		public string[] Cells {
			get {
				return cells;
			}
		}

	}
}
