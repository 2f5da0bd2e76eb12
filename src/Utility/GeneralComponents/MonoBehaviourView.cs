using System;
using UnityEngine;

namespace Utility.GeneralComponents
{
    /// <summary>
    /// Base view that raises show and hide clicks
    /// </summary>
    public abstract class MonoBehaviourView : MonoBehaviour
    {
        public event Action HideClicked;

        public event Action ShowClicked;

        public void OnShowClicked()
        {
            // Logs through the project-wide Debug wrapper, so it prints only when isDebugBuild is
            // set.
            global::Debug.Log(ShowClicked);
            ShowClicked.SafeInvoke();
        }

        public void OnHideClicked()
        {
            HideClicked.SafeInvoke();
        }
    }
}
