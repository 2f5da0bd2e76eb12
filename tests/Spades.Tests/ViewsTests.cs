/*
 * Builds each view by hand from bare components standing in for the scene's prefabs, starts a
 * TestHost, then drives the view through global events on the controller, lines sent with Send, or
 * direct calls, and advances the engine by frames or seconds before checking what the view made.
 * Card and Places supply the bare cards and the four positions several tests share. Tests that
 * play a game depend on the Screen's Replies, which answer an event by sending a line on the next
 * frame, as a view would.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ru.evrevex.spades.models;

public class ViewsTests
{
	/// <summary>A card as the scene's prefab holds it: a face with no art.</summary>
	static CardView Card(string name)
	{
		var go = new GameObject(name);
		var card = go.AddComponent<CardView>();
		var face = go.AddComponent<CardFrankCreator>();
		// The three sprite arrays share one empty array, and the person sprites hold a single
		// Image; every component sits on the card's own GameObject.
		face.suitBigSprites = face.suitSmallSprites = face.numItemSprites = new Image[0];
		face.personSprites = new[] { go.AddComponent<Image>() };
		face.mainBkg = go.AddComponent<Image>();
		card.cardFrankCreator = face;
		return card;
	}

	/// <summary>
	/// Four bare transforms named p0 to p3, one per seat, used both for book positions and hand
	/// positions.
	/// </summary>
	static Transform[] Places()
	{
		return Enumerable.Range(0, 4).Select(i => new GameObject("p" + i).transform).ToArray();
	}

	[Fact]
	public void BookViewPlaysTheBooksOfASingleGame()
	{
		var host = new TestHost();
		var go = new GameObject("Book");
		var book = go.AddComponent<BookView>();
		book.cardPrefab = Card("CardPrefab").gameObject;
		book.container = new GameObject("Container").transform;
		book.positionsInBook = Places();
		book.positionsInHand = Places();
		book.cardToBookSound = go.AddComponent<AudioSource>();
		go.AddComponent<BookAssigner>();

		// The three book replies are removed so the BookView added above has to answer those
		// events itself; Remove does nothing if a key is absent, and the hand reply is replaced
		// outright.
		SingleGameTests.PlaySeatFour(host);
		var r = host.Screen.Replies;
		r.Remove("on_add_card_to_book");
		r.Remove("on_add_player_card_to_book");
		r.Remove("on_hide_cards_from_book");
		// A false first argument means the hand is greyed, so null is returned and nothing is
		// queued; otherwise the first allowed id becomes a new CardView with a Card model, and
		// end_card_selected goes back on the Screen's next Update.
		r["on_set_active_cards_in_hand"] = e => {
			if (!(bool)e.Args[0])
				return null;
			string id = ((List<string>)e.Args[1])[0];
			CardView view = Card(id);
			view.model = new Card(id);
			return new object[] { "end_card_selected", new object[] { view, id } };
		};
		// Send only runs three frames; after that the game moves on by itself through the replies,
		// and RunUntil waits up to its frame limit.
		host.Send("btn_single_game");

		// Books are played and taken only when the view answers end_add_card_to_book and
		// end_hide_cards_from_book.
		Assert.True(host.RunUntil(() => host.Events("on_hide_cards_from_book").Count == 3 && host.ActiveName == "Playing"));
	}

	[Fact]
	public void GreyedCardOfTheHandIsNotPlayed()
	{
		var host = new TestHost();
		var hand = new GameObject("Hand").AddComponent<HandView>();
		hand.gameObject.AddComponent<HandAssigner>();
		hand.cardPrefab = Card("CardPrefab").gameObject;
		hand.cardContainer = new GameObject("Container");
		hand.cardEdgeLeftPosition = hand.cardSelectedPosition = new GameObject("Edge").transform;
		var played = new List<object>();
		// Collects the first argument of each result, which is the card the hand plays.
		hand.OnResult += (s, e) => played.Add(e.Args[0]);
		// The frames give the hand time to make at least the two CardViews the next lines index.
		Engine.RunFrames(20);
		var cards = hand.cardContainer.GetComponentsInChildren<CardView>();
		// The names let the id list in the next event pick 3c and leave 2c greyed.
		cards[0].name = "2c";
		cards[1].name = "3c";

		// Only 3c may be played: a touch raises a card, a second touch plays it.
		host.Controller.DoGlobalEvent(this, "on_set_active_cards_in_hand", true, new List<string> { "3c" });
		// Two touches and a swipe on the greyed 2c must add nothing, so played ends up holding
		// exactly one entry, cards[1].
		cards[0].CardTouch();
		cards[0].CardTouch();
		cards[0].CardSwipe();
		cards[1].CardTouch();
		cards[1].CardTouch();
		Assert.Equal(new object[] { cards[1] }, played);
	}

	[Fact]
	public void GiftFliesToASeatStraightAboveItsStart()
	{
		new TestHost();
		var go = new GameObject("Gift");
		var gift = go.AddComponent<GiftView>();
		gift.image = go.AddComponent<Image>();
		gift.rectTransform = (RectTransform)go.transform;
		// Start and end share x = 0, so the path is a straight vertical line of 700 units; after
		// 3.5 seconds the gift must sit exactly on the end point.
		gift.Show(new Vector3(0, -400, 0), new Vector3(0, 300, 0), null);
		Engine.RunSeconds(3.5f);
		Assert.Equal(new Vector3(0, 300, 0), gift.rectTransform.localPosition);
	}

	[Fact]
	public void ReadyDailyBonusButtonOpensTheDailyBonus()
	{
		var host = new TestHost();
		var go = new GameObject("DailyBonusIndicator");
		var indicator = go.AddComponent<DailyBonusIndicatorView>();
		indicator.stickerObj = new GameObject("Sticker");
		indicator.timerObj = new GameObject("Timer");
		indicator.timerInfo = go.AddComponent<Text>();
		indicator.animation = indicator.blickBigAnim = indicator.blickSmallAnim = go.AddComponent<Animation>();
		indicator.buttonPanel = go.AddComponent<Button>();
		go.AddComponent<DailyBonusIndicatorAssigner>();
		Engine.RunFrames(1);

		// The 2 is a timer in seconds: the button stays off at first, is on again after 2.1
		// seconds, and clicking it then makes DailyBonus the active logic.
		host.Controller.DoGlobalEvent(this, "on_daily_bonus_start_timer", 2);
		Assert.False(indicator.buttonPanel.interactable);
		Engine.RunSeconds(2.1f);
		Assert.True(indicator.buttonPanel.interactable);

		indicator.OnGetBonusClick();
		Assert.Equal("DailyBonus", host.ActiveName);
	}

	[Fact]
	public void LeaderboardShowsEachRowOnce()
	{
		new TestHost();
		var row = new GameObject("Row").AddComponent<LeaderboardScoreItemView>();
		// One Text serves all four fields, and the two flag sprite slots are left null, since only
		// the number of rows is checked.
		row.place = row.name = row.score = row.level = row.gameObject.AddComponent<Text>();
		row.flags = new[] { row.gameObject.AddComponent<Image>(), row.gameObject.AddComponent<Image>() };
		row.bigFlagSprites = row.smallFlagSprites = new Sprite[2];
		var board = new GameObject("Board").AddComponent<LeaderboardComponentView>();
		board.itemPrefab = row.gameObject;
		board.content = new GameObject("Content");
		var rows = new LeaderboardItemCollection();
		// Two rows go in, so after Init, Show and half a second the content must hold exactly two
		// children, with none made twice.
		rows.Add(new LeaderboardItemModel(1, 1, 900, "Ann", "", 10, false));
		rows.Add(new LeaderboardItemModel(2, 2, 800, "Bob", "", 10, true));

		board.Do("Init", new object[] { rows });
		board.Do("Show");
		Engine.RunSeconds(0.5f);
		Assert.Equal(2, board.content.transform.childCount);
	}

	[Fact]
	public void CollectionsListFollowsAFlickOfSeveralRows()
	{
		new TestHost();
		var scroll = new GameObject("Scroll").AddComponent<PPCollectionsScrollController>();
		scroll._content = new GameObject("Content").AddComponent<RectTransform>();
		scroll._views = Enumerable.Range(0, 4).Select(i => {
			var view = new GameObject("View").AddComponent<ItemCollectionView>();
			view.gameObject.AddComponent<RectTransform>();
			view.titleCollection = new GameObject("Title").AddComponent<Text>();
			view.lockedText = view.rewardText = view.gameObject.AddComponent<Text>();
			view.lockedImage = view.gameObject.AddComponent<Image>();
			view.items = new CollectItemView[0];
			view.rewardViews = new ItemCollectionRewardView[0];
			return view;
		}).ToArray();
		Engine.RunFrames(1);
		// Ten collections share four pooled views, so scrolling has to reassign titles as rows
		// come into sight.
		scroll.SetCollections(Enumerable.Range(0, 10).Select(i => new ItemCollection("c" + i, new string[0], true, false, false, 0, new List<CollectItem>())).ToList());
		scroll.scrollIsActive = true;

		// Each pooled view shows one of the rows in sight, down three rows and back to the top.
		foreach (var (y, shown) in new[] { (1000f, "c3 c4 c5 c6"), (0f, "c0 c1 c2 c3") }) {
			// Sorting the titles makes the check independent of which pooled view holds which row;
			// at y 1000 the first row in sight is c3, and at 0 it is c0.
			scroll._content.anchoredPosition = new Vector2(0, y);
			Engine.RunFrames(1);
			Assert.Equal(shown, string.Join(" ", scroll._views.Select(v => v.titleCollection.text).OrderBy(t => t)));
		}
	}

	[Fact]
	public void ProfileShowsTheCupsUnderTheCupsTabAndTheXpGained()
	{
		new TestHost();
		System.Func<Text> text = () => new GameObject("Text").AddComponent<Text>();
		System.Func<Image> image = () => new GameObject("Image").AddComponent<Image>();
		var view = new GameObject("Rewards").AddComponent<PPRewardsView>();
		view.nameText = text();
		view.infoText = text();
		view.switchController = new GameObject("Tabs").AddComponent<PPSwitchTabController>();
		view.switchController.countTabs = 2;
		view.switchController.tabs = Enumerable.Range(0, 2).Select(i => {
			var tab = new GameObject("Tab").AddComponent<ru.evrevex.spades.SwitchTabItemView>();
			tab.indexTab = i;
			tab.activeTabStateObjects = new GameObject("On");
			tab.inactiveTabStateObjects = new GameObject("Off");
			return tab;
		}).ToArray();
		var rings = new RewardsWidget("REWARD_RINGS", false);
		var cups = new RewardsWidget("REWARD_CUPS", false);
		// The black_spades cup gets the reward 7_d, which the first reward view must show as the
		// text 7 once the cups tab and the first item are clicked.
		cups.rewards["black_spades"].rewards = new[] { "7_d" };
		view.ringAndCupFactory = new GameObject("Factory").AddComponent<RingAndCupFactory>();
		// Each reward key gets a ring_ and a cup_ sprite, so the factory can find either image by
		// name.
		view.ringAndCupFactory.sprites = rings.rewards.Keys.SelectMany(k => new[] { new Sprite { name = "ring_" + k }, new Sprite { name = "cup_" + k } }).ToArray();
		// Seven ring items with indices 0 to 6; the tests below only click and check item 0.
		view.items = Enumerable.Range(0, 7).Select(i => {
			var item = new GameObject("Ring").AddComponent<RewardRingItemView>();
			item.indexRing = i;
			item.ringImage = item.striker = item.frame = image();
			item.countRings = text();
			return item;
		}).ToArray();
		view.rewardViews = Enumerable.Range(0, 2).Select(i => {
			var reward = new GameObject("Reward").AddComponent<ItemCollectionRewardView>();
			reward.rewardImage = image();
			reward.rewardText = text();
			reward.rewardSprites = new Sprite[5];
			return reward;
		}).ToArray();
		Engine.RunFrames(2);
		// Both widgets are wrapped in one object array, which SetWidgets takes as its single
		// argument.
		object[] widgets = { new object[] { rings, cups } };

		view.SetWidgets(widgets);
		view.switchController.tabs[1].OnClick();
		view.items[0].OnClick();
		Assert.Equal("7", view.rewardViews[0].rewardText.text);
		Assert.EndsWith("CUP", view.nameText.text);
		// The next profile opens on the rings, and its cups tab then shows the cups.
		view.SetWidgets(widgets);
		// The second SetWidgets opens on the rings again, so the cups tab must be clicked once
		// more before item 0 shows cup_black_spades.
		view.switchController.tabs[1].OnClick();
		Assert.Equal("cup_black_spades", view.items[0].ringImage.sprite.name);

		var xp = new GameObject("Xp").AddComponent<XpBarView>();
		xp.currentLvl = xp.xpInfo = text();
		xp.xpBarSpr = image();
		xp.ShowXp("2", "30", "120");
		// 30 of 120 xp fills the bar to 30 / 120 = 0.25.
		Assert.Equal(0.25f, xp.xpBarSpr.fillAmount);
	}

	/// <summary>A help entry that keeps its model.</summary>
	class HelpEntry : HelpView
	{
		/// <summary>
		/// Every prefab slot of the help page points at this one entry, so each entry made keeps
		/// the IHelp it was given with Init and ignores every other call.
		/// </summary>
		public override void Do(params object[] args) { if ((string)args[0] == "Init") model = (IHelp)args[1]; }
	}

	[Fact]
	public void HelpPageShowsOnlyTheCategoryChosenWhileEntriesAreMade()
	{
		var host = new TestHost();
		var entry = new GameObject("Entry").AddComponent<HelpEntry>();
		entry.rectTransform = entry.gameObject.AddComponent<RectTransform>();
		var help = new GameObject("Help").AddComponent<HelpController>();
		// All eight prefab slots share the entry's GameObject, so the content's child count equals
		// the number of entries made.
		help.headerPrefab = help.textPrefab = help.simpleTextPrefab = help.markerTextPrefab = entry.gameObject;
		help.rewardPrefab = help.tablePrefab = help.bottomPrefab = help.spacingPrefab = entry.gameObject;
		help.content = new GameObject("Content");
		help.contentToHide = new GameObject("Hidden");
		help.gameObject.AddComponent<HelpAssigner>();
		Engine.RunFrames(1);

		// Page 3 is opened and the game currency category chosen straight after, before the
		// entries can be finished; after 100 frames the content must hold exactly as many children
		// as AddGameCurrency adds items.
		host.Send("btn_show_page", new object[] { 3 });
		host.Send("btn_game_currency");
		Engine.RunFrames(100);
		var currency = new HelpCollection();
		currency.AddGameCurrency();
		Assert.Equal(currency.items.Count, help.content.transform.childCount);
	}

	[Fact]
	public void FriendsToPlayWithAreListedOnceEachShow()
	{
		var host = new TestHost();
		var row = new GameObject("FriendRow").AddComponent<GWF_FriendView>();
		row.name = row.gameObject.AddComponent<Text>();
		row.teamInfoView = row.gameObject.AddComponent<GWF_TeamInfoView>();
		row.container = row.gameObject.AddComponent<RectTransform>();
		// Three empty colors; only the names of the rows are checked.
		row.colors = new Color[3];
		var go = new GameObject("Friends");
		var list = go.AddComponent<GWF_FriendsController>();
		list.topView = go.AddComponent<GWF_FriendsTopView>();
		list.searchForFriendsView = go.AddComponent<GWF_SearchForFriendsView>();
		list.rectTransform = go.AddComponent<RectTransform>();
		list.content = new GameObject("Content").transform;
		list.friendPrefab = row.gameObject;
		list.textObjects = new Text[0];
		go.AddComponent<GWF_FriendsAssigner>();
		Engine.RunFrames(1);
		// Three friends with ids 0 to 2, in the order the rows must appear.
		var models = new[] { "Ann", "Bob", "Cid" }.Select((n, i) => new GWF_FriendModel(i, n, "", 1, 100)).ToList();

		// Hidden while its rows are still being made, then shown twice.
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		host.Controller.DoGlobalEvent(this, "gwf_hide_friends");
		Engine.RunSeconds(0.5f);
		Assert.Equal(0, list.content.childCount);
		// Two shows in a row must still leave three rows, Ann, Bob and Cid in that order, not six.
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		Engine.RunSeconds(0.5f);
		Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Enumerable.Range(0, list.content.childCount).Select(i => list.content.GetChild(i).GetComponent<GWF_FriendView>().name.text));
	}
}
