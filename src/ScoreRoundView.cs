/*
 * Fills the round score table. SetPlayers places the four players' names, levels and avatars in
 * the on-screen slots. ShowScoreRound writes one hand's header, the team totals, the bid, taken
 * and bonus rows for each player, and the team sum rows. Both read the local Photon player ID,
 * treat -1 as 4 and index through MainSettings.NewIndexTranslator; IDs 1 and 3 swap the slots in
 * pairs (1, 0, 3, 2), while 2 and 4 keep them in order. Labels in textObjects are localized by
 * their GameObject names at Start.
 */
using ru.evrevex.logic;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class ScoreRoundView : MonoBehaviour {
    
    public Image[] avatars;
    public Text[] names;
    public Text[] levels;
    public GameObject[] levelObj;

    public Text currentIndexStat;

    public Button[] buttons;

    public Text[] totalBag;
    public Text[] totalPoints;

    /// <summary>
    /// One row per on-screen player: [0] bid, [1] tricks taken, [2] bonus.
    /// </summary>
    public Text[] player1Stats;
    public Text[] player2Stats;
    public Text[] player3Stats;
    public Text[] player4Stats;

    /// <summary>
    /// Team sum rows: [0] bid, [1] taken, [2] tricks taken above the bid, [3] bonus, [4] round
    /// points, [5] ten-bag penalty.
    /// </summary>
    public Text[] redTeamSumStats;
    public Text[] blueTeamSumStats;

    public Text[] textObjects;

    void Start() {
        Localization();
    }

    public void SetPlayers(Sprite[] _avatars, string[] _names, int[] _levels) {
        Debug.Log("PhotonNetwork.player.ID >> " + PhotonNetwork.player.ID);
        
        // With -1 mapped to 4, that ID gets the same straight slot order as seats 2 and 4.
        int playerId = PhotonNetwork.player.ID == -1 ? 4 : PhotonNetwork.player.ID;

        // Names and levels are fetched with seat numbers 1 to 4 and avatars with 0 to 3, each
        // through the translator.
        string[] updatedNames = new string[] {
            _names[MainSettings.NewIndexTranslator(1, playerId)], 
            _names[MainSettings.NewIndexTranslator(2, playerId)],
            _names[MainSettings.NewIndexTranslator(3, playerId)],
            _names[MainSettings.NewIndexTranslator(4, playerId)]
        };

        int[] updatedLevels = new[] {
             _levels[MainSettings.NewIndexTranslator(1, playerId)],
            _levels[MainSettings.NewIndexTranslator(2, playerId)],
            _levels[MainSettings.NewIndexTranslator(3, playerId)],
            _levels[MainSettings.NewIndexTranslator(4, playerId)]
        };

        Sprite[] updatedAvatars = new Sprite[] {
            _avatars[MainSettings.NewIndexTranslator(0, playerId)],
            _avatars[MainSettings.NewIndexTranslator(1, playerId)],
            _avatars[MainSettings.NewIndexTranslator(2, playerId)],
            _avatars[MainSettings.NewIndexTranslator(3, playerId)]
        };

        // For seats 1 and 3, slot 0 shows entry 1, slot 1 entry 0, slot 2 entry 3 and slot 3 entry
        // 2. Any ID outside 1 to 4 writes nothing.
        switch (playerId) {
            case 1:
            case 3:
                names[0].text = updatedNames[1];
                SetLevel(0, updatedLevels[1]);
                avatars[0].sprite = GetAvatar(updatedAvatars, 1);

                names[1].text = updatedNames[0];
                SetLevel(1, updatedLevels[0]);
                avatars[1].sprite = GetAvatar(updatedAvatars, 0);

                names[2].text = updatedNames[3];
                SetLevel(2, updatedLevels[3]);
                avatars[2].sprite = GetAvatar(updatedAvatars, 3);

                names[3].text = updatedNames[2];
                SetLevel(3, updatedLevels[2]);
                avatars[3].sprite = GetAvatar(updatedAvatars, 2);
                break;

            case 2:
            case 4:
                names[0].text = updatedNames[0];
                SetLevel(0, updatedLevels[0]);
                avatars[0].sprite = GetAvatar(updatedAvatars, 0);

                names[1].text = updatedNames[1];
                SetLevel(1, updatedLevels[1]);
                avatars[1].sprite = GetAvatar(updatedAvatars, 1);

                names[2].text = updatedNames[2];
                SetLevel(2, updatedLevels[2]);
                avatars[2].sprite = GetAvatar(updatedAvatars, 2);

                names[3].text = updatedNames[3];
                SetLevel(3, updatedLevels[3]);
                avatars[3].sprite = GetAvatar(updatedAvatars, 3);
                break;
        }
    }

    private void SetLevel(int index, int lvl) {
        // A level of -1 hides the level badge instead of showing a number.
        if (lvl == -1) {
            levelObj[index].SetActive(false);
        } else {
            levelObj[index].SetActive(true);
            levels[index].text = lvl.ToString();
        }
    }

    private Sprite GetAvatar(Sprite[] _avatars, int _index) {
        return _avatars[_index];
    }

    public void ShowScoreRound(ScoreRoundInfo sri, int currentIndex, int count) {
        
        int playerId = PhotonNetwork.player.ID == -1 ? 4 : PhotonNetwork.player.ID;
       
        // No spaces are added: with currentIndex 2 and count 10, the text is the HAND string, "3",
        // the OF string and "10" joined together, so any spacing must come from the localized
        // strings.
        currentIndexStat.text = TextManager.GetString("HAND") + (currentIndex + 1) + TextManager.GetString("OF") + count;

        totalPoints[0].text = sri.team1_score.ToString();
        totalPoints[1].text = sri.team2_score.ToString();

        totalBag[0].text = sri.team1_bags.ToString();
        totalBag[1].text = sri.team2_bags.ToString();

        // A bid of -1 is shown as "00"; the team sums below count it as 0.
        string[] bids = new[] {
            (sri.player1_bid == -1 ? "00" : sri.player1_bid.ToString()),
            (sri.player2_bid == -1 ? "00" : sri.player2_bid.ToString()),
            (sri.player3_bid == -1 ? "00" : sri.player3_bid.ToString()),
            (sri.player4_bid == -1 ? "00" : sri.player4_bid.ToString()),
        };

        string[] taken = new[] {
            sri.player1_taken.ToString(),
            sri.player2_taken.ToString(),
            sri.player3_taken.ToString(),
            sri.player4_taken.ToString()
        };

        string[] bonus = new string[] {
            sri.player1_bonus.ToString(),
            sri.player2_bonus.ToString(),
            sri.player3_bonus.ToString(),
            sri.player4_bonus.ToString(),
        };

        if (playerId == 2 || playerId == 4) //если id == 2 or 4, ставки идут по часовой стрелке или против 0,1,2,3
        {
            // Bids and taken counts go through the translator, but bonuses are read from player1
            // to player4 directly.
            player1Stats[0].text = bids[MainSettings.NewIndexTranslator(0, playerId)];
            player1Stats[1].text = taken[MainSettings.NewIndexTranslator(0, playerId)];
            player1Stats[2].text = sri.player1_bonus.ToString();

            player2Stats[0].text = bids[MainSettings.NewIndexTranslator(1, playerId)];
            player2Stats[1].text = taken[MainSettings.NewIndexTranslator(1, playerId)];
            player2Stats[2].text = sri.player2_bonus.ToString();

            player3Stats[0].text = bids[MainSettings.NewIndexTranslator(2, playerId)];
            player3Stats[1].text = taken[MainSettings.NewIndexTranslator(2, playerId)];
            player3Stats[2].text = sri.player3_bonus.ToString();

            player4Stats[0].text = bids[MainSettings.NewIndexTranslator(3, playerId)];
            player4Stats[1].text = taken[MainSettings.NewIndexTranslator(3, playerId)];
            player4Stats[2].text = sri.player4_bonus.ToString();
        } 
        else if (playerId == 1 || playerId == 3) //если id == 1 or 3, ставки идут по часовой стрелке или против 1,0,3,2
        {
            // Here row 1 shows translator entry 1 with player2's bonus and row 2 shows entry 0
            // with player1's bonus, and rows 3 and 4 swap the same way.
            player1Stats[0].text = bids[MainSettings.NewIndexTranslator(1, playerId)];
            player1Stats[1].text = taken[MainSettings.NewIndexTranslator(1, playerId)];
            player1Stats[2].text = sri.player2_bonus.ToString();

            player2Stats[0].text = bids[MainSettings.NewIndexTranslator(0, playerId)];
            player2Stats[1].text = taken[MainSettings.NewIndexTranslator(0, playerId)];
            player2Stats[2].text = sri.player1_bonus.ToString();

            player3Stats[0].text = bids[MainSettings.NewIndexTranslator(3, playerId)];
            player3Stats[1].text = taken[MainSettings.NewIndexTranslator(3, playerId)];
            player3Stats[2].text = sri.player4_bonus.ToString();

            player4Stats[0].text = bids[MainSettings.NewIndexTranslator(2, playerId)];
            player4Stats[1].text = taken[MainSettings.NewIndexTranslator(2, playerId)];
            player4Stats[2].text = sri.player3_bonus.ToString();
        }

        // Holds tricks taken beyond the team's bid, clamped at 0 for a team that fell short.
        int odd = 0;

        //Calculate red team
        int bid = (sri.player1_bid == -1 ? 0 : sri.player1_bid) + (sri.player3_bid == -1 ? 0 : sri.player3_bid);
        // The red sums always use players 1 and 3, whatever the local seat.
        int teamTaken = sri.player1_taken + sri.player3_taken;

        redTeamSumStats[0].text = bid.ToString();
        redTeamSumStats[1].text = teamTaken.ToString();

        // For example, bids of 4 and 3 make 7 and tricks of 5 and 4 make 9, so 2 is shown; 6
        // tricks would give -1 and show 0.
        odd = teamTaken - bid;
        if (odd < 0) {
            odd = 0;
        }

        redTeamSumStats[2].text = odd.ToString();
        redTeamSumStats[4].text = sri.team1_round_points.ToString();
        redTeamSumStats[5].text = sri.team1_10bag_penalty.ToString();

        //calculation blue team
        bid = (sri.player2_bid == -1 ? 0 : sri.player2_bid) + (sri.player4_bid == -1 ? 0 : sri.player4_bid);
        teamTaken = sri.player2_taken + sri.player4_taken;

        blueTeamSumStats[0].text = bid.ToString();
        blueTeamSumStats[1].text = teamTaken.ToString();

        odd = teamTaken - bid;
        if (odd < 0) {
            odd = 0;
        }

        blueTeamSumStats[2].text = odd.ToString();
        blueTeamSumStats[4].text = sri.team2_round_points.ToString();
        blueTeamSumStats[5].text = sri.team2_10bag_penalty.ToString();

        // Only the bonus column of the team rows follows the seat: for seats 1 and 3, red gets the
        // bonuses of players 2 and 4. IDs outside 1 to 4 leave index 3 unwritten.
        switch (playerId) {
            case 1:
            case 3: //смещенный порядок
                redTeamSumStats[3].text = (sri.player2_bonus + sri.player4_bonus).ToString();
                blueTeamSumStats[3].text = (sri.player1_bonus + sri.player3_bonus).ToString();
                break;

            case 2:
            case 4: //обычный порядок
                redTeamSumStats[3].text = (sri.player1_bonus + sri.player3_bonus).ToString();
                blueTeamSumStats[3].text = (sri.player2_bonus + sri.player4_bonus).ToString();
                break;
        }
    }

    public void SetButtonsActive(bool isLeftActive, bool isRightActive) {
        buttons[0].interactable = isLeftActive;
        buttons[1].interactable = isRightActive;
    }

    /// <summary>
    /// Each non-null Text uses its own GameObject name as the lookup key, so renaming the object in
    /// the scene changes its translation key.
    /// </summary>
    public void Localization() {
        foreach (Text xText in textObjects) {
            if (xText != null) {
                string key = xText.name;
                xText.text = TextManager.GetString(key);
            }
        }
    }
}
