/*
 * Drives one card on screen. It shows the card's face or back through a CardFrankCreator, animates
 * rotation, position and scale, fades the card in or out, and raises events when a move ends or
 * the card is touched or swiped. InitRotate, InitTransition and InitResize only record start and
 * end values and raise a flag; Update then advances each active interpolation every frame until it
 * reaches its end. Fades run as coroutines that push a white colour with the current alpha to the
 * creator. Start must run before the Init methods, since it caches the RectTransform they read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ru.evrevex.spades.models;
using ru.evrevex.spades;

public class CardView : MonoBehaviour {

    /// <summary>
    /// Each event passes this view. OnTransitionEnd fires when a position interpolation completes,
    /// and OnCardTouch and OnCardSwipe fire from CardTouch and CardSwipe.
    /// </summary>
    public event MainGameController.DChanged OnTransitionEnd;
    public event MainGameController.DChanged OnCardTouch;
    public event MainGameController.DChanged OnCardSwipe;

    public Card model;
    public Animation animation;
    public CardFrankCreator cardFrankCreator;

    RectTransform rectTransform;

    public bool isSelected;
    public bool isActivated;
    /// <summary>
    /// Duration in seconds of each rotate, move and resize. Progress grows by deltaTime / 0.2 per
    /// frame, so it reaches 1 after about 0.2 s.
    /// </summary>
    float smoothAnimation = 0.2f;

    //rotation
    bool rotating = false;
    /// <summary>
    /// Each animation keeps its own progress fraction from 0 to 1, plus its own start and end, so
    /// rotating, moving and resizing can run at the same time.
    /// </summary>
    float f_rotate;
    Vector3 startRotate;
    Vector3 endRotate;
    //transition
    bool moving = false;
    Vector3 startPosition;
    Vector3 endPosition;
    float f_position;
    //resize
    bool resizing = false;
    float f_size;
    Vector3 startSize;
    Vector3 endSize;

    /// <summary>
    /// Fade duration in seconds; HideAlpha and ShowAlpha overwrite it.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float timeShowing;

    /// <summary>
    /// Alpha last pushed by a fade. Hidding and Showing start their counter from timeShowing *
    /// currentAlpha.
    /// </summary>
    float currentAlpha;

    void Start () {

        currentAlpha = 1f;
        rectTransform = GetComponent<RectTransform>();

        // Empty handlers, so raising OnTransitionEnd and OnCardTouch does not hit a null delegate
        // when nothing else has subscribed.
        OnTransitionEnd += delegate {

        };

        OnCardTouch += delegate {
        };
	
	}

    void Testing() {
        StartCoroutine(Test());
    }


    IEnumerator Test () {

        yield return new WaitForSeconds(1);
        SetSprite("10d");
        yield return new WaitForSeconds(2);
        

    }
	
	void Update () {

        if (rotating) {
            Rotate();
        }

        if (moving) {
            Transition();
        }

        if (resizing) {
            Resize();
        }

    }

    /// <summary>
    /// Any exception from the creator, such as an unparseable rank or an index out of range, is
    /// caught and logged, leaving whatever was already drawn.
    /// </summary>
    public void SetSprite (string cardId) {

        try {
            cardFrankCreator.SetCard(cardId);
        } catch {
            Debug.LogError("Somthing wrong!");
        }

    }

    public void SetBack () {

        try {
            cardFrankCreator.SetBack();
        } catch {
            Debug.LogError("Somthing wrong!");
        }

    }

    //animation

    public void Flip (string cardId) {

        // The face is set separately by SetFlipSprite, which reads model.CardId.
        animation.Play("CardFlipAnimation");

    }

    public void FlipEnd () {

    }

    public void SetFlipSprite() {
        SetSprite(model.CardId);
    }

    /// <summary>
    /// The start is read from the world rotation and Rotate writes world eulerAngles, so both ends
    /// are in the same space. Each Euler component is lerped on its own.
    /// </summary>
    public void InitRotate (Vector3 end) {

        f_rotate = 0;

        Quaternion q = rectTransform.rotation;
        startRotate = q.eulerAngles;
        endRotate = end;
        rotating = true;

    }

    void Rotate () {
    
        f_rotate += Time.deltaTime/smoothAnimation;

        // On the final frame the lerp uses 1.0, so the rotation lands exactly on endRotate before
        // the flag clears.
        if (f_rotate < 1) {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, f_rotate);
        } else {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, 1.0f);
            rotating = false;
        }


    }

    /// <summary>
    /// Starts from the current local position; the two-argument overload takes an explicit start
    /// instead.
    /// </summary>
    public void InitTransition(Vector3 end) {

        f_position = 0;
        startPosition = rectTransform.localPosition;
        endPosition = end;
        moving = true;

    }

    public void InitTransition(Vector3 start, Vector3 end) {

        f_position = 0;
        startPosition = start;
        endPosition = end;
        moving = true;

    }
    
    void Transition() {

        f_position += Time.deltaTime/smoothAnimation;

        // When progress reaches 1, the position snaps to the end, the flag clears and
        // OnTransitionEnd fires once.
        if (f_position < 1) {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        } else {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1.0f);
            moving = false;
            OnTransitionEnd(this);
        }

    }

    /// <summary>
    /// Interpolation is done with Vector2.Lerp, so the z of localScale is written as 0 on every
    /// frame of the resize.
    /// </summary>
    public void InitResize(Vector2 end) {

        f_size = 0;
        startSize = rectTransform.localScale;
        endSize = end;
        resizing = true;

    }

    void Resize() {

        f_size += Time.deltaTime/smoothAnimation;

        if (f_size < 1) {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, f_size);
        } else {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, 1.0f);
            resizing = false;
        }

    }

    /// <summary>
    /// Fades from full alpha to zero over t seconds. With t = 0.2, after 0.05 s the alpha is 0.15 /
    /// 0.2 = 0.75.
    /// </summary>
    public void HideAlpha (float t) {
        currentAlpha = 1f;
        timeShowing = t;
        StartCoroutine(Hidding());
    }
    
    /// <summary>
    /// Counts down from timeShowing * currentAlpha, clamped to 0..timeShowing, and pushes the new
    /// alpha each frame until the counter reaches 0.
    /// </summary>
    IEnumerator Hidding () {

        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);

        while (countertime > 0) {
            countertime -= Time.deltaTime;
            currentAlpha = countertime/timeShowing;
            SetColor(currentAlpha);
            yield return 0;
        }

    }

    /// <summary>
    /// Fades from zero to full alpha over t seconds; Showing counts up from 0 until it reaches
    /// timeShowing.
    /// </summary>
    public void ShowAlpha (float t) {
        currentAlpha = 0f;
        timeShowing = t;
        StartCoroutine(Showing());
    }

    IEnumerator Showing () {

        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);

        while (countertime < timeShowing) {
            countertime += Time.deltaTime;
            currentAlpha = countertime/timeShowing;
            SetColor(currentAlpha);
            yield return 0;
        }

    }

    /// <summary>
    /// Fades tint every creator layer with white at the given alpha, so the sprites keep their own
    /// colours. Nothing happens if there is no creator.
    /// </summary>
    protected void SetColor (float alpha) {

        Color newColor = new Color(1, 1, 1, alpha);

        if (cardFrankCreator != null) {
            cardFrankCreator.SetColor(newColor);
        }

    }

    public void SetColor (Color newColor) {

        if (cardFrankCreator != null) {
            cardFrankCreator.SetColor(newColor);
        }

    }

    public void CardTouch () {
        OnCardTouch(this);
    }

    public void CardSwipe () {
        OnCardSwipe(this);
    }

}
