/*
 * Animates one slot-machine reel by moving a content rect and recycling a fixed set of symbol
 * images along it. Spin starts a chain of timed moves: a short rise, a drop back, the main roll to
 * y = mainSize, a dip and a rebound. TransitionEnd starts each move when the previous one
 * finishes, and OnSpinEnd fires after the last. While a move runs, Update lerps the content and
 * moves the image that scrolled off onto the next row, so InitIdle must lay out the images and
 * symbols before Spin.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class ReelView : MonoBehaviour {

    public Animation blick;
    public int mainSize;
    public int count;
    public float mainSpeed;
    public SymbolView[] _images;
    public RectTransform _content;
    public List<Sprite> symbols;
    public AudioSource reelStopSound;

    public event MainGameController.DChanged OnSpinEnd;
    
    /// <summary>
    /// Row pitch in pixels; image centres sit at half of it plus multiples of it, such as 113, 339
    /// and 565.
    /// </summary>
    private int ItemHeight = 226;
    private int ItemWidth = 226;

    private int Top;
    private int Spacing;
    private float _y;
    private int _oldInd = -1;
    private RectTransform _item;

    private bool moving = false;
    private Vector3 startPosition;
    private Vector3 endPosition;
    /// <summary>
    /// Duration in seconds of the current move, since Transition advances f_position by deltaTime
    /// divided by this value.
    /// </summary>
    private float smoothAnimation = 2.0f;
    private float f_position;
    private ReelState state;

    /// <summary>
    /// The count captured by the last InitIdle; recycling never places a symbol at or beyond this
    /// index.
    /// </summary>
    private int Count { get; set; }

    enum ReelState {
        IDLE,
        START_UP,
        START_DOWN,
        ROLL,
        FINISH_DOWN,
        FINISH_UP
    }


	void Start () {
        OnSpinEnd += delegate { };
	}
	
	void Update () {
	    if (moving == true) {
	        Transition();

            // Recycling waits until the content is at or below -452. The starting y of -322.9
            // gives -96.9 here, so it returns.
            _y = _content.anchoredPosition.y + ItemHeight;
            if (_y > -ItemHeight)
                return;

            int nextInd = Mathf.FloorToInt(Mathf.Abs(_y / ItemHeight));
            if (_oldInd == nextInd)
                return;

            if (nextInd > _oldInd)
            {
                // With four images, row 1 sends image 0 to row 4 (centre 4*226+113 = 1017) showing
                // symbols[4], and row 2 sends image 1 to row 5. Only one image moves per frame,
                // however many rows passed.
                int currentInd = nextInd % _images.Length;

                currentInd = currentInd - 1;
                if (currentInd < 0)
                    currentInd = _images.Length - 1;

                int lastIndOfSym = nextInd + _images.Length - 1;

                if (lastIndOfSym < Count) {
                    _item = _images[currentInd].GetComponent<RectTransform>();
                    Vector2 pos = _item.anchoredPosition;
                    pos.y = lastIndOfSym * ItemHeight + ItemHeight / 2;
                    _item.anchoredPosition = pos;

                    _images[currentInd].SetSymbol(symbols[lastIndOfSym]);
                }
            }
            else
            {
                // When moving back up, image nextInd % length is centred at nextInd*226-113 and
                // keeps its symbol.
                int currentInd = nextInd % _images.Length;

                _item = _images[currentInd].GetComponent<RectTransform>();
                Vector2 pos = _item.anchoredPosition;
                pos.y = nextInd * ItemHeight - ItemHeight / 2;
                _item.anchoredPosition = pos;
            }
            _oldInd = nextInd;
        }
    }

    public void InitIdle(List<Sprite> _symbols)
    {
        if (moving == false) {
            symbols = _symbols;
            state = ReelState.IDLE;

            _oldInd = 0;

            Vector2 pos = _content.anchoredPosition;
            pos.y = -322.9f;
            _content.anchoredPosition = pos;

            Count = count;

            float contentHeight = ItemHeight * count * 1.0f;

            _content.sizeDelta = new Vector2(_content.sizeDelta.x, contentHeight);

            // Integer division gives 113, so image i sits at 113 + 226*i and shows symbols[i];
            // symbols needs at least as many sprites as there are images.
            float itemY = ItemHeight/2;
            for(int i = 0; i < _images.Length; i++)
            {
                RectTransform item = _images[i].GetComponent<RectTransform>();
                pos = item.anchoredPosition;
                pos.y = itemY;
                item.anchoredPosition = pos;
                itemY += ItemHeight;

                _images[i].SetSymbol(symbols[i]);
            }
        }
    }

    public void Spin() {
        // A spin waiting for its first move is not started a second time.
        if (moving == false && state == ReelState.IDLE) {
            state = ReelState.START_UP;
            StartCoroutine(StartSpin_UP());
        }
    }

    void InitTransition(Vector3 end){
        f_position = 0f;
        startPosition = _content.anchoredPosition;
        endPosition = end;
        moving = true;
    }

    void Transition() {
        // At 0.15 s and 60 frames per second, a move ends after about 9 frames. The last step
        // snaps to the end point and starts the next phase.
        f_position += (Time.deltaTime / smoothAnimation);
        if (f_position < 1.0f) {
            _content.anchoredPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else {
            _content.anchoredPosition = Vector3.Lerp(startPosition, endPosition, 1);
            moving = false;

            TransitionEnd();
        }
    }

    private void TransitionEnd() {
        switch (state) {
            case ReelState.START_UP:
                StartSpin_Down();
                break;

            case ReelState.START_DOWN:
                StartSpin_Roll();
                blick.Play("ReelBlickAnim");
                break;

            case ReelState.ROLL:
                FinishSpin_Down();
                blick.Stop();
                blick.GetComponent<Image>().enabled = false;
                break;

            case ReelState.FINISH_DOWN:
                reelStopSound.Play();
                FinishSpin_UP();
                break;

            case ReelState.FINISH_UP:
                // State returns to IDLE before OnSpinEnd, so a handler can call Spin again.
                state = ReelState.IDLE;
                OnSpinEnd(null);
                Debug.Log("FINISH ROLL");
                break;
        }
    }

    IEnumerator StartSpin_UP() {
        yield return new WaitForSeconds(0.5f);
        smoothAnimation = 0.15f;

        Vector2 endPos = _content.anchoredPosition;
        endPos.y += 50f;
        state = ReelState.START_UP;
        InitTransition(endPos);
    }

    void StartSpin_Down() {
        smoothAnimation = 0.05f;

        Vector2 endPos = _content.anchoredPosition;
        endPos.y -= 50f;
        state = ReelState.START_DOWN;
        InitTransition(endPos);
    }

    void StartSpin_Roll() {
        smoothAnimation = mainSpeed;

        Vector2 endPos = _content.anchoredPosition;
        // The roll target is an absolute y, unlike the relative ±50 moves of the other phases.
        endPos.y = mainSize;
        state = ReelState.ROLL;
        InitTransition(endPos);
    }

    void FinishSpin_Down() {
        smoothAnimation = 0.05f;

        Vector2 endPos = _content.anchoredPosition;
        endPos.y -= 50f;
        state = ReelState.FINISH_DOWN;
        InitTransition(endPos);
    }

    void FinishSpin_UP() {
        smoothAnimation = 0.15f;

        Vector2 endPos = _content.anchoredPosition;
        endPos.y += 50f;
        state = ReelState.FINISH_UP;
        InitTransition(endPos);
    }

    public void RewardBlink() {
        for (int i = 0; i < _images.Length; i++) {
            _images[i].DoBlink();
        }
    }
}
