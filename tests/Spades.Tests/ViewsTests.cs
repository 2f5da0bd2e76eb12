using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ru.evrevex.spades.models;

public class ViewsTests
{
	static T Attach<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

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
		UnityEngine.Debug.Quiet = false; Debug.isDebugBuild = true; System.Console.SetError(new System.IO.StreamWriter("/tmp/views-log.txt") { AutoFlush = true });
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

		// Three books are played and taken only when the view answers end_add_card_to_book and
		// end_hide_cards_from_book.
		int fr = 0;
		host.RunUntil(() => { if (fr++ % 200 == 0) System.Console.Error.WriteLine("#F " + fr + " " + host.ActiveName + " " + (host.Controller.books == null ? -1 : host.Controller.books.Count) + " " + host.Screen.Events.Count + " " + Time.time); return false; }, 3000);
		bool ok = host.RunUntil(() => host.Controller.books != null && host.Controller.books.Count == 3 && host.ActiveName == "Playing");
		Assert.True(ok, host.ActiveName + " " + (host.Controller.books == null ? -1 : host.Controller.books.Count) + " " + string.Join(",", host.Screen.Events.Skip(host.Screen.Events.Count - 15).Select(e => e.EventName)));
	}

	[Fact]
	public void ShownLobbyCanvasAnswersTheLobby()
	{
		GameObject lobby = null;
		var host = new TestHost(beforeStart: () => {
			var go = new GameObject("Canvases");
			lobby = new GameObject("lobby");
			lobby.SetActive(false);
			go.AddComponent<CanvasView>().canvases = new[] { lobby, new GameObject("game") };
			go.AddComponent<CanvasAssigner>();
		});
		host.Screen.Events.Clear();
		host.Controller.SetActiveLogic("Lobby");

		Assert.True(lobby.activeSelf);
		Assert.Single(host.Events("on_show_page_fast"));
	}
}
