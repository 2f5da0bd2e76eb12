/*
 * Looks up a collection item sprite from a numeric collection id and an item index, both given as
 * strings.
 */
using UnityEngine;

public class CollectionFactory : MonoBehaviour
{
    public Sprite[] rocknrollCollectionSprites;
    public Sprite[] mafiaCollectionSprites;
    public Sprite[] wildWestCollectionSprites;
    public Sprite[] holywoodCollectionSprites;
    public Sprite[] clockCollectionSprites;
    public Sprite[] baseballCollectionSprites;
    public Sprite[] usaSymbolsCollectionSprites;

    /// <summary>
    /// Ids are not in field order: "1" is the wild-west set and "2" the mafia set, so ("2", "5")
    /// gives mafiaCollectionSprites[5]. Unknown collection ids return null, while a non-numeric
    /// itemId makes int.Parse throw and an index past the array end throws too.
    /// </summary>
    public Sprite GetSprite (string collectionId, string itemId)
    {
        switch (collectionId)
        {
            case "0":
                return rocknrollCollectionSprites[int.Parse(itemId)];
            case "1":
                return wildWestCollectionSprites[int.Parse(itemId)];
            case "2":
                return mafiaCollectionSprites[int.Parse(itemId)];
            case "3":
                return holywoodCollectionSprites[int.Parse(itemId)];
            case "4":
                return clockCollectionSprites[int.Parse(itemId)];
            case "5":
                return baseballCollectionSprites[int.Parse(itemId)];
            case "6":
                return usaSymbolsCollectionSprites[int.Parse(itemId)];
            default:
                return null;
        }
    }

}
