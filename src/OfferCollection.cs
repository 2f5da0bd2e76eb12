/*
 * Holds the fixed catalogue of coin purchase offers and tracks which one is being presented. A
 * caller picks an offer with SetOffer and reads its display fields once through GetOfferDetails.
 * When the offer is clicked, GetPurchase returns its id and coin amount. Both reads also pass a
 * Purchases event to MainSettings.GA.LogEvent. OfferModel is the record stored for each catalogue
 * entry.
 */
using System.Collections.Generic;
using System.Linq;

public class OfferCollection
{
	public Dictionary <string, OfferModel> items;
	/// <summary>
	/// The keys of items as a list, so an integer index given to SetOffer can select an entry.
	/// </summary>
	public List<string> keys;

    /// <summary>
    /// A value of -1 means there is no pending offer to show. GetOfferDetails sets it back to -1
    /// after one successful read, so a second call returns null until SetOffer runs again.
    /// </summary>
    private int currentOfferIndex;
    /// <summary>
    /// This is not cleared when GetOfferDetails resets the index, so GetPurchase still knows the
    /// offer after it has been displayed.
    /// </summary>
    private OfferModel currentOffer;

	/// <summary>
	/// Инициализация
	/// </summary>
	public OfferCollection ()
	{
        currentOfferIndex = -1;
        currentOffer = null;

        items = new Dictionary<string, OfferModel>();

        // Only this entry is FIRST, which changes the headline and badge strings in
        // GetOfferDetails. The others use the REGULAR default.
        items.Add("com.renverex.spades.200000coins",   new OfferModel("com.renverex.spades.200000coins",	50000,	200000,		1.99f, OfferModel.OfferType.FIRST));
        items.Add("com.renverex.spades.300000coins",	new OfferModel("com.renverex.spades.300000coins",	150000,	300000,		4.99f));
        items.Add("com.renverex.spades.700000coins",	new OfferModel("com.renverex.spades.700000coins",	350000,	700000,		 9.99f));
        items.Add("com.renverex.spades.1600000coins",   new OfferModel("com.renverex.spades.1600000coins",	800000,	1600000,	19.99f));
        items.Add("com.renverex.spades.4400000coins",   new OfferModel("com.renverex.spades.4400000coins",	2200000,4400000,	49.99f));

		keys = items.Keys.ToList();
	}

	public object [] GetOfferDetails()
	{
        if (currentOfferIndex > -1)
        {
            int type = (int)items[keys[currentOfferIndex]].offerType;
            string packCoef_1 = type == (int)OfferModel.OfferType.FIRST ? "4X" : "3";
            string packCoef_2 = type == (int)OfferModel.OfferType.FIRST ? "MORE" : "PACKAGES\nLEFT";

            string text = type == (int)OfferModel.OfferType.FIRST ? "FIRST TIME OFFER!":"GET MORE COINS NOW!";
            string oldValue = ValueToString(items[keys[currentOfferIndex]].oldValue);
            string newValue = ValueToString(items[keys[currentOfferIndex]].newValue);
            float price = items[keys[currentOfferIndex]].price;

            currentOfferIndex = -1;

            MainSettings.GA.LogEvent(new EventHitBuilder()
                .SetEventCategory("Purchases")
                .SetEventAction("Offer show " + currentOffer.id));

            // The array holds, in order: the offer type as an int, the headline, the two badge
            // strings, the old and new coin amounts as spaced strings, and the price.
            return new object[] { type, text, packCoef_1, packCoef_2, oldValue, newValue, price };
        }

        return null;
	}

    public void SetOffer(int index)
    {
        currentOfferIndex = index;

        // Any negative index clears the selection. An index past the end of keys throws
        // ArgumentOutOfRangeException from the list indexer.
        if (index > -1)
        {
            currentOffer = items[keys[index]];
        }
        else
        {
            currentOffer = null;
        }
    }

    public object[] GetPurchase()
    {
        if (currentOffer != null)
        {
            MainSettings.GA.LogEvent(new EventHitBuilder()
                .SetEventCategory("Purchases")
                .SetEventAction("Offer click " + currentOffer.id));

            return new object[] { currentOffer.id, currentOffer.newValue};
        }

        return null;
    }

    /// <summary>
    /// Adds space separators for 5 to 7 digit numbers. For example, 50000 becomes "50 000" and
    /// 150000 becomes "150 000". 1600000 first becomes "1 600000", then "1 600 000". Numbers of any
    /// other length are returned unchanged.
    /// </summary>
    private string ValueToString(int value)
    {
        string text = value.ToString();

        switch (text.Length)
        {
            case 5: text = text.Insert(2, " "); break;
            case 6: text = text.Insert(3, " "); break;
            case 7: text = text.Insert(1, " "); text = text.Insert(5, " "); break;
        }

        return text;
    }
}

public class OfferModel
{
    public enum OfferType
    {
        FIRST, REGULAR
    }
	public string id;
	public int oldValue;
	public int newValue;
	public float price;
    public OfferType offerType;

    public OfferModel(string _id, int _oldValue, int _newValue, float _price, OfferType _offerType = OfferType.REGULAR)
	{
		id = _id;
		oldValue = _oldValue;
		newValue = _newValue;
		price = _price;
        offerType = _offerType;
	}
}
