/*
 * Manages the cards shown in the book area: three card views built from the prefab, plus a fourth
 * slot that receives a card view handed in from outside. Add methods animate a card from a hand
 * position into its book position, while the Fast variants place it instantly; hide methods sweep
 * every card toward one hand position. When an animated add or hide finishes, the component
 * reports it to the logic through OnResult after a short pause.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.spades;
using ru.evrevex.logic;

public class BookView : GameComponentBase, IGameComponent
{
	private const int COUNT_CARD = 3;
	private const int CARD_WIDTH = 184;
	private const int CARD_HEIGHT = 258;
	public GameObject cardPrefab;
	public Transform container;
	public Transform[] positionsInBook, positionsInHand;
    public AudioSource cardToBookSound;

    /// <summary>
    /// Four slots indexed by place minus one; generation fills slots 0 to 2, and slot 3 is set only
    /// from card views passed in.
    /// </summary>
    CardView[] cards;
    CardView playerCards;

    int currentCountCard;

    public override event DLogicEvent OnResult;

    void Start()
	{
		BookGenerate ();
	}

	private void HideCards()
	{
		for (int i = 0; i < cards.Length; i++)
			SetActiveCard (i, false);
	}

    public void BookGenerate(params object[] args)
    {     
        currentCountCard = 0;
        CardsGenerate();
    }

    public void CardsGenerate()
    {
        cards = new CardView[4];
        StartCoroutine(AutoGenerationCards());
    }

    /// <summary>
    /// Creates one card per frame until three exist, each transparent and scaled to 0.78, then
    /// deactivates them all so they wait hidden until AddCard or FastAddCard.
    /// </summary>
    private IEnumerator AutoGenerationCards()
    {
        while (currentCountCard < COUNT_CARD)
        {
            GameObject newCard = Instantiate(cardPrefab);
			newCard.transform.SetParent (container, false);
			newCard.tag = "Book";

            cards[currentCountCard] = newCard.GetComponent<CardView>();
            cards[currentCountCard].cardFrankCreator.SetColor (new Color(1,1,1,0));
			cards[currentCountCard].GetComponent<RectTransform>().localScale = new Vector2 (0.78f, 0.78f);

            currentCountCard++;

            yield return new WaitForEndOfFrame();

            if (currentCountCard >= COUNT_CARD) { HideCards(); }
        }
    }

    private void SetActiveCard(int index, bool active)
    {
        // Empty slots are skipped; deactivating also clears the card's alpha, so it starts
        // transparent the next time it is shown.
        if (cards[index] != null)
        {
            if (!active)
                cards[index].cardFrankCreator.SetColor(new Color(1,1,1,0));
            
            cards[index].gameObject.SetActive(active);
        }
    }

    public void AddCard(params object[] args)
    {
        // The real arguments arrive wrapped in a single nested array and are unwrapped first; the
        // place is one-based, so place 2 uses slot 1.
        args = (object[])args[0];
        int place = (int)args[0] - 1;

        SetActiveCard(place, true);
        cards[place].SetSprite((string)args[1]);
        cards[place].transform.SetAsLastSibling();

        cards[place].transform.localPosition = positionsInHand[place].localPosition;
        cards[place].transform.eulerAngles = positionsInBook[place].eulerAngles;

        // The handler unsubscribes itself when the move ends, so the subscription lasts for this
        // one move.
        cards[place].OnTransitionEnd += HandleOnTransitionEnd;

        cards[place].ShowAlpha(0.2f);
        cardToBookSound.Play();
        cards[place].InitTransition(positionsInBook[place].localPosition);
    }

    public void AddPlayerCard(params object[] args)
    {
        args = (object[])args[0];
        int place = (int)args[0] - 1;

        CardView card = (CardView)args[1];
        cards[place] = card;
		card.tag = "Book";
        card.OnTransitionEnd += HandleOnTransitionEnd;
        card.transform.SetParent (container, false);
		// The card starts at y -370 in the container, keeping its x, then moves to its book
		// position while being turned by the angle difference to the book slot and shrunk to 0.78.
		card.transform.localPosition = new Vector3 (card.transform.localPosition.x, -370, card.transform.localPosition.z);
        cardToBookSound.Play();
        card.InitTransition(positionsInBook[place].transform.localPosition);
		card.transform.Rotate(positionsInBook[place].transform.eulerAngles-card.transform.eulerAngles);
		card.InitResize (new Vector2 (0.78f, 0.78f));
    }

    private void HandleOnTransitionEnd(object[] args)
    {
        Debug.Log("HandleOnTransitionEnd" + ((CardView)args[0]).name);
        ((CardView)args[0]).OnTransitionEnd -= HandleOnTransitionEnd;
        // After a 0.1 second pause the logic receives "EventEndAddCardToBook".
        StartCoroutine(Pause("EventEndAddCardToBook", 0.1f));
    }

    private IEnumerator Pause(string nameEvent, float delay)
    {
        yield return new WaitForSeconds(delay);
        OnResult(this, new LogicEventArgs(nameEvent));
    }

    public void HideCards(params object[] args)
    {
        args = (object[])args[0];
        int place = (int)args[0] - 1;
        float delay = (float)args[1];

        StartCoroutine(HideCards(place, delay));
    }

    /// <summary>
    /// After the delay every card fades, rotates and moves toward the hand position of the given
    /// place, slot 3 is cleared, and "EventEndHideCardsFromBook" follows one second later.
    /// </summary>
    private IEnumerator HideCards(int index, float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].HideAlpha(0.2f);
            Vector3 endAngle = positionsInHand[index].eulerAngles;
            cards[i].InitRotate(endAngle);
			cards[i].InitTransition(positionsInHand[index].localPosition);
        }

        cards[3] = null;

        StartCoroutine(Pause("EventEndHideCardsFromBook", 1f));
    }

    /// <summary>
    /// Does the same sweep instantly, with no fade timing and no completion event, and skips empty
    /// slots.
    /// </summary>
    public void FastHideCards(params object[] args)
    {
        args = (object[])args[0];
        int place = (int)args[0] - 1;

        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i] != null)
            {
                cards[i].cardFrankCreator.SetColor(new Color(1, 1, 1, 0));
                Vector3 endAngle = positionsInHand[place].eulerAngles;
                cards[i].transform.eulerAngles = endAngle;
                cards[i].transform.localPosition = positionsInHand[place].localPosition;
            }
        }

        cards[3] = null;
    }

    public void FastHidePlayerCards(params object[] args)
    {
        args = (object[])args[0];
        CardView pl_card = (CardView)args[0];
		pl_card.tag = "Book";
		pl_card.transform.SetParent (container, false);
		// The card is reparented and parked at hand position 3, then stored in the fourth slot.
		pl_card.transform.localPosition = positionsInHand[3].localPosition;
        cards[3] = pl_card;
    }

    public void FastAddCard(params object[] args)
    {
        args = (object[])args[0];
        int place = (int)args[0] - 1;
  
        SetActiveCard(place, true);
		cards[place].tag = "Book";
        cards[place].SetSprite((string)args[1]);
        cards[place].transform.SetAsLastSibling();

        cards[place].transform.eulerAngles = positionsInBook[place].eulerAngles;
        cards[place].cardFrankCreator.SetColor(new Color(1, 1, 1, 1));
        cards[place].transform.localPosition = positionsInBook[place].localPosition;
		cards[place].InitResize (new Vector2 (0.78f, 0.78f));
    }
}
