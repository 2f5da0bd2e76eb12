/*
 * Animates a ring of loader parts by repainting them with a rotating colour pattern every 0.15
 * seconds while loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CircleLoaderView : MonoBehaviour {

    public LoaderPartView[] parts;
    public Color[] colors;


    bool isLoading;

    /// <summary>
    /// The isLoading check keeps a second call from starting another copy of the coroutine. It is
    /// started by name so that StopLoader can stop it by name.
    /// </summary>
    public void StartLoader () {

        if (!isLoading) {
            isLoading = true;
            StartCoroutine("RefreshColor");
        }

    }

    public void StopLoader () {

        isLoading = false;
        StopCoroutine("RefreshColor");

    }

    IEnumerator RefreshColor () {

        // Part i gets colors[(startIndex + i) % parts.Length], so colors needs at least
        // parts.Length entries. With 4 parts, the first tick gives colours 3,0,1,2 and the next
        // gives 2,3,0,1, shifting the pattern by one part per tick.
        int startIndex = parts.Length-1;

        while (isLoading) {

            int index = startIndex;
            for (int i = 0; i < parts.Length; i++) {

                parts[i].InitRecolor(colors[index]);

                index ++;
                if (index >= parts.Length) {
                    index = 0;
                }

            }

            yield return new WaitForSeconds(0.15f);

            startIndex--;
            if (startIndex < 0) {
                startIndex = parts.Length-1;
            }

        }

    }

}
