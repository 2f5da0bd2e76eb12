/*
 * Builds and manages a 13-card hand. Cards are created one per frame and laid out in a row; later
 * they get models, flip face up and fan out with angles and heights looked up by card count.
 * Touches and swipes on cards set selection, and playing an activated card is sent to the logic as
 * EventEndCardSelected; other results go out through OnResult by event name. The cards list holds
 * every created card in order, while GetComponentsInChildren returns only the container's active
 * children, so the two counts differ once cards are hidden or moved away. The generation and flip
 * coroutines share currentCountCard as their counter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;

public class HandView : GameComponentBase, IGameComponent 
{
    private const int COUNT_CARD = 13;
    /// <summary>
    /// Neighbouring cards are CARD_WIDTH - SPACING = 116 apart, so card i sits 116·i right of the
    /// left edge; for example, i = 3 sits at +348.
    /// </summary>
    private const int CARD_WIDTH = 120 + 116;   //236
    private const int CARD_HEIGHT = 330;
    private const int SPACING = 120;

    public GameObject cardPrefab;
    public Transform cardEdgeLeftPosition;
    public Transform cardSelectedPosition;
    public GameObject cardContainer;

    private List<CardView> cards;
    private int currentCountCard;
    /// <summary>
    /// Row n - 1 holds one y offset per position for n visible cards, forming an arch that peaks in
    /// the middle.
    /// </summary>
    private float [][] extraDy = new  float[][] { 
        new float[] { 22.5f}, 
        new float[] { 22.5f, 22.5f }, 
        new float[] { 20, 22.5f, 20 }, 
        new float[] { 20, 22.5f, 22.5f, 20 }, 
        new float[] { 20, 22.5f, 22.5f, 22.5f, 20 }, 
        new float[] { 15, 20, 22.5f, 22.5f, 20, 15 }, 
        new float[] { 5, 15, 20, 22.5f, 20, 15, 5 }, 
        new float[] { 0, 10, 17.5f, 22.5f, 22.5f, 17.5f, 10, 0 },
        new float[] { -5, 5, 15, 22.5f, 25, 22.5f, 15, 5, -5 }, 
        new float[] { -10, 5, 15, 22.5f, 30, 30, 22.5f, 15, 5, -10 }, 
        new float[] { -10, 5, 15, 22.5f, 30, 30, 30, 22.5f, 15, 5, -10 }, 
        new float[] { -10, 5, 15, 22.5f, 30, 32.5f, 32.5f, 30, 22.5f, 15, 5, -10 },
        new float[] { -10, 5, 15, 22.5f, 30, 32.5f, 35, 32.5f, 30, 22.5f, 15, 5, -10 } };
    /// <summary>
    /// Total fan spread in degrees for n visible cards, indexed by n - 1; one or two cards get no
    /// tilt.
    /// </summary>
    private float[] extraAngle = new float[] { 0, 0, 8, 8, 8, 8, 8, 10, 12, 14, 16, 18, 18 };

    public override event DLogicEvent OnResult;


    void Start()
    {
        HandGenerate();
    }

    public void HandGenerate(params object[] args)
    {
        currentCountCard = 0;
        CardsGenerate();
    }

    public void CardsGenerate()
    {
        cards = new List<CardView>();
        StartCoroutine(AutoGenerationCards());
    }

    IEnumerator AutoGenerationCards()
    {
         // One card is added per frame. Only after the 13th does the row layout run and the touch
         // and swipe handlers get attached, so cards ignore input until all of them exist.
         while(currentCountCard < COUNT_CARD)
        {
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(cardContainer.transform, false);
            cards.Add(newCard.GetComponent<CardView>());
            currentCountCard++;
            yield return new WaitForEndOfFrame();
            if (currentCountCard >= COUNT_CARD)
            {
                StartRefreshCards();
                for (int i = 0; i < cards.Count; i++)
                {
                    cards[i].OnCardTouch += HandleOnCardTouch;
                    cards[i].OnCardSwipe += HandleOnCardSwipe;
                }   
            }
        }
    }

    void HandleOnCardTouch(params object[] args)
    {
        Debug.Log("HandleOnCardTouch");
        CardView cardView = (CardView)args[0];
        // On the first touch of an unselected card, every visible card returns to its arch height,
        // and the touched card is raised by the selected position's y above its own height. The
        // container's child order is assumed to match arch positions.
        if(cardView.isSelected == false)
        {
            CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
            for (int i = 0; i < cards.Length; i++)
            {
                CardView card = cards[i];
                if (cardView != card)
                {
                    Vector3 pos = new Vector3(card.transform.localPosition.x,
                        extraDy[cards.Length - 1][i],
                        card.transform.localPosition.z);
                    card.InitTransition(pos);
                    card.isSelected = false;
                }
                else
                {
                    Vector3 pos = new Vector3(card.transform.localPosition.x,
                       cardSelectedPosition.localPosition.y + extraDy[cards.Length - 1][i],
                        card.transform.localPosition.z);
                    card.InitTransition(pos);
                    card.isSelected = true;
                }
            }
        }
        else
        {
            // A second touch plays an activated card; on a card that can't be played, it only
            // lowers the card back by the selected offset.
            if(cardView.isActivated == true)
            {
                OnResult(this, new LogicEventArgs("EventEndCardSelected", new object[] { cardView , "touch"}));
            }
            else
            { 
                Vector3 pos = new Vector3(cardView.transform.localPosition.x, 
                    cardView.transform.localPosition.y - cardSelectedPosition.localPosition.y,
                    cardView.transform.localPosition.z);
                cardView.InitTransition(pos);
                cardView.isSelected = false;
            }
        }
    }
    void HandleOnCardSwipe(params object[] args)
    {
        Debug.Log("HandleOnCardSwipe");
        CardView cardView = (CardView)args[0];
        // A swipe plays an activated card whether or not it was raised; on any other card it does
        // nothing.
        if (cardView.isActivated == true)
        {
            OnResult(this, new LogicEventArgs("EventEndCardSelected", new object[] { cardView , "swipe"}));
        }
    }

    void Update()
    {

    }

    public void Show(params object[] args)
    {
        GetComponent<Animation>().Play("HandToTopAnimation");
    }

    public void SeeCards(params object[] args)
    {
        args = args[0] as object[];
        List<Card> cardsInHand = (List<Card>)args[0];
        int updateCountCards = cardsInHand.Count;
        for (int i = 0; i < updateCountCards; i++)
        {
            Debug.Log(cardsInHand[i].CardId);
            // Models are assigned in list order, and each GameObject is renamed to its CardId,
            // which the name lookups below rely on. The list can't be longer than the 13 created
            // cards.
            cards[i].model = cardsInHand[i];
            cards[i].gameObject.name = cardsInHand[i].CardId;
        }
        CardsFlip();
    }

	public void StartRefreshCards()
	{
        CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
        Debug.Log(" >> " + cards.Length + " " + this.cards.Count);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].transform.localPosition = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH - SPACING) * i,
                                                           0,
                                                           cards[i].transform.localPosition.z);
            cards[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            cards[i].tag = "MyHand";
        }
    }

    public void RefreshCards(params object[] args)
    {
        args = args[0] as object[];
        List<string> updateCards = (List<string>)args[0];
        // extraX shifts the row right by half the width of the missing cards to keep it centred.
        // Only the list's count is used, and each card's y is kept.
        float extraX = (this.cards.Count - updateCards.Count) * (CARD_WIDTH - SPACING) / 2;
        CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();

        for (int i = 0; i < cards.Length; i++)
        {
            Vector3 pos = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH - SPACING) * i + extraX,
                                                           cards[i].transform.localPosition.y,
                                                           cards[i].transform.localPosition.z);
            
            cards[i].InitTransition(pos);
        }
    }

    public void RefreshAngle(params object[] args)
    {
        CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
        // With 13 created and 10 visible, extraX = 3 × 116 / 2 = 174.
        float extraX = (this.cards.Count - cards.Length) * (CARD_WIDTH - SPACING) / 2;

        if (cards.Length == 0)
            return;

        if (cards.Length == 1)
        {
            Vector3 angle = cards[0].GetComponent<RectTransform>().rotation.eulerAngles;
            cards[0].transform.Rotate(new Vector3(0, 0, -angle.z));

            Vector3 pos = new Vector3(cardEdgeLeftPosition.localPosition.x + 0 + extraX,
                                      extraDy[cards.Length - 1][0],
                                      0);

            cards[0].InitTransition(pos);
            return;
        }

        // Tilts run evenly from +spread/2 to -spread/2. For 13 cards the spread is 18 and da is
        // 1.5, so the first card tilts 9°, the seventh 0° and the last -9°.
        float da = extraAngle[cards.Length - 1] / (cards.Length - 1);
        float angle_z = 0;
        for (int i = 0; i < cards.Length; i++)
        {
            angle_z = extraAngle[cards.Length - 1] / 2 - da * (i);
            Vector3 angle = cards[i].GetComponent<RectTransform>().rotation.eulerAngles;

            Vector3 p = new Vector3(0, 0, angle_z - angle.z);
            // Rotate is relative, so turning by the target minus the current z leaves the card at
            // angle_z; the 0–360 range of eulerAngles gives the same result modulo 360.
            cards[i].transform.Rotate(p);

            Vector3 pos = new Vector3(cardEdgeLeftPosition.localPosition.x + (CARD_WIDTH - SPACING) * i + extraX,
                                      extraDy[cards.Length - 1][i],
                                      0);

            cards[i].InitTransition(pos);
       }
    }

    public void CardsFlip()
    {
        Debug.Log(cards.Count);
        // Counts down from the last card on the same shared counter, so this must not start while
        // generation is still counting up.
        currentCountCard = cards.Count - 1;
        StartCoroutine(AutoCardsFlip());
    }

    IEnumerator AutoCardsFlip()
    {
        while(currentCountCard >= 0)
        {
            // Cards flip 0.05 s apart, about 0.65 s for 13. After the last, a 1 s pause comes
            // before EventEndCardsFlip is sent and the hand fans out.
            cards[currentCountCard].Flip(cards[currentCountCard].model.CardId);
            currentCountCard--;
            yield return new WaitForSeconds(0.05f);
            if (currentCountCard < 0)
            {
                yield return new WaitForSeconds(1f);
                OnResult(this, new LogicEventArgs("EventEndCardsFlip"));
                this.RefreshAngle();
            }
        }    
    }

    public void OnAnimationCompleted(string nameAnim)
    {
        switch(nameAnim)
        {
            case "show":
                OnResult(this, new LogicEventArgs("EventEndCardsDraw"));
                break;
        }
    }

    public void SetActiveCardsInHand(params object[] args)
    {
        args = args[0] as object[];
        CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
        foreach (CardView card in cards)
        {
            if (card.gameObject.gameObject.activeSelf == true)
            {
                // args[0] says whether play is allowed. When true, args[1] lists the playable card
                // names, and every card not listed is deactivated and greyed to 0.8; when false,
                // every card is deactivated and restored to white.
                card.isActivated = (bool)args[0];
                if ((bool)args[0] == true)
                {
                    List<string> activeCards = (List<string>)args[1];
                    
                    if (activeCards.IndexOf(card.name) == -1)
                    {
                        card.isActivated = false;
                        card.SetColor(new Color(0.8f, 0.8f, 0.8f));
                    }
                }
                else
                {
                    card.SetColor(new Color(1f, 1f, 1f));
                }
            }
        }
    }

    public void SetCardToHand(params object[] args)
    {
        args = args[0] as object[];
        CardView cardView = (CardView)args[0];
        // Only a touched card is lowered back to its arch height; a swipe changes nothing here.
        if((string)args[1] == "touch")
        {
            CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
            int id = cards.ToList().IndexOf(cardView);
            Vector3 pos = new Vector3(cardView.transform.localPosition.x,
                extraDy[cards.Length - 1][id],
                cardView.transform.localPosition.z);
            cardView.InitTransition(pos);
            cardView.isSelected = false;
        }
    }

    public void RefreshHand(params object[] args)
    {
        // Lowers the whole hand by 500 units. It then puts every created card back under the
        // container in list order, upright, white, face down and unselected, and lays them out in
        // a flat row.
        transform.GetComponent<RectTransform>().localPosition = new Vector3(transform.GetComponent<RectTransform>().localPosition.x,
                                                                                      transform.GetComponent<RectTransform>().localPosition.y - 500,
                                                                                      transform.GetComponent<RectTransform>().localPosition.z);
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.SetParent(cardContainer.transform, false);
            cards[i].transform.SetSiblingIndex(i);
            cards[i].transform.eulerAngles = new Vector3(0, 0, 0);
            cards[i].SetColor(new Color(1f, 1f, 1f, 1));
            cards[i].SetBack();

            cards[i].isSelected = false;
            cards[i].isActivated = false;
        }
        StartRefreshCards();   
    }

    public void FastRefreshHand(params object[] args)
    {
        args = args[0] as object[];
        List<Card> newCards = (List<Card>)args[0];
        int updateCountCards = newCards.Count;
        // The first n cards take the new models and sprites. Each card past that is reported as
        // EventHideCardInBookContainer, and then the hand fans out again.
        for (int i = 0; i < cards.Count; i++)
        {
          
            Debug.Log("FastRefreshHand " + "cardId = " + cards[i] + " i= " + i);
            if (i < updateCountCards)
            {
               
                cards[i].isActivated = false;
                cards[i].model = newCards[i];
                cards[i].gameObject.name = newCards[i].CardId; // RENAME
                cards[i].SetSprite(newCards[i].CardId);
                cards[i].SetColor(new Color(1f, 1f, 1f, 1));


                cards[i].transform.SetParent(cardContainer.transform, false);
                cards[i].transform.SetSiblingIndex(i);
                cards[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                cards[i].tag = "MyHand";
            }
            else
            {
                OnResult(this, new LogicEventArgs("EventHideCardInBookContainer", cards[i]));
            }
        }
        RefreshAngle();
    }

    public void GetCardViewById(params object[] args)
    {
        args = args[0] as object[];
        // args[0] is a caller id echoed back with the match, and args[1] is the CardId to find.
        int id = (int)args[0];
        string cardId = (string)args[1];

        CardView[] cards = cardContainer.GetComponentsInChildren<CardView>();
        foreach (CardView card in cards)
        {
            // Only active cards are searched, and the first name match is returned; if none
            // matches, no event is sent.
            if(card.gameObject.name == cardId)
            {
                OnResult(this, new LogicEventArgs("EventGetCardViewById", id, card));  
                break;
            }
        }
    }
}
