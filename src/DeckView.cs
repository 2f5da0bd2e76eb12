/*
 * Builds a 24-card deck of FlatCardView instances and animates dealing it into four hands of six.
 * DeckGenerate instantiates the cards one per frame, or reuses an existing full deck, then reports
 * "EventOnDeckGenerateCompleted". CardsDraw plays the deal clips, then sends each group toward its
 * hand slot and reports "EventOnDrawCompleted". RefreshDeck puts every card back at the local
 * origin with no rotation and full colour.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.logic;
using System.Collections.Generic;

public class DeckView : GameComponentBase, IGameComponent {

    const int COUNT_CARD = 24;
    public GameObject cardPrefab;
    public Transform container;
    public Transform[] positionsInHand;
    
    List<FlatCardView> cards;

    int currentCountCard;

    bool firstUpdate;

    public override event DLogicEvent OnResult;

    void Start () {
        firstUpdate = true;
    }

    void Update () {
        if (firstUpdate) {
            firstUpdate = false;
        }
    }
    //---------------------------------
    public void DeckGenerate (params object[] args) {
        currentCountCard = 0;
        // A full list from an earlier call is reused, and completion is reported at once without
        // creating new instances.
        if (cards != null && cards.Count == COUNT_CARD) {
            OnResult(this, new LogicEventArgs("EventOnDeckGenerateCompleted"));
            return;
        }

        CardsGenerate();
    }

    public void CardsGenerate () {
        cards = new List<FlatCardView>();
        StartCoroutine(AutoGenerationCards());
    }

    IEnumerator AutoGenerationCards () {
        // Adds one card per frame, starting from currentCountCard, which DeckGenerate resets to 0.
        // Completion fires after the 24th card's frame wait. SetParent with false keeps the
        // prefab's local transform values under the container.
        while (currentCountCard < COUNT_CARD) {
            GameObject newCard = Instantiate(cardPrefab);
            newCard.transform.SetParent(container, false);
            cards.Add(newCard.GetComponent<FlatCardView>());
            currentCountCard ++;
            yield return new WaitForEndOfFrame();
            if (currentCountCard >= COUNT_CARD) {
                OnResult(this, new LogicEventArgs("EventOnDeckGenerateCompleted"));
            }
        }
    }

    //---------------------------------

    public void CardsDraw (params object[] args) {
        StartCoroutine(Draw());
    }

    IEnumerator Draw () {

        // The fixed 3 s wait covers the staggered deal clips. The completion event is raised right
        // after the fades and moves are started, not after they finish.
        PlayDrawAnimation();

        yield return new WaitForSeconds(3f);

        PlayAlphaAnimation(0, 6, 0);
        PlayAlphaAnimation(6, 12, 1);
        PlayAlphaAnimation(12, 18, 2);
        PlayAlphaAnimation(18, COUNT_CARD, 3);

        OnResult(this, new LogicEventArgs("EventOnDrawCompleted"));

    }

    /// <summary>
    /// Four coroutines run at once, each starting one clip every 0.1 s across its six cards. Clip
    /// names are the prefix plus a random 0 to 5, for example "3to1_4".
    /// </summary>
    void PlayDrawAnimation () {
        StartCoroutine(AutoDrawCards("3to4_", 18, COUNT_CARD));
        StartCoroutine(AutoDrawCards("3to1_", 0, 6));
        StartCoroutine(AutoDrawCards("3to2_", 6, 12));
        StartCoroutine(AutoDrawCards("3to3_", 12, 18));
    }

    IEnumerator AutoDrawCards (string anim, int start, int stop) {
        for (int i = start; i < stop; i++) {
            int rnd = Random.Range(0,6);
            cards[i].animation.Play(anim + rnd);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Cards start to stop - 1 go to positionsInHand[index], so that array needs at least four
    /// entries. The slot's world rotation and position are passed, with the card's current world
    /// position as the start.
    /// </summary>
    void PlayAlphaAnimation (int start, int stop, int index) {
        for (int i = start; i < stop; i++) {
            cards[i].HideAlpha(0.2f);
            cards[i].InitRotate(positionsInHand[index].eulerAngles);
            cards[i].InitTransition(cards[i].transform.position, positionsInHand[index].position);
        }
    }
    
    //---------------------------------
    public void RefreshDeck (params object[] args) {

        // cards is null until the deck has been generated, so this needs DeckGenerate to have run
        // first.
        for (int i = 0; i < cards.Count; i++) {
            cards[i].transform.localPosition = new Vector3(0,0,0);
            cards[i].transform.eulerAngles = new Vector3(0,0,0);
            cards[i].mainSpr.color = new Color(1,1,1,1);
        }

    }
    //---------------------------------
}
