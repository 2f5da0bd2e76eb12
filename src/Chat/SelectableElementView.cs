/*
 * A UI element that runs whatever action is stored in OnSelectedDelegate when OnSelected is
 * called.
 */
using System;
using UnityEngine;

namespace Chat
{
    public class SelectableElementView : MonoBehaviour
    {
        public Action OnSelectedDelegate;

        public void OnSelected()
        {
            if (OnSelectedDelegate != null)
            {
                OnSelectedDelegate();
            }
            else
            {
                // Debug here resolves to the global wrapper, whose Assert has an empty body.
                Debug.Assert(false, "SelectableElementView: OnSelectedDelegate is not initialized");
            }
        }
    }
}
