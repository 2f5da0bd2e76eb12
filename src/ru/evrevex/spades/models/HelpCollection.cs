/*
 * Builds an ordered list of IHelp entries grouped by category. AddMainRules and AddGameCurrency
 * each append a fixed sequence of text, spacing, header, reward, table and bottom entries for one
 * category. Both check the category first: they return true without adding anything if any entry
 * of it is already present, and return false after adding. RemoveAll clears the list so the
 * categories can be added again.
 */
namespace ru.evrevex.spades.models {
	using System.Collections.Generic;

	public class HelpCollection {

		public List<IHelp> items;

		public HelpCollection() {
			items = new List<IHelp>();

			OnAdded += (object[] a) => {};
		}

		public event MainGameController.DChanged OnAdded;

		/// <summary>
		/// Appends with no duplicate check; the order of calls becomes the order of items.
		/// </summary>
		void Add(IHelp m) {
			items.Add(m);
		}

		/// <summary>
		/// The category check makes repeated calls harmless. The first call on an empty collection
		/// appends 26 entries and returns false. Later calls return true and append nothing until
		/// RemoveAll.
		/// </summary>
		public bool AddMainRules() {

			if(isCategoryAdded(CategoryTypes.MAIN_RULES)) return true;

			// Each section follows the same pattern: a header of size 65 (TEXT), a 10 by 5
			// spacing, a body of size 50 (SIMPLE_TEXT), then a 10 by 10 spacing. Section 4 splits
			// its body in two and places three MARKER_TEXT items of size 45 between the parts. All
			// text comes from TextManager.GetString keys.
			Add (new TextHelpModel (65, TextManager.GetString("main rules header 1"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 1"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (65, TextManager.GetString("main rules header 2"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 2"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (65, TextManager.GetString("main rules header 3"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 3"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (65, TextManager.GetString("main rules header 4"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 4 part 1"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (45, TextManager.GetString("main rules marker 1"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
			Add (new TextHelpModel (45, TextManager.GetString("main rules marker 2"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
			Add (new TextHelpModel (45, TextManager.GetString("main rules marker 3"), CategoryTypes.MAIN_RULES, HelpTypes.MARKER_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 4 part 2"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (65, TextManager.GetString("main rules header 5"), CategoryTypes.MAIN_RULES, HelpTypes.TEXT));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.MAIN_RULES));
			Add (new TextHelpModel (50, TextManager.GetString("main rules body 5"), CategoryTypes.MAIN_RULES, HelpTypes.SIMPLE_TEXT));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.MAIN_RULES));

			return false;

		}

		/// <summary>
		/// Same return rule as AddMainRules. On a first call it appends 24 entries for
		/// GAME_CURRENCY.
		/// </summary>
		public bool AddGameCurrency() {
			if(isCategoryAdded(CategoryTypes.GAME_CURRENCY)) return true;

			Add (new TextHelpModel (65, TextManager.GetString("game currency 0"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
			// Each block opens with a HeaderHelpModel and a size 55 text, then its rewards or
			// table. It closes with a 10 by 5 spacing, a BottomHelpModel and a 10 by 10 spacing.
			Add (new HeaderHelpModel ("collection", TextManager.GetString("game currency 1"), CategoryTypes.GAME_CURRENCY));
			Add (new TextHelpModel (55, TextManager.GetString("game currency 2"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
			Add (new RewardHelpModel ("coins", TextManager.GetString("game currency 3"), TextManager.GetString("game currency 4"), CategoryTypes.GAME_CURRENCY));
			Add (new RewardHelpModel ("exp", TextManager.GetString("game currency 5"), TextManager.GetString("game currency 6"), CategoryTypes.GAME_CURRENCY));
			Add (new RewardHelpModel ("daily bonus", TextManager.GetString("game currency 7"), TextManager.GetString("game currency 8"), CategoryTypes.GAME_CURRENCY));
			Add (new RewardHelpModel ("free spin", TextManager.GetString("game currency 9"), TextManager.GetString("game currency 10"), CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.GAME_CURRENCY));
			Add (new BottomHelpModel (CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.GAME_CURRENCY));
			Add (new HeaderHelpModel ("friends", TextManager.GetString("game currency 11"), CategoryTypes.GAME_CURRENCY));
			Add (new TextHelpModel (55, TextManager.GetString("game currency 12"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
			// Each cell joins two parts with an underscore; for example, "10_500" holds "10" and
			// "500". The parts are not split here, so whatever reads Cells must split them.
			Add (new TableHelpModel ("friends", new string[]{"1_100","10_500","25_1500","50_3000","100_5000"}, CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.GAME_CURRENCY));
			Add (new BottomHelpModel (CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.GAME_CURRENCY));
			Add (new HeaderHelpModel ("time bonus", TextManager.GetString("game currency 13"), CategoryTypes.GAME_CURRENCY));
			Add (new TextHelpModel (55, TextManager.GetString("game currency 14"), CategoryTypes.GAME_CURRENCY, HelpTypes.TEXT));
			Add (new RewardHelpModel ("safe", TextManager.GetString("game currency 15"), TextManager.GetString("game currency 16"), CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.GAME_CURRENCY));
			// Same underscore-joined cell format, for example "15:00_100".
			Add (new TableHelpModel ("time bonus", new string[]{"05:00_25","07:30_50","15:00_100","25:00_250","50:00_500"}, CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 5, CategoryTypes.GAME_CURRENCY));
			Add (new BottomHelpModel (CategoryTypes.GAME_CURRENCY));
			Add (new SpacingHelpModel (10, 10, CategoryTypes.GAME_CURRENCY));

			return false;

		}

		/// <summary>
		/// Returns true as soon as any item has the category; an empty list gives false.
		/// </summary>
		public bool isCategoryAdded(CategoryTypes category) {
			foreach(IHelp item in items) {
				if (item.Category == category) return true;
			}
			return false;
		}

		/// <summary>
		/// After this, AddMainRules and AddGameCurrency append their entries again.
		/// </summary>
		public void RemoveAll() {
			items.Clear ();
		}

	}
}
