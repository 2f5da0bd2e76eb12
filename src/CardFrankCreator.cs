/*
 * Renders one playing card face out of layered UI Images from a short id such as "10d" or "Qh",
 * where the last character is the suit and the rest is the rank. SetCard parses the id and sends
 * ranks J, Q and K to FillPersonCard and all other ranks to FillNumCard. Both fill the corner rank
 * and suit images. FillPersonCard also picks one picture sprite, and FillNumCard places one large
 * suit pip per point using the CARD_* layout transforms. SetBack hides every face element and
 * swaps the background, and SetColor tints what is showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CardFrankCreator : MonoBehaviour {

	/// <summary>
	/// Layout anchors per rank. SetCentralNumPosition copies localPosition and eulerAngles from
	/// element 4 + pip index, so each array needs at least 4 + pip count entries (CARD_10 needs 14,
	/// CARD_A needs 5).
	/// </summary>
	public Transform[] CARD_2;
	public Transform[] CARD_3;
	public Transform[] CARD_4;
	public Transform[] CARD_5;
	public Transform[] CARD_6;
	public Transform[] CARD_7;
	public Transform[] CARD_8;
	public Transform[] CARD_9;
	public Transform[] CARD_10;
	public Transform[] CARD_A;

	/// <summary>
	/// Rank glyphs are indexed by rank - 2: a 2 uses element 0, K (13) uses element 11 and A (14)
	/// uses element 12. numsBlack serves clubs and spades, and numsRed serves hearts and diamonds.
	/// </summary>
	public Sprite[] numsBlack;
	public Sprite[] numsRed;
	/// <summary>
	/// suits is indexed c=0, d=1, h=2, s=3 by SetSuitSprite. persons is indexed by FillPersonCard
	/// as rank offset plus that same suit offset, so it needs 12 entries.
	/// </summary>
	public Sprite[] suits;
	public Sprite[] persons;

	public Image[] numItemSprites;
	public Image[] suitBigSprites;
	public Image[] suitSmallSprites;
	public Image[] personSprites;
	public Image mainBkg;

	/// <summary>
	/// Element 0 is shown by SetBack and element 1 by SetCard.
	/// </summary>
	public Sprite[] bkgSprites;

	/// <summary>
	/// Index into cards for the Test coroutine, which shows each sample id in turn.
	/// </summary>
	int step;
	string[] cards = {"3d", "2h", "3s", "10d", "2c", "Jd", "Ah"};

	void Start () { 
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Hides every rank, suit and picture image so only the background remains, then shows
	/// background sprite 0. Only personSprites[0] is touched; other entries of that array keep
	/// their state.
	/// </summary>
	public void SetBack () {

		for (int i = 0; i < suitBigSprites.Length; i++) {
			suitBigSprites[i].enabled = false;
		}

		for (int i = 0; i < suitSmallSprites.Length; i++) {
			suitSmallSprites[i].enabled = false;
		}

		for (int i = 0; i < numItemSprites.Length; i++) {
			numItemSprites[i].enabled = false;
		}

		personSprites[0].enabled = false;

		mainBkg.sprite = bkgSprites[0];

	}

	/// <summary>
	/// A three-character id like "10d" has its suit at position 2, and a two-character id like "Jd"
	/// has it at position 1. The rank is what remains after the suit letter is removed: "10d" gives
	/// "10" and "Ah" gives "A". Background 1 is set before the rank is parsed.
	/// </summary>
	public void SetCard (string cardId) {

		string suit = (cardId.Length == 3)? cardId.Substring(2, 1) : cardId.Substring(1, 1);
		string num = cardId.Replace(suit, string.Empty);

		mainBkg.sprite = bkgSprites[1];

		// An ace is passed as 14 so SetNumSprite picks the last rank glyph (14 - 2 = 12);
		// FillNumCard then treats it as one pip. A rank other than A, K, Q or J goes through
		// Convert.ToInt32, so a rank like "X" throws a FormatException.
		switch(num) {
		   case "A":
				FillNumCard(14, suit);
                break;
			case "K":
				FillPersonCard(13, suit);
                break;
			case "Q":
				FillPersonCard(12, suit);
                break;
			case "J":
				FillPersonCard(11, suit);
                break;
			default:
				FillNumCard(System.Convert.ToInt32(num), suit);
                break;
		}

	}

	/// <summary>
	/// Face cards show no central pips: every big suit image is hidden, the corners are filled and
	/// one picture sprite is chosen.
	/// </summary>
	void FillPersonCard (int num, string suit) {

		for (int i = 0; i < suitBigSprites.Length; i++) {
			suitBigSprites[i].enabled = false;
		}

		for (int i = 0; i < suitSmallSprites.Length; i++) {
			SetSuitSprite(suitSmallSprites[i], suit);
			suitSmallSprites[i].enabled = true;
		}

		for (int i = 0; i < numItemSprites.Length; i++) {
			SetNumSprite(numItemSprites[i], num, suit);
			numItemSprites[i].enabled = true;
		}

		// The picture index is the rank offset (J 0, Q 4, K 8) plus the suit offset (c 0, d 1, h
		// 2, s 3). For example, "Qh" gives 4 + 2 = 6. An unknown suit adds nothing.
		int index = 0;
		switch(num) {
			case 11:
				index = 0;
                break;
			case 12:
				index = 4;
                break;
			case 13:
				index = 8;
                break;
		}

		switch(suit) {
		    case "c":
				index = index + 0;
                break;
			case "d":
				index = index + 1;
                break;
			case "h":
				index = index + 2;
                break;
			case "s":
				index = index + 3;
                break;
		}

		personSprites[0].sprite = persons[index];
		personSprites[0].enabled = true;

	}

	/// <summary>
	/// A suit letter other than c, d, h or s leaves img.sprite unchanged.
	/// </summary>
	void SetSuitSprite (Image img, string suit) {

		switch(suit) {
		    case "c":
				img.sprite = suits[0];
                break;
			case "d":
				img.sprite = suits[1];
                break;
			case "h":
				img.sprite = suits[2];
                break;
			case "s":
				img.sprite = suits[3];
                break;
		}

	}

	/// <summary>
	/// Suits c and s take the black glyph, and h and d the red one; any other suit leaves the
	/// sprite unchanged. num must be 2 to 14 or the index falls outside the arrays.
	/// </summary>
	void SetNumSprite (Image img, int num, string suit) {

		switch(suit) {
		    case "c":
		    case "s":
				img.sprite = numsBlack[num-2];
                break;
			case "h":
			case "d":
				img.sprite = numsRed[num-2];
                break;
		}

	}

	/// <summary>
	/// Shows the corners and the first num big pips, positioning each from the rank's layout; pips
	/// at or beyond num are hidden. For "7s", pips 0 to 6 show and the rest are disabled.
	/// </summary>
	void FillNumCard (int num, string suit) {

		personSprites [0].enabled = false;

		for (int i = 0; i < suitSmallSprites.Length; i++) {
			SetSuitSprite(suitSmallSprites[i], suit);
			suitSmallSprites[i].enabled = true;
		}

		for (int i = 0; i < numItemSprites.Length; i++) {
			SetNumSprite(numItemSprites[i], num, suit);
			numItemSprites[i].enabled = true;
		}

		// The ace's corner glyph was already set from 14 above. From here on it counts as one pip,
		// laid out from CARD_A.
		if (num == 14) {
			num = 1;
		}

		for (int i = 0; i < suitBigSprites.Length; i++) {

			if (i < num) {
				SetSuitSprite(suitBigSprites[i], suit);
				SetCentralNumPosition(suitBigSprites[i], num, i);
				// Resizes the pip to its new sprite's own pixel size.
				suitBigSprites[i].SetNativeSize();
				suitBigSprites[i].enabled = true;
			} else {
				suitBigSprites[i].enabled = false;
			}

		}

	}

	/// <summary>
	/// For example, the third pip (index 2) of a 5 reads CARD_5[6]. A num outside 1 to 10 leaves
	/// the image where it was.
	/// </summary>
	void SetCentralNumPosition (Image img, int num, int index) {

		switch(num) {
			case 2:
				img.transform.localPosition = CARD_2[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_2[4 + index].eulerAngles;
                break;
			case 3:
				img.transform.localPosition = CARD_3[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_3[4 + index].eulerAngles;
                break;
			case 4:
				img.transform.localPosition = CARD_4[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_4[4 + index].eulerAngles;
                break;
			case 5:
				img.transform.localPosition = CARD_5[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_5[4 + index].eulerAngles;
                break;
			case 6:
				img.transform.localPosition = CARD_6[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_6[4 + index].eulerAngles;
                break;
			case 7:
				img.transform.localPosition = CARD_7[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_7[4 + index].eulerAngles;
                break;
			case 8:
				img.transform.localPosition = CARD_8[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_8[4 + index].eulerAngles;
                break;
			case 9:
				img.transform.localPosition = CARD_9[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_9[4 + index].eulerAngles;
                break;
			case 10:
				img.transform.localPosition = CARD_10[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_10[4 + index].eulerAngles;
                break;
			case 1:
				img.transform.localPosition = CARD_A[4 + index].localPosition;
				img.transform.eulerAngles   = CARD_A[4 + index].eulerAngles;
                break;
		}

	}

	void Testing () {
		StartCoroutine(Test());
	}

	/// <summary>
	/// Shows cards[step], waits two seconds, advances step and restarts itself through Testing
	/// until step reaches cards.Length.
	/// </summary>
	IEnumerator Test () {
		SetCard(cards[step]);
		yield return new WaitForSeconds(2);

		step++;
		if (step < cards.Length) {
			Testing();
		}

	}

    /// <summary>
    /// Tints only the big, small and rank images that are currently enabled, but always tints the
    /// picture image and the background, whether or not they are showing.
    /// </summary>
    public void SetColor(Color newColor) {
        //set new color for main sprites
        for (int i = 0; i < suitBigSprites.Length; i++) {
            if (suitBigSprites[i].enabled) {
                suitBigSprites[i].color = newColor;
            }
        }        

        for (int i = 0; i < suitSmallSprites.Length; i++)
        {
            if (suitSmallSprites[i].enabled) {
                suitSmallSprites[i].color = newColor;
            }
        }

        for (int i = 0; i < numItemSprites.Length; i++)
        {
            if (numItemSprites[i].enabled) {
                numItemSprites[i].color = newColor;
            }
        }

        personSprites[0].color = newColor;

        mainBkg.color = newColor;
    }

}
