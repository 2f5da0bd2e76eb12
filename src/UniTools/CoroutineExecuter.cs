using System.Collections;
using UnityEngine;

namespace UniTools
{
    /// <summary>
    /// Runs coroutines for plain (non-MonoBehaviour) classes: on first use it creates a GameObject
    /// with a small <see cref="CoroutineExecuterHost"/> and starts each coroutine on it.
    /// </summary>
    public class CoroutineExecuter
    {
        private CoroutineExecuterHost host;

        public CoroutineExecuter() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(routine);
        }

        private CoroutineExecuterHost Host
        {
            get
            {
                // A destroyed host (for example after the engine is reset) compares equal to null
                // and is created again.
                if (host == null)
                {
                    GameObject obj = new GameObject("CoroutineExecuter");
                    host = obj.AddComponent<CoroutineExecuterHost>();
                }
                return host;
            }
        }
    }

    /// <summary>
    /// The MonoBehaviour that <see cref="CoroutineExecuter"/> runs its coroutines on.
    /// </summary>
    public class CoroutineExecuterHost : MonoBehaviour
    {
    }
}
