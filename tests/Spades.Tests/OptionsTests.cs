/*
 * Checks the options page: changed options persist across a restart through the prefs file, the
 * language switch changes texts and survives a restart, the help page lists its categories, and
 * switching blind nil off removes the blind question from bidding.
 */
using System.Linq;
using Xunit;
using ru.evrevex.spades.models;

public class OptionsTests
{
	/// <summary>
	/// Returns the value of the latest on_show_options event for that option name; Last throws if
	/// the option was never shown.
	/// </summary>
	static object Shown(TestHost host, string name)
	{
		return host.Events("on_show_options").Last(e => (string)e.Args[0] == name).Args[1];
	}

	[Fact]
	public void ChangedOptionsAreSavedAndShownAfterRestart()
	{
		var host = new TestHost();
		// Page 4 is the options page.
		host.Send("btn_show_page", new object[] { 4 });
		Assert.Equal(1, Shown(host, "maxlimit"));
		// end_changed_options is how the view reports a change; mod_changed_options for sound also
		// refreshes mute at once.
		host.Send("end_changed_options", new object[] { "maxlimit", 2 });
		host.Send("mod_changed_options", new object[] { "sound", false });
		Assert.Contains(host.Events("_on_refresh_mute"), e => e.Args.SequenceEqual(new object[] { "sound", false }));

		// Quitting and building a new TestHost on the same PrefsFile simulates a restart that
		// reads the saved options.
		UnityEngine.Application.Quit();
		host = new TestHost(host.PrefsFile);
		Assert.Contains(host.Events("_on_refresh_mute"), e => e.Args.SequenceEqual(new object[] { "sound", false }));
		host.Send("btn_show_page", new object[] { 4 });
		Assert.Equal(2, Shown(host, "maxlimit"));
		Assert.Equal(false, Shown(host, "sound"));

		// The max limit chosen is the next single game's limit.
		host.Send("btn_show_page", new object[] { 0 });
		host.Send("btn_single_game");
		// maxlimit 2 becomes a limit of 750 for the next single game.
		Assert.Equal(750, host.Controller.game.limit_max);
	}

	[Fact]
	public void LanguageSwitchChangesTextsAndSurvivesRestart()
	{
		var host = new TestHost();
		Assert.Equal("COMPUTER", TextManager.GetString("COMPUTER"));
		host.Send("btn_show_page", new object[] { 4 });
		host.Send("end_set_language", new object[] { "russian" });
		Assert.Single(host.Events("on_localization"));
		Assert.Equal("КОМПЬЮТЕР", TextManager.GetString("COMPUTER"));
		// A key with no translation comes back unchanged.
		Assert.Equal("no such key", TextManager.GetString("no such key"));

		UnityEngine.Application.Quit();
		host = new TestHost(host.PrefsFile);
		host.Send("btn_show_page", new object[] { 4 });
		Assert.Equal("russian", Shown(host, "language"));
		host.Send("btn_show_page", new object[] { 0 });
		host.Send("btn_single_game");
		// The computer players' names are localized at game start, the first reading КОМПЬЮТЕР 1.
		Assert.Contains(host.Events("on_refresh_player_panel"), e => (string)e.Args[1] == "КОМПЬЮТЕР 1");
	}

	[Fact]
	public void HelpShowsThePagesOfEachCategory()
	{
		var host = new TestHost();
		host.Send("btn_show_page", new object[] { 3 });
		var help = (HelpCollection)host.Events("on_init_help").Single().Args[0];
		host.Send("btn_game_currency");
		Assert.Equal(new object[] { false, 1 }, host.Events("on_show_help").Last().Args);

		var pages = help.items.Where(x => x.Category == CategoryTypes.GAME_CURRENCY).ToList();
		// The currency category has 24 pages, and each text is looked up through TextManager
		// rather than shown as its key.
		Assert.Equal(24, pages.Count);
		Assert.Equal(TextManager.GetString("game currency 0"), ((TextHelpModel)pages[0]).Text);
		Assert.NotEqual("game currency 0", ((TextHelpModel)pages[0]).Text);
		Assert.Contains(help.items, x => x.Category == CategoryTypes.MAIN_RULES);
	}

	[Fact]
	public void BlindNilSwitchedOffSkipsTheBlindQuestion()
	{
		var host = new TestHost();
		host.Send("btn_show_page", new object[] { 4 });
		host.Send("end_changed_options", new object[] { "blindnil", false });
		host.Send("btn_show_page", new object[] { 0 });
		SingleGameTests.PlaySeatFour(host);
		host.Send("btn_single_game");

		// With blind nil off, bidding goes straight to the count panel, and the cards are seen
		// once.
		Assert.True(host.RunUntil(() => host.Events("on_show_count_bid_panel").Any()));
		Assert.Empty(host.Events("on_show_type_bid_panel"));
		Assert.Single(host.Events("on_see_cards"));
	}
}
