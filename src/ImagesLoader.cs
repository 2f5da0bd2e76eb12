/*
 * Loads an avatar picture through the UniTools image service into a UI Image. _Start must run
 * first to create the service; GetAvatar returns at once, and the sprite covering the whole
 * texture is assigned later, only if both texture and image are non-null.
 */
using UnityEngine;
using System.IO;


using UniTools;


public class ImagesLoader : AssignerBase, IAssigner
{
    private CoroutineExecuter ce;
    private UniTools.ImageService imageService;

    public ImagesLoader(){}

    public override void _Start ()
    {
        ce = new CoroutineExecuter ();
        imageService = new UniTools.ImageService (ce);
    }

    public void GetAvatar(string url, UnityEngine.UI.Image image)
    {
        Sprite spr = null;

        imageService.DownloadOrLoadTexture (url, (Texture2D texture) => {
            if (texture != null && image != null) {
                Rect rec = new Rect(0, 0, texture.width, texture.height);
                spr = Sprite.Create (texture, rec, new Vector2 (0.5f, 0.5f));
                image.sprite = spr;
            }
        });
    }
}
