/*
 * Shows the room list. Show reads a nested argument array holding a list of OnlineLobbyItem and
 * restores the panel's scale. On the first Show only, it starts a coroutine that adds one room
 * view per frame until COUNT views exist. Each view gets its id, bet, min/max limit text and
 * prize, plus a logo and texture chosen from the room id. Clicks report the room id through
 * OnResult as end_set_table, and Hide squashes the panel to zero height while keeping the views.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GWF_RoomsController : GameComponentBase, IGameComponent
{
    /// <summary>
    /// The number of room views built. models must hold at least this many items, and logos and
    /// textures at least this many sprites.
    /// </summary>
    private const int COUNT = 7;

    public RectTransform rectTransform;

    public GameObject roomPrefab;
    public Transform content;

    public Sprite[] logos;
    public Sprite[] textures;

    #region CallBacks
    public override event DLogicEvent OnResult;
    #endregion

    #region IGameComponent Members
    List<OnlineLobbyItem> models;
    
    public override void Show(params object[] args)
    {
        args = args[0] as object[];
        models = (List<OnlineLobbyItem>)args[0];

        rectTransform.localScale = new Vector3(1, 1, 1);

        RoomsGenerate();
    }

    public override void Hide(params object[] args)
    {
        rectTransform.localScale = new Vector3(1, 0, 1);
    }
    #endregion

    #region Generation Rooms
    List<GWF_RoomView> rooms;
    int currentCount;
    void RoomsGenerate()
    {
        // Views are built only once, so later Show calls just store the new models and rescale
        // without rebuilding or refreshing the existing views.
        if (rooms != null) return;

        rooms = new List<GWF_RoomView>();

        StartCoroutine(AutoGenerationRooms());
    }

    IEnumerator AutoGenerationRooms()
    {
        while (currentCount < COUNT)
        {
            GameObject newRoom = Instantiate(roomPrefab);
            newRoom.transform.SetParent(content, false);
            
            rooms.Add(newRoom.GetComponent<GWF_RoomView>());
            // Limits render as Minlimit/Maxlimit; for example, 100 and 500 give 100/500.
            rooms[currentCount].Init(models[currentCount].Id, models[currentCount].Bet.ToString(), (models[currentCount].Minlimit.ToString() + "/" + models[currentCount].Maxlimit.ToString()), models[currentCount].Prize, GetLogo(models[currentCount].Id), GetTexture(models[currentCount].Id));
            rooms[currentCount].OnClick += HandleOnClick;

            currentCount++;
            yield return new WaitForEndOfFrame();
        }
        
    }

    void HandleOnClick(object[] args)
    {
        OnResult(this, new LogicEventArgs("end_set_table", (string)args[0]));
    }

    Sprite GetLogo(string id)
    {
        // Each id maps to the same slot here and in GetTexture, so logos and textures must share
        // one order. An unknown id yields null.
        switch (id)
        {
            case "black_spades":
                return logos[0];
            case "neon_blue":
                return logos[1];
            case "neon_red":
                return logos[2];
            case "cowboy":
                return logos[3];
            case "xo":
                return logos[4];
            case "elite":
                return logos[5];
            case "ultimate":
                return logos[6];
            default:
                return null;
        }

    }

    Sprite GetTexture(string id)
    {
        switch (id)
        {
            case "black_spades":
                return textures[0];
            case "neon_blue":
                return textures[1];
            case "neon_red":
                return textures[2];
            case "cowboy":
                return textures[3];
            case "xo":
                return textures[4];
            case "elite":
                return textures[5];
            case "ultimate":
                return textures[6];
            default:
                return null;
        }

    }
    #endregion
}
