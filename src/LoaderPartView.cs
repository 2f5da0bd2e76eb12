/*
 * Fades one Image from its current colour to a target colour over about 0.1 seconds. InitRecolor
 * starts the fade, Update drives it frame by frame, and Reset stops a fade in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderPartView : MonoBehaviour {
    public Image part;
    private bool recolor = false;
    private float f_color = 0;
    private Color startColor;
    private Color endColor;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (recolor)
        {
            Recolor();
        }
    }

    public void InitRecolor(Color c)
    {
        f_color = 0;
        // Starting from the live colour lets a new fade begin in the middle of an earlier one
        // without a jump.
        startColor = part.color;
        endColor = c;
        recolor = true;
    }


    private void Recolor()
    {
        // Dividing by 0.1 makes f_color reach 1 after 0.1 seconds. At 60 fps each frame adds about
        // 0.167, so the fade takes six frames.
        f_color += Time.deltaTime / 0.1f;
        if (f_color < 1)
        {
            part.color = Color.Lerp(startColor, endColor, f_color);
        }
        else
        {
            // The last step pins the colour exactly to endColor.
            part.color = Color.Lerp(startColor, endColor, 1);
            recolor = false;
        }
    }

    public void Reset()
    {
        // Reset stops the fade but leaves the colour wherever it currently is.
        recolor = false;
        f_color = 0;
    }
}
