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
		face.suitBigSprites = face.suitSmallSprites = face.numItemSprites = new Image[0];
		face.personSprites = new[] { go.AddComponent<Image>() };
		face.mainBkg = go.AddComponent<Image>();
		card.cardFrankCreator = face;
		return card;
	}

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

		SingleGameTests.PlaySeatFour(host);
		var r = host.Screen.Replies;
		r.Remove("on_add_card_to_book");
		r.Remove("on_add_player_card_to_book");
		r.Remove("on_hide_cards_from_book");
		r["on_set_active_cards_in_hand"] = e => {
			if (!(bool)e.Args[0])
				return null;
			string id = ((List<string>)e.Args[1])[0];
			CardView view = Card(id);
			view.model = new Card(id);
			return new object[] { "end_card_selected", new object[] { view, id } };
		};
		host.Send("btn_single_game");

		// Books are played and taken only when the view answers end_add_card_to_book and
		// end_hide_cards_from_book.
		Assert.True(host.RunUntil(() => host.Events("on_hide_cards_from_book").Count == 3 && host.ActiveName == "Playing"));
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

		host.Controller.DoGlobalEvent(this, "on_daily_bonus_start_timer", 2);
		Assert.False(indicator.buttonPanel.interactable);
		Engine.RunSeconds(2.1f);
		Assert.True(indicator.buttonPanel.interactable);

		indicator.OnGetBonusClick();
		Assert.Equal("DailyBonus", host.ActiveName);
	}

	[Fact]
	public void FriendsToPlayWithAreListedOnceEachShow()
	{
		var host = new TestHost();
		var row = new GameObject("FriendRow").AddComponent<GWF_FriendView>();
		row.name = row.gameObject.AddComponent<Text>();
		row.teamInfoView = row.gameObject.AddComponent<GWF_TeamInfoView>();
		row.container = row.gameObject.AddComponent<RectTransform>();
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
		var models = new[] { "Ann", "Bob", "Cid" }.Select((n, i) => new GWF_FriendModel(i, n, "", 1, 100)).ToList();

		// Hidden while its rows are still being made, then shown twice.
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		host.Controller.DoGlobalEvent(this, "gwf_hide_friends");
		Engine.RunSeconds(0.5f);
		Assert.Equal(0, list.content.childCount);
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		host.Controller.DoGlobalEvent(this, "gwf_show_friends", models);
		Engine.RunSeconds(0.5f);
		Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Enumerable.Range(0, list.content.childCount).Select(i => list.content.GetChild(i).GetComponent<GWF_FriendView>().name.text));
	}
}
