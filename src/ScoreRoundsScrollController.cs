/*
 * Shows a horizontally paged score-round screen in which three recycled round views cover any
 * number of rounds, and at game end marks the winning team with labels, a gold frame and confetti.
 * ShowScoreRound stores the round list, lays out the content with SetData and starts a delayed
 * game-over coroutine. Update then moves views ahead of the scroll position, while swipes, pointer
 * release and the left and right buttons pick a round, and InitTransition plus Transition animate
 * the content there. currentItem is the selected-round index that navigation, SetButtonsActive and
 * SetTeamText all read.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic; 
using ru.evrevex.logic;
using ru.evrevex.spades.models;

public class ScoreRoundsScrollController : GameComponentBase,
      IPointerDownHandler,
     IEventSystemHandler,
     IPointerUpHandler,
        IBeginDragHandler,
        IEndDragHandler,
        IGameComponent
{
    public AvatarFactory avatarFactory;
    public Button mainButton;
    public Text mainButtonText;
    public GameObject confetti;

    public ScrollRect scrollRect;
    /// <summary>
    /// Views are recycled: round i lives in view viewSlots[i], and Update uses index %
    /// _views.Length, so the two agree only when there are three views.
    /// </summary>
    public ScoreRoundView[] _views;

    /// <summary>
    /// The scrolled rect; page i sits at anchored x = -i × ItemWidth, e.g. round 3 at -5760.
    /// </summary>
    public RectTransform _content;
    float _x;

    RectTransform _item;

    int ItemHeight = 1080, ItemWidth = 1920;

    /// <summary>
    /// The last page index Update handled; SetData seeds it.
    /// </summary>
    int _oldInd = -1;

    /// <summary>
    /// Transition progress from 0 to 1, advanced by Transition each frame while moving.
    /// </summary>
    float f_position;
    bool moving;
    Vector2 startPosition, endPosition;

    float smoothAnimation = 0.2f;

    public event System.Action<int, ScoreRoundView> ItemShowed = delegate
    {
    };
    Vector2 fp, lp;
    /// <summary>
    /// Minimum swipe length in pixels, set in Start.
    /// </summary>
    float dragDistance;
    float dragTime;

    int Count { get; set; }
    bool dragging;
    /// <summary>
    /// Index of the selected round, kept in 0..Count-1 by every navigation path.
    /// </summary>
    int currentItem = -1;

    /// <summary>
    /// Maps a round index to the view that shows it, i mod 3 for every index the table holds.
    /// </summary>
    int[] viewSlots = { 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2 };

    /// <summary>
    /// +1 when team one wins and -1 otherwise; it mirrors the confetti spawn range.
    /// </summary>
    float mul = 1f;

    /// <summary>
    /// Gates the view recycling in Update; HideScoreRound clears it.
    /// </summary>
    bool scrollIsActive;
    public void ShowScoreRound(params object[] args)
    {
        // The payload arrives wrapped: the inner array holds the round list, the game-over flag,
        // two team scores, and a string array and int array passed to every view's SetPlayers.
        args = args[0] as object[];
        scoreRoundInfoList = (List<ScoreRoundInfo>)args[0];

        // The main button stays disabled until the game-over coroutine or the confetti coroutine
        // enables it again.
        mainButton.interactable = false;
        isGameOver = false;
        // Started before SetData, but the coroutine waits one second first, so Count already
        // holds the number of rounds when it reads it.
        StartCoroutine(ShowGameOver((bool)args[1], (int)args[2], (int)args[3]));

        SetData(scoreRoundInfoList.Count);


        // SetData has just made the last round current; both its arrows stay off until the
        // game-over coroutine decides what to enable.
        SetButtonsActive(currentItem, false);


        scrollIsActive = true;

        for (int i = 0; i < _views.Length; i++)
        {
            if (_views[i] != null)
            {
                // Every non-null view gets the same avatars and player arrays, since views are
                // reused across rounds.
                _views[i].SetPlayers(avatarFactory.avatarsFromWww, (string[])args[4], (int[])args[5]);
            }
        }
        GetComponent<Animation>().Play("ScoreRoundShow");
    }
    List<ScoreRoundInfo> scoreRoundInfoList;

    bool isGameOver;
    IEnumerator ShowGameOver(bool isGameOver, int score1, int score2)
    {
        yield return new WaitForSeconds(1f);
        Debug.Log(" +++ +++ +++ " + isGameOver + " " + currentItem);
        this.isGameOver = isGameOver;
        if (this.isGameOver)
        {
            // The overlays are reparented onto the view holding the last round, so they scroll
            // with that page; passing false keeps their local offsets rather than their world
            // positions.
            goldFrameImage.transform.SetParent(_views[viewSlots[Count - 1]].transform, false);
            teamWinnerText[0].transform.SetParent(_views[viewSlots[Count - 1]].transform, false);
            teamWinnerText[1].transform.SetParent(_views[viewSlots[Count - 1]].transform, false);
            teamTotalScoreBg[0].transform.SetParent(_views[viewSlots[Count - 1]].transform, false);
            teamTotalScoreBg[1].transform.SetParent(_views[viewSlots[Count - 1]].transform, false);

            teamWinnerText[0].enabled = true;
            teamWinnerText[1].enabled = true;

            teamTotalScoreText[0].enabled = true;
            teamTotalScoreText[1].enabled = true;

            teamTotalScoreText[0].text = score1.ToString();
            teamTotalScoreText[1].text = score2.ToString();

            teamTotalScoreBg[0].enabled = true;
            teamTotalScoreBg[1].enabled = true;

            // A strict comparison, so a tie labels team two as winners and sets mul to -1.
            if (score1 > score2)
            {
                mul = 1f;
                teamWinnerText[0].text = TextManager.GetString("WINNERS");
                teamWinnerText[1].text = TextManager.GetString("LOSERS");

                teamWinnerText[0].GetComponent<GradientColor>().firstColor = winColors[0];
                teamWinnerText[0].GetComponent<GradientColor>().secondColor = winColors[1];

                teamWinnerText[1].GetComponent<GradientColor>().firstColor = loseColors[0];
                teamWinnerText[1].GetComponent<GradientColor>().secondColor = loseColors[1];

                teamTotalScoreText[0].GetComponent<GradientColor>().firstColor = winColors[0];
                teamTotalScoreText[0].GetComponent<GradientColor>().secondColor = winColors[1];

                teamTotalScoreText[1].GetComponent<GradientColor>().firstColor = loseColors[0];
                teamTotalScoreText[1].GetComponent<GradientColor>().secondColor = loseColors[1];

                // Puts the gold frame over the winning side, using goldFramePositions[0] here and
                // [1] in the other branch.
                goldFrameImage.localPosition = new Vector3(goldFramePositions[0], goldFrameImage.localPosition.y, goldFrameImage.localPosition.z);
            }
            else
            {
                mul = -1f;
                teamWinnerText[0].text = TextManager.GetString("LOSERS");
                teamWinnerText[1].text = TextManager.GetString("WINNERS");

                teamWinnerText[0].GetComponent<GradientColor>().firstColor = loseColors[0];
                teamWinnerText[0].GetComponent<GradientColor>().secondColor = loseColors[1];

                teamWinnerText[1].GetComponent<GradientColor>().firstColor = winColors[0];
                teamWinnerText[1].GetComponent<GradientColor>().secondColor = winColors[1];

                teamTotalScoreText[0].GetComponent<GradientColor>().firstColor = loseColors[0];
                teamTotalScoreText[0].GetComponent<GradientColor>().secondColor = loseColors[1];


                teamTotalScoreText[1].GetComponent<GradientColor>().firstColor = winColors[0];
                teamTotalScoreText[1].GetComponent<GradientColor>().secondColor = winColors[1];


                goldFrameImage.localPosition = new Vector3(goldFramePositions[1], goldFrameImage.localPosition.y, goldFrameImage.localPosition.z);
            }
            goldFrameImage.GetComponent<Image>().enabled = true;

            ShowGameOver();
            DoConfetti();
        }
        else
        {
            // Without a game over, navigation is enabled as soon as the one-second delay ends.
            mainButton.interactable = true;
            SetButtonsActive(currentItem);
        }
    }

    void ShowGameOver()
    {
        Debug.Log("ShowGameOver");
        teamWinnerAnim[0].Play("TeamWinnerTextAnim_SHOW");
        teamWinnerAnim[1].Play("TeamWinnerTextAnim_SHOW");
    }

    public Text[] teamWinnerText;
    public Animation[] teamWinnerAnim;
    public Color[] winColors;
    public Color[] loseColors;

    public Text[] teamTotalScoreText;
    public Image[] teamTotalScoreBg;

    public RectTransform goldFrameImage;
    /// <summary>
    /// Local x of the gold frame when team one or team two wins.
    /// </summary>
    float[] goldFramePositions = { -457f, 465f };

    void DoConfetti()
    {
        StartCoroutine(DoConfetti_Enum());
    }
    IEnumerator DoConfetti_Enum()
    {
        // Five bursts, two seconds apart; the controls come back after the third burst's wait,
        // about six seconds in, while two more bursts follow.
        int step = 5;

        while (step > 0)
        {
            // With mul 1, x is drawn between -0.75 and -0.25; with mul -1 the bounds flip sign, so
            // the bursts spawn on the opposite side.
            float x = UnityEngine.Random.Range(-0.75f * mul, -0.25f * mul);
            float y = UnityEngine.Random.Range(-0.15f, 0.25f);

            confetti.transform.position = new Vector3(x, y, confetti.transform.position.z);
            confetti.GetComponent<ParticleSystem>().Play();

            step--;
            yield return new WaitForSeconds(2f);

            if (step == 2)
            {
                Debug.Log("END DO CONFETTI");
                mainButton.interactable = true;
                SetButtonsActive(currentItem);
            }
        }
    }

    private void SetTeamText(int currentIndex)
    {
        var len = scoreRoundInfoList.Count;

        // Overlays appear only on the last round of a finished game and are hidden on any other
        // page; with 5 rounds only currentIndex 4 shows them.
        if (currentIndex + 1 == len && isGameOver)
        {
            teamWinnerText[0].enabled = true;
            teamWinnerText[1].enabled = true;

            teamTotalScoreText[0].enabled = true;
            teamTotalScoreText[1].enabled = true;

            teamTotalScoreBg[0].enabled = true;
            teamTotalScoreBg[1].enabled = true;

            goldFrameImage.GetComponent<Image>().enabled = true;
        }
        else
        {
            teamWinnerText[0].enabled = false;
            teamWinnerText[1].enabled = false;

            teamTotalScoreText[0].enabled = false;
            teamTotalScoreText[1].enabled = false;

            teamTotalScoreBg[0].enabled = false;
            teamTotalScoreBg[1].enabled = false;

            goldFrameImage.GetComponent<Image>().enabled = false;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Start point and timer for the swipe that OnEndDrag measures.
        fp = eventData.position;
        dragTime = 0;
        dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        lp = eventData.position;

        // A swipe must travel more than dragDistance on either axis within half a second, and only
        // horizontal-dominant swipes change pages; a finger moving right goes back a round. On a
        // 1080-pixel-high screen the threshold is 162 pixels.
        if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
        {
            if (dragTime < 0.5)
            {
                if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                {
                    if (lp.x > fp.x)
                    {
                        Debug.Log("Right Swipe");
                        currentItem--;
                        if (currentItem < 0)
                        {
                            currentItem = 0;
                        }
                        SetButtonsActive(currentItem);
                        SetTeamText(currentItem);
                        // InitTransition restarts from the current position, so if OnPointerUp
                        // already started a snap for the same release, this target replaces it.
                        InitTransition(new Vector2(-currentItem * ItemWidth, _content.anchoredPosition.y));
                    }
                    else
                    {
                        Debug.Log("Left Swipe");
                        currentItem++;
                        if (currentItem >= Count)
                        {
                            currentItem = Count - 1;
                        }
                        SetButtonsActive(currentItem);
                        SetTeamText(currentItem);
                        InitTransition(new Vector2(-currentItem * ItemWidth, _content.anchoredPosition.y));
                    }
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("On pointer down");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("POINTER UP ");
        // Snaps to the nearest page: minDist starts at Count × ItemWidth and <= lets later pages
        // win ties. Example: x = -5000 is 1160 from page 2 and 760 from page 3, so it snaps to
        // page 3 at -5760.
        float minDist = Count * ItemWidth;
        var index = -1;
        float dst = 0;
        var x = _content.anchoredPosition.x;

        for (int i = 0; i < Count; i++)
        {
            dst = Mathf.Abs(Mathf.Abs(x) - (i * ItemWidth));
            if (dst <= minDist)
            {
                minDist = dst;
                index = i;
            }
        }
        if (index > -1)
        {
            currentItem = index;
            SetButtonsActive(currentItem);
            SetTeamText(currentItem);
            InitTransition(new Vector2(-index * ItemWidth, _content.anchoredPosition.y));
        }
    }

    // Use this for initialization
    void Start()
    {
        dragDistance = Screen.height * 15 / 100; //dragDistance is 15% height of the screen
    }

    // Update is called once per frame
    void Update()
    {
        if (dragging)
        {
            dragTime += Time.deltaTime;
        }

        if (moving)
        {
            Transition();
        }


        if (scrollIsActive)
        {
            // _x is the content offset shifted one page right; with the content at -7680 it is
            // -5760, giving index 3, the page left of the one in view.
            _x = _content.anchoredPosition.x + ItemWidth;
            // Skips recycling while _x lies beyond _oldInd pages; with one round _oldInd is -1 and
            // _x is 0, so the single view is never moved.
            if (_x > _oldInd * ItemWidth)
            {
                return;
            }

            // FloorToInt on a negative value rounds away from zero, so any part of a page counts:
            // _x = -2000 gives index 2.
            int index = System.Math.Abs(Mathf.FloorToInt(_x / ItemWidth));
            if (_oldInd == index)
            {
                return;
            }
            // Moving toward later rounds: the view that held round index - 1 is recycled to round
            // index + 2. Example: index 1 moves view 0 from round 0 to round 3 at x = 6720,
            // provided there are at least 4 rounds.
            if (index > _oldInd)
            {
                int ind = index % _views.Length;
                ind--;
                if (ind < 0)
                {
                    ind = _views.Length - 1;
                }

                int showIndex = index + _views.Length - 1;

                if (showIndex < Count)
                {
                    _item = _views[ind].GetComponent<RectTransform>();
                    Vector2 v = _item.anchoredPosition;
                    // Views are centred on their page: round k sits at k × ItemWidth + ItemWidth /
                    // 2.
                    v.x = showIndex * ItemWidth + ItemWidth / 2;
                    _item.anchoredPosition = v;

                    _views[ind].ShowScoreRound(scoreRoundInfoList[showIndex], showIndex, scoreRoundInfoList.Count);

                }

            }
            else
            {
                // Moving toward earlier rounds: view index mod 3 is moved onto round index itself,
                // the page left of the one in view.
                int ind = index % _views.Length;

                _item = _views[ind].GetComponent<RectTransform>();
                Vector2 v = _item.anchoredPosition;
                v.x = (index) * ItemWidth + ItemWidth / 2;
                _item.anchoredPosition = v;

                _views[ind].ShowScoreRound(scoreRoundInfoList[index], index, scoreRoundInfoList.Count);

            }
            // Recording the index makes later frames on the same page return early.
            _oldInd = index;
        }
    }

    public void InitTransition(Vector2 end)
    {
        // Each call restarts from the current position, so a new target replaces an unfinished
        // move.
        f_position = 0f;
        startPosition = _content.anchoredPosition;
        endPosition = end;
        moving = true;
    }
    void Transition()
    {
        // Progress grows by deltaTime / 0.2, so a move takes about 0.2 seconds whatever the
        // distance; the final frame sets the end position exactly.
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1f)
        {
            _content.anchoredPosition = Vector2.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            _content.anchoredPosition = Vector2.Lerp(startPosition, endPosition, 1F);
            moving = false;
        }
    }

    public void SetData(int count)
    {
        // With the content parked as below, Update's first pass computes index count - 1, one
        // above this seed, so it takes the forward branch, which places nothing past the last
        // round.
        _oldInd = count - 2;
        Count = count;

        float w = ItemWidth * count * 1f;

        _content.sizeDelta = new Vector2(w, _content.sizeDelta.y);

        Vector2 v = _content.anchoredPosition;
        // The content starts at -count × ItemWidth; 5 rounds give width 9600 and x = -9600.
        v.x = -count * 1f * ItemWidth;
        _content.anchoredPosition = v;

        bool active = false;
        float r = (-ItemWidth / 2);
        for (int i = 0; i < _views.Length; i++)
        {
            // Views beyond the round count are hidden; with two rounds view 2 is turned off.
            active = i < count;
            _views[i].gameObject.SetActive(active);

            if (count - 1 - i >= 0)
            {
                // Fills the views from the last round backwards, each centred on its page. With 5
                // rounds, rounds 4, 3 and 2 land in views 1, 0 and 2 at x = 8640, 6720 and 4800.
                var ind = viewSlots[count - 1 - i];

                if (active)
                {
                    v = _views[ind].GetComponent<RectTransform>().anchoredPosition;
                    v.x = r + (count * ItemWidth);
                    _views[ind].GetComponent<RectTransform>().anchoredPosition = v;
                    r -= (ItemWidth);
                    _views[ind].ShowScoreRound(scoreRoundInfoList[count - 1 - i], count - 1 - i, scoreRoundInfoList.Count);
                }

            }
        }

        // The last round starts selected.
        currentItem = count - 1;
    }


    public void HideScoreRound(params object[] args)
    {
        // Stops Update from repositioning views while the screen hides.
        scrollIsActive = false;

        GetComponent<Animation>().Play("ScoreRoundHide");


        teamWinnerText[0].enabled = false;
        teamWinnerText[1].enabled = false;

        teamTotalScoreText[0].enabled = false;
        teamTotalScoreText[1].enabled = false;

        teamTotalScoreBg[0].enabled = false;
        teamTotalScoreBg[1].enabled = false;

        goldFrameImage.GetComponent<Image>().enabled = false;

        // Raised right after the hide animation starts, not when it finishes.
        OnResult(this, new LogicEventArgs("end_hide_score_round"));
    }

    /// <summary>
    /// Clears the first flag on the first round, the second on the last, and both when there is
    /// only one round.
    /// </summary>
    private void SetButtonsActive(int index)
    {
        if (Count == 1)
        {
            // Indexes _views directly rather than through viewSlots; with index 0 both give slot 0.
            _views[index].SetButtonsActive(false, false);
        }
        else
            if (index == 0)
        {
            _views[index].SetButtonsActive(false, true);
        }
        else
                if (index == Count - 1)
        {
            _views[viewSlots[index]].SetButtonsActive(true, false);
        }
        else
        {
            _views[viewSlots[index]].SetButtonsActive(true, true);
        }
    }

    private void SetButtonsActive(int index, bool key)
    {
         // Sets both flags of the view holding round index to key.
         _views[viewSlots[index]].SetButtonsActive(key, key);
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            // right and left step one round, clamped to 0..Count-1; any other name x is forwarded
            // as btn_x.
            case "right":
                currentItem++;
                if (currentItem >= Count)
                {
                    currentItem = Count - 1;
                }
                SetButtonsActive(currentItem);
                SetTeamText(currentItem);
                InitTransition(new Vector2(-currentItem * ItemWidth, _content.anchoredPosition.y));

                break;
            case "left":
                currentItem--;
                if (currentItem < 0)
                {
                    currentItem = 0;
                }
                SetButtonsActive(currentItem);
                SetTeamText(currentItem);
                InitTransition(new Vector2(-currentItem * ItemWidth, _content.anchoredPosition.y));

                break;
            default:
                OnResult(this, new LogicEventArgs("btn_" + name));
                break;
        }
    }

    public override event DLogicEvent OnResult;

    public void Localization(params object[] args)
    {
        // Every view in the array is relocalized, including inactive ones.
        mainButtonText.text = TextManager.GetString("CONTINUE GAME");

        foreach (var view in _views)
        {
            view.Localization();
        }
    }
}
