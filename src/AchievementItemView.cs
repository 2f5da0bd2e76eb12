/*
 * Fills one achievement popup row from a type key and an argument array, plays its show and hide
 * clips, and can slide it to a new local position. SetItem picks which images are visible and what
 * the header and result texts say. InitTransition arms a move that Update then advances each frame
 * through Transition until it lands, and OnAnimationCompleted raises OnItemShowed with a null
 * argument.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades; 

public class AchievementItemView : MonoBehaviour
{
	public Image iconImage, itemImage, itemBkg, starImage;
	public Text headerItemText, resultText;
	public Sprite[] iconSprites;
	public new Animation animation;
	public RectTransform rectTransform;
	public Image[] bkgFake;

	private bool moving;
	private Vector3 startPosition, endPosition;
	private float smoothAnimation = 0.2f, f_position;

    public event MainGameController.DChanged OnItemShowed;

    private void Start()
    {
        // Adding an empty handler keeps OnItemShowed non-null, so OnAnimationCompleted can invoke
        // it even when nobody else has subscribed.
        OnItemShowed += (args) => { };
    }

	private void Update()
	{
		if (moving)
			Transition();
	}

	/// <summary>
	/// The meaning of args depends on titleItem: an int for reward, xp and rating, a Sprite for
	/// ring, and a Sprite array plus an int count for collection. Any other key leaves the view
	/// unchanged. The header text is looked up under "achievement " plus the key, e.g. "achievement
	/// xp".
	/// </summary>
	public void SetItem(string titleItem, object[] args)
	{
		switch (titleItem) 
		{
		case "reward":
			{
				itemBkg.enabled = false;
				itemImage.enabled = false;
				starImage.enabled = false;
				iconImage.enabled = true;
				iconImage.sprite = iconSprites [0];
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
			    resultText.text = (int)args[0] + "$";
				bkgFake [0].enabled = false;
				bkgFake [1].enabled = false;
			}
			break; 
		case "xp":
			{
				itemBkg.enabled = false;
				itemImage.enabled = false;
				starImage.enabled = false;
				iconImage.enabled = true;
				iconImage.sprite = iconSprites [1];
				headerItemText.text = TextManager.GetString("achievement " + titleItem);
				resultText.text = ((int)args[0]).ToString();
				bkgFake [0].enabled = false;
				bkgFake [1].enabled = false;
			}
			break; 
		case "ring":
			{
				itemBkg.enabled = true;
				itemImage.enabled = true;
				itemImage.sprite = (Sprite)args[0];
				itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(113f, 147.6f);
				starImage.enabled = true;
				iconImage.enabled = false;
				headerItemText.text = TextManager.GetString("achievement " + titleItem);
				resultText.text = string.Empty;
				bkgFake [0].enabled = false;
				bkgFake [1].enabled = false;
			}
			break; 
		case "rating":
			{
				itemBkg.enabled = false;
				itemImage.enabled = false;
				starImage.enabled = false;
				iconImage.enabled = true;
				headerItemText.text = TextManager.GetString("achievement " + titleItem);

                // The sign picks the icon: 5 shows "+5" with the sprite at index 2, -3 shows "-3"
                // with index 3, and 0 shows no number, turns the star on and uses index 4.
                int value = (int)args[0];
                if (value > 0)
                {
                    resultText.text = "+" + value;
                    iconImage.sprite = iconSprites[2];
                } 
                else if (value < 0)
                {
                    resultText.text = value.ToString();
                    iconImage.sprite = iconSprites[3];
                }
                else
                {
                    starImage.enabled = true;
                    resultText.text = string.Empty;
                    iconImage.sprite = iconSprites[4];
                }

				bkgFake [0].enabled = false;
				bkgFake [1].enabled = false;
			}
			break; 
		case "collection":
			{
				itemBkg.enabled = true;
				itemImage.enabled = true;
				// Only the first sprite of the array is shown, at its native size.
				itemImage.sprite = ((Sprite[])args[0])[0];
				itemImage.SetNativeSize();
				starImage.enabled = false;
				iconImage.enabled = false;
				headerItemText.text = TextManager.GetString("achievement " + titleItem);
				resultText.text = "+" + (int)args[1];

				// The count sets how many extra backgrounds appear: 1 shows none, 2 shows one, and
				// any other value, including 3 or more, shows both.
				if ((int)args [1] == 1) {
					bkgFake [0].enabled = false;
					bkgFake [1].enabled = false;
				} else if ((int)args [1] == 2) {
					bkgFake [0].enabled = true;
					bkgFake [1].enabled = false;
				} else {
					bkgFake [0].enabled = true;
					bkgFake [1].enabled = true;
				}
			}
			break; 
		} 
	}

	public void Show()
	{
		animation.Play ("AchievementItem_SHOW");
	}

	public void Hide()
	{
		animation.Play ("AchievementItem_HIDE");
	}
    public void OnAnimationCompleted()
	{
        Debug.Log("achievement anim completed");
        OnItemShowed(null);
	}

	public void InitTransition(Vector3 end)
	{
		// Resetting progress and taking the current local position as the start lets a new move
		// begin from wherever the row is now.
		f_position = 0;
		startPosition = rectTransform.localPosition;
		endPosition = end;
		moving = true;
	}

	private void Transition()
	{
		// Progress grows by frame time over 0.2 seconds, so at 60 frames per second each frame
		// adds about 0.083 and the move ends after roughly 12 frames; the final frame places the
		// row exactly on the end point and clears moving so Update stops calling this.
		f_position += Time.deltaTime / smoothAnimation;

		if (f_position < 1) 
			rectTransform.localPosition = Vector3.Lerp (startPosition, endPosition, f_position);
		else  {
			rectTransform.localPosition = Vector3.Lerp (startPosition, endPosition, 1);
			moving = false;
		}
	}
}
