/*
 * Holds player settings and their defaults. SetOption changes one field chosen by name and then
 * saves the whole object as JSON in PlayerPrefs under "saved_game_options". The two limit fields
 * are indices into fixed arrays that GetMaxLimit and GetMinLimit read.
 */
using UnityEngine;

namespace ru.evrevex.spades.models
{
    public class GameOptions
    {
        public int authType;
        public bool sound;
        public bool music;
        public bool vibration;
        public bool notification;

        public int singleGameAI;
        public int singleGameMaxLimit;
        public int singleGameMinLimit;
        public bool singleGameBlindNil;

        /// <summary>
        /// The default max index of 1 selects 500. minlimits has a single entry, so the min index
        /// has to stay 0, and SetOption has no case that changes it.
        /// </summary>
        int[] maxlimits = new int[] { 250, 500, 750 };
        int[] minlimits = new int[] { -200 };

        public GameOptions()
        {
            authType = 0;

            sound = true;
            music = true;
            vibration = true;
            notification = false;

            singleGameAI = 1;
            singleGameMaxLimit = 1;
            singleGameMinLimit = 0;
            singleGameBlindNil = true;
        }

        public int GetMaxLimit()
        {
            // An index outside the array throws IndexOutOfRangeException.
            return maxlimits[singleGameMaxLimit];
        }

        public int GetMinLimit()
        {
            return minlimits[singleGameMinLimit];
        }

        public void SetOption(object[] args)
        {
            string eventName = (string)args[0];

            // Names not handled by the switch leave the options unsaved.
            bool isSaveFile = true;
            Debug.Log("name "+eventName);
            switch (eventName)
            {
                case "sound":
                    sound = (bool)args[1];
                    break;
                case "music":
                    music = (bool)args[1];
                    break;
                case "vibration":
                    vibration = (bool)args[1];
                    break;
                case "notification":
                    notification = (bool)args[1];
                    break;

                case "ai":
                    singleGameAI = (int)args[1];
                    break;
                case "maxlimit":
                    singleGameMaxLimit = (int)args[1];
                    break;
                case "blindnil":
                    singleGameBlindNil = (bool)args[1];
                    break;
                default:
                    isSaveFile = false;
                    break;
            }

            if (isSaveFile)
            {
                SaveGameOptions();
            }
        }

        public void SaveGameOptions()
        {
            // Newtonsoft serializes public fields by default, so the private limit arrays are not
            // written.
            string json =
                Newtonsoft.Json.JsonConvert.SerializeObject(this);


            PlayerPrefs.SetString("saved_game_options", json);
        }
    }
}
