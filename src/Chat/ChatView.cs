/*
 * Holds the chat's UI state: an on/off toggle drawn as a slider with a knob sprite, a visibility
 * flag, and the view components that are looked up by kind. Setting ChatActive or IsShown raises
 * the matching event, and setting ChatActive also snaps the slider to one end. The explicit
 * IChatView events forward subscriptions to the base view's ShowClicked and HideClicked events, so
 * OnShowClicked and OnHideClicked reach interface subscribers.
 */
using System;
using Utility;
using Utility.GeneralComponents;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    /// <summary>
    /// Represents view for chat
    /// Its UI logic itself
    /// </summary>
    public class ChatView : MonoBehaviourView, IChatView
    {
        public ChatViewComponent[] ViewComponents;
        public Slider slider;
        public Image knobImage;
        /// <summary>
        /// Index 0 is the off knob and index 1 the on knob, so at least two sprites are needed.
        /// </summary>
        public Sprite[] knobSprites;

        private bool _chatIsVisible;

        private bool _chatIsActive = true;

        public event Action<bool> ChatActivityChanged;

        public event Action<bool> VisibilityChanged;

        public bool ChatActive
        {
            get { return _chatIsActive; }
            set
            {
                _chatIsActive = value;
                SwitchOnOff(value);
                ChatActivityChanged.SafeInvoke(_chatIsActive);
            }
        }


        public bool IsShown
        {
            get { return _chatIsVisible; }
            set
            {
                _chatIsVisible = value;
                VisibilityChanged.SafeInvoke(_chatIsVisible);
            }
        }

        /// <summary>
        /// Returns the first component whose Kind matches, or null when none does.
        /// </summary>
        public ChatViewComponent FindViewComponent(ChatComponentKind kind)
        {
            foreach (var component in ViewComponents)
            {
                if (component.Kind == kind)
                {
                    return component;
                }
            }
            return null;
        }

        public void OnSliderPointerUp()
        {
            // Releasing the slider past 0.7 turns the chat on, and anything else turns it off. For
            // example, a value of 0.5 gives off and the slider snaps to 0.
            var state = slider.value > 0.7f;
            ChatActive = state;
            SwitchOnOff(state);
        }

        private void SwitchOnOff(bool _isEnable)
        {
            if (_isEnable)
            {
                slider.value = 1f;
                knobImage.sprite = knobSprites[1];
                knobImage.SetNativeSize();
            }
            else
            {
                slider.value = 0f;
                knobImage.sprite = knobSprites[0];
                knobImage.SetNativeSize();
            }
        }

        event Action IChatView.HideClicked
        {
            add { HideClicked += value; }
            remove { HideClicked -= value; }
        }

        event Action IChatView.ShowClicked
        {
            add { ShowClicked += value; }
            remove { ShowClicked -= value; }
        }
    }
}
