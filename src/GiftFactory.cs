/*
 * Animates gifts sent between four seats and resolves gift ids to sprites and names. Seat ids
 * passed to ShowGift are 1-based: the sender picks the start position and the portal effect, and
 * the target picks the GiftView, the end position and the queue. A target that is already
 * animating gets further gifts queued; when its GiftView reports the end of a transition, the next
 * queued gift is shown after a one-second pause. The gift catalog is parsed from an embedded JSON
 * string in Start, so the lookup methods need Start to have run, and sprites are matched to
 * catalog titles by sprite name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class GiftFactory : MonoBehaviour
{
    public GiftView[] gifts;

    public RectTransform[] positionsStart;
    public RectTransform[] positionsEnd;

    public ParticleSystem[] portalsFx;

    public Sprite[] foodSprites;
    public Sprite[] drinksSprites;
    public Sprite[] hatsSprites;
    public Sprite[] blingblingsSprites;
    public Sprite[] romanticsSprites;
    public Sprite[] toysSprites;
    public Sprite[] sportsSprites;

    /// <summary>
    /// Per-sender portal X and Y positions, indexed by senderId - 1 and divided by coefScreen in
    /// GiftTransition.
    /// </summary>
    private float[] coefX = new float[] { -5f, -0.5f, 4f, -0.5f };
    private float[] coefY = new float[] { 0.562f, 2.67f, 0.562f, -2.745f };

    /// <summary>
    /// Screen height divided by width, set in Start; a 1080 by 1920 screen gives 0.5625.
    /// </summary>
    private float coefScreen = 1;

    /// <summary>
    /// Catalog parsed from giftResponse, keyed by category name.
    /// </summary>
    Dictionary<string, submodel> mainDict;

    /// <summary>
    /// Pending gifts per target seat: queuePlayer1 holds target 1, through queuePlayer4 for target
    /// 4.
    /// </summary>
    Queue<giftShowResposne> queuePlayer1;
    Queue<giftShowResposne> queuePlayer2;
    Queue<giftShowResposne> queuePlayer3;
    Queue<giftShowResposne> queuePlayer4;

    /// <summary>
    /// Each category maps to a numeric id and to items given as [index, title] pairs; the title
    /// must equal a sprite name in the matching sprite array.
    /// </summary>
    string giftResponse = "{\"food\":{\"items\":[[\"0\", \"Apple\"], [\"1\", \"Cherry\"], [\"2\", \"Donut\"], [\"3\", \"Ice cream\"], [\"4\", \"Cake\"], [\"5\", \"Strawberry\"], [\"6\", \"Hamburger\"], [\"7\", \"Steak\"], [\"8\", \"French fries\"]],\"id\":0},\"drinks\":{\"items\":[[\"0\", \"Sosa-Cola\"], [\"1\", \"Coffee\"], [\"2\", \"Mojito cocktail\"], [\"3\", \"Milk\"], [\"4\", \"Beer\"], [\"5\", \"Whiskey\"], [\"6\", \"Champagne\"], [\"7\", \"Cognac\"],[\"8\", \"Calvados\"], [\"9\", \"Energy drink\"]],\"id\":1},\"hats\":{\"items\":[[\"0\", \"Cowboy hat\"], [\"1\", \"Snapback\"], [\"2\", \"Propeller hat\"], [\"3\", \"Magister hat\"], [\"4\", \"Winter hat\"], [\"5\", \"Magic hat\"], [\"6\", \"Football helmet\"], [\"7\", \"Firefighter hat\"],[\"8\", \"Robot helmet\"],[\"9\", \"Apollo creed hat\"]],\"id\":2},\"blingblings\":{\"items\":[[\"0\", \"Cat charm\"], [\"1\", \"Lizard brooch\"], [\"2\", \"Ace of spades\"], [\"3\", \"Cornucopia\"], [\"4\", \"King's crown\"], [\"5\", \"Golden gun\"], [\"6\", \"King's ransom\"], [\"7\", \"Pouch of diamonds\"], [\"8\", \"Diamond shamrock\"], [\"9\", \"Golden watch\"]],\"id\":3},\"romantics\":{\"items\":[[\"0\", \"Heart cup\"], [\"1\", \"Kiss\"], [\"2\", \"Teddy bear\"], [\"3\", \"Roses\"], [\"4\", \"Peonies\"], [\"5\", \"Chamomile\"], [\"6\", \"Box of sweets\"], [\"7\", \"Diamond ring\"], [\"8\", \"Love lemonade\"]],\"id\":4},\"toys\":{\"items\":[[\"0\", \"Duck\"], [\"1\", \"Einstein doll\"], [\"2\", \"Magic 8-ball\"], [\"3\", \"Bunny slippers\"], [\"4\", \"Red mad robot\"], [\"5\", \"Clockwork teeth\"], [\"6\", \"Joystick\"], [\"7\", \"Hoverboard\"], [\"8\", \"Funny glove\"], [\"9\", \"Piggy bank\"]],\"id\":5},\"sports\":{\"items\":[[\"0\", \"Bowling\"], [\"1\", \"Weightlifting\"], [\"2\", \"Basketball\"], [\"3\", \"Hockey\"], [\"4\", \"Skating\"], [\"5\", \"Baseball\"], [\"6\", \"Boxing\"], [\"7\", \"Football\"], [\"8\", \"Tennis\"]],\"id\":6}}";

    void Start()
    {
        coefScreen = Screen.height * 1f / (Screen.width * 1f);

        mainDict = JsonConvert.DeserializeObject<Dictionary<string, submodel>>(giftResponse);

        queuePlayer1 = new Queue<giftShowResposne>();
        queuePlayer2 = new Queue<giftShowResposne>();
        queuePlayer3 = new Queue<giftShowResposne>();
        queuePlayer4 = new Queue<giftShowResposne>();

        for (int i = 0; i < gifts.Length; i++)
        {
            // The seat index comes from args[0]. The handler clears that seat's flag, then starts
            // the next queued gift for the seat if there is one; with an empty queue the seat
            // stays free.
            gifts[i].OnEndTransition += args =>
            {
                giftShowResposne r = null;
                gifts[(int)args[0]].transition = false;
                switch ((int)(args[0]))
                {
                    case 0:
                        if (queuePlayer1.Count > 0)
                            r = queuePlayer1.Dequeue();
                        break;
                    case 1:
                        if (queuePlayer2.Count > 0)
                            r = queuePlayer2.Dequeue();
                        break;
                    case 2:
                        if (queuePlayer3.Count > 0)
                            r = queuePlayer3.Dequeue();
                        break;
                    case 3:
                        if (queuePlayer4.Count > 0)
                            r = queuePlayer4.Dequeue();
                        break;
                }

                if(r!=null)
                    StartCoroutine(Pause(r));
            };
        }
    }

    /// <summary>
    /// Marks the seat busy again before waiting, so gifts that arrive during the one-second pause
    /// are queued instead of shown at once.
    /// </summary>
    IEnumerator Pause(giftShowResposne response)
    {
        gifts[response.targetId - 1].transition = true;
        yield return new WaitForSeconds(1f);

        GiftTransition(response.senderId, response.targetId, response.giftId);
    }

    /// <summary>
    /// targetId and senderId must be 1–4: targetId indexes gifts before the switch is reached, and
    /// senderId indexes the coefficient and position arrays, so other values throw.
    /// </summary>
    public void ShowGift(int senderId, int targetId, string giftId)
    {
        if (!gifts[targetId - 1].transition)
        {
            gifts[targetId - 1].transition = true;
            GiftTransition(senderId, targetId, giftId); 
        }
        else
        {
            // Queued in arrival order and shown one at a time by the OnEndTransition handler.
            switch (targetId - 1)
            {
                case 0:
                    queuePlayer1.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 1:
                    queuePlayer2.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 2:
                    queuePlayer3.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 3:
                    queuePlayer4.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
            }
        }
    }

    private void GiftTransition(int senderId, int targetId, string giftId)
    {
        // Example with coefScreen 0.5625: sender 1 gets X = -5 / 0.5625 ≈ -8.89 and Y = 0.562 /
        // 0.5625 ≈ 0.999.
        float coefHor = coefX[senderId - 1] /coefScreen;
        float coefVer = coefY[senderId - 1] / coefScreen;

        // For sender 4 the Y is taken from its start position instead: a local y of -456 gives
        // startY = -4.88 and coefVer = -4.88 * 0.562 / 0.5625 ≈ -4.88.
        if(senderId-1 ==3)
        {
            var startY = positionsStart[3].transform.localPosition.y * -4.88f / -456f;
            coefVer = startY * 0.562f / coefScreen;

        }
        // The portal is placed at Z 10 and played. The gift then flies from the sender's start
        // position to the target's end position, and its sprite is null if the id is not in the
        // catalog.
        portalsFx[senderId - 1].transform.position = new Vector3(coefHor, coefVer, 10);
        portalsFx[senderId - 1].Play();
        gifts[targetId - 1].Show(positionsStart[senderId - 1].localPosition, positionsEnd[targetId - 1].localPosition, GetGiftSprite(giftId));
    }

    /// <summary>
    /// Queued gifts stay in their queues here.
    /// </summary>
    public void HideGifts()
    {
        for (int i = 0; i < gifts.Length; i++)
        {
            gifts[i].Hide();
        }
    }
    /// <summary>
    /// Unlike ShowGift, index here is 0-based.
    /// </summary>
    public void HideGift(int index)
    {
        gifts[index].Hide();
    }

    /// <summary>
    /// Ids look like "category_index": "1_4" finds category id 1 (drinks) and item "4" titled Beer,
    /// and returns the drinks sprite named Beer. A missing category or item gives null, while an id
    /// without '_' or with a non-numeric category throws.
    /// </summary>
    public Sprite GetGiftSprite(string id)
    {
        int categoryId = int.Parse(id.Split('_')[0]);
        string index = id.Split('_')[1];

        foreach (KeyValuePair<string, submodel> c in mainDict)
        {
            if (c.Value.id == categoryId)
            {
                for (int i = 0; i < c.Value.items.Length; i++)
                {
                    if (c.Value.items[i][0] == index)
                    {
                        switch (c.Key)
                        {
                            case "food":
                                return GetSprite(c.Value.items[i][1], foodSprites);
                            case "drinks":
                                return GetSprite(c.Value.items[i][1], drinksSprites);
                            case "hats":
                                return GetSprite(c.Value.items[i][1], hatsSprites);
                            case "blingblings":
                                return GetSprite(c.Value.items[i][1], blingblingsSprites);
                            case "romantics":
                                return GetSprite(c.Value.items[i][1], romanticsSprites);
                            case "toys":
                                return GetSprite(c.Value.items[i][1], toysSprites);
                            case "sports":
                                return GetSprite(c.Value.items[i][1], sportsSprites);
                        } 
                    }
                }

                // The first category with a matching id ends the search, even when no item in it
                // matches.
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the first item's title as the category icon, so "food" gives the sprite named Apple;
    /// unknown or empty categories give null.
    /// </summary>
    public Sprite GetCategorySprite(string nameCategory)
    {
        if (mainDict.ContainsKey(nameCategory) &&
            mainDict[nameCategory].items.Length > 0)
        {
            switch (nameCategory)
            {
                case "food":
                    return GetSprite(mainDict[nameCategory].items[0][1], foodSprites);
                case "drinks":
                    return GetSprite(mainDict[nameCategory].items[0][1], drinksSprites);
                case "hats":
                    return GetSprite(mainDict[nameCategory].items[0][1], hatsSprites);
                case "blingblings":
                    return GetSprite(mainDict[nameCategory].items[0][1], blingblingsSprites);
                case "romantics":
                    return GetSprite(mainDict[nameCategory].items[0][1], romanticsSprites);
                case "toys":
                    return GetSprite(mainDict[nameCategory].items[0][1], toysSprites);
                case "sports":
                    return GetSprite(mainDict[nameCategory].items[0][1], sportsSprites);
            }
        }

        return null;
    }

    /// <summary>
    /// Searches by sprite name in array order, and the first match wins.
    /// </summary>
    private Sprite GetSprite(string title, Sprite[] sprites)
    {
        foreach (Sprite s in sprites)
        {
            if (s.name == title)
                return s;
        }

        return null;
    }

    /// <summary>
    /// Does the same lookup as GetGiftSprite but returns the item title, or "???" when the category
    /// or item is not found.
    /// </summary>
    public string GetName(string id)
    {
        int categoryId = int.Parse(id.Split('_')[0]);
        string index = id.Split('_')[1];

        foreach (KeyValuePair<string,submodel> c in mainDict)
        {
            if (c.Value.id == categoryId)
            {
                for (int i = 0; i < c.Value.items.Length; i++)
                {
                    if (c.Value.items[i][0] == index)
                    {
                        return c.Value.items[i][1];
                    }
                }
                return "???";
            }
        }

        return "???";
    }

    /// <summary>
    /// Shape of one catalog category as deserialized from giftResponse.
    /// </summary>
    private class submodel
    {
        public string[][] items { get; set; }
        public int id { get; set; }
    }

    /// <summary>
    /// A gift waiting for its target seat to finish the current transition.
    /// </summary>
    private class giftShowResposne
    {
        public int senderId;
        public int targetId;
        public string giftId;

        public giftShowResposne(int _senderId, int _targetId, string _giftId)
        {
            this.senderId = _senderId;
            this.targetId = _targetId;
            this.giftId = _giftId;
        }
    }
}
