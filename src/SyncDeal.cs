/*
 * Restores a saved single game at the deal stage. It loads the game, score history, hands, round
 * and logic containers, and draws fresh hands with DrawCards when none were saved. It then
 * refreshes the score and menu widgets and can enter Bidding with spades marked unbroken.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;

public class SyncDeal 
{	

	public SyncDeal(MainGameController mgc, bool changeLogic, bool showHand = true)
	{
		
		UnityEngine.Camera.main.fieldOfView = 1f;
		
		mgc.game = mgc.LoadSingleGame_GAME();
		mgc.scoreRoundInfoList = mgc.LoadSingleGame_SCORE_ROUND_INFO_LIST();
		mgc.hands = mgc.LoadSingleGame_HANDS();
		
		UnityEngine.Debug.Log(mgc.hands);
		
		if (mgc.hands == null)
		{
			mgc.hands = DrawCards();
		}
		
		mgc.round = mgc.LoadSingleGame_ROUND();
		mgc.logicContainers = mgc.LoadSingleGame_LOGIC_CONTAINERS();

		if(showHand)
		{
			mgc.DoGlobalEvent(this, "_on_show_hand");
		}
		
		UnityEngine.Debug.Log(mgc.game);
		
		mgc.DoGlobalEvent(this, "on_refresh_score_info", mgc.game.team1_score, mgc.game.team2_score, mgc.game.team1_bags, mgc.game.team2_bags);
		
		mgc.DoGlobalEvent(this, "on_set_menu_button", true);
		
		if (changeLogic)
		{
			mgc.SpadesBroken = false;
			mgc.SetActiveLogic("Bidding");
		}
		
	}

	public Dictionary<int, List<string>> DrawCards()
	{
		List<string> deck = DeckFactory.CreateStringDeck();
		Dictionary<int, List<string>> hands = new Dictionary<int, List<string>>();
		for(int i = 1; i <= 4; i++)
		{
			// Each seat takes 13 cards by sorting the remaining deck on random Guid keys. The
			// taken cards are then removed, so later seats draw only from the remainder.
			hands[i] = deck.OrderBy(x => Guid.NewGuid()).Take(13).ToList();
			foreach(string card in hands[i])
				deck.Remove(card);
		}
		return hands;
	}
}
