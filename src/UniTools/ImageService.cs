using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniTools
{
    /// <summary>
    /// Downloads textures by url through WWW, in coroutines run by a <see cref="CoroutineExecuter"/>,
    /// and keeps each downloaded texture in memory by url.
    /// </summary>
    public class ImageService
    {
        private readonly CoroutineExecuter executer;
        private readonly Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

        public ImageService(CoroutineExecuter executer)
        {
            this.executer = executer;
        }

        /// <summary>
        /// Hands the texture to the callback: at once from the cache, otherwise after the download;
        /// null when the url is empty or the download fails.
        /// </summary>
        public void DownloadOrLoadTexture(string url, Action<Texture2D> callback)
        {
            if (string.IsNullOrEmpty(url))
            {
                if (callback != null)
                    callback(null);
                return;
            }

            Texture2D cached;
            if (cache.TryGetValue(url, out cached) && cached != null)
            {
                if (callback != null)
                    callback(cached);
                return;
            }

            executer.StartCoroutine(Download(url, callback));
        }

        private IEnumerator Download(string url, Action<Texture2D> callback)
        {
            WWW www = new WWW(url);
            yield return www;

            Texture2D texture = null;
            if (string.IsNullOrEmpty(www.error))
            {
                texture = www.texture;
                cache[url] = texture;
            }
            else
            {
                Debug.LogWarning("ImageService: " + url + ": " + www.error);
            }
            www.Dispose();

            if (callback != null)
                callback(texture);
        }
    }
}
