using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts a player's Facebook picture on an image or a sprite renderer. Each picture is fetched once
/// and kept; without a picture (no id, no login) the image keeps the sprite it has.
/// </summary>
public class FBAvatarDownloader : Singleton<FBAvatarDownloader>
{
    private const int SIZE = 128;

    private readonly Dictionary<string, Sprite> avatars = new Dictionary<string, Sprite>();

    public void DownloadAvatar(Image image, string id)
    {
        Download(id, delegate (Sprite avatar)
        {
            if (image != null)
            {
                image.sprite = avatar;
            }
        });
    }

    public void DownloadAvatarSprite(SpriteRenderer renderer, string id)
    {
        Download(id, delegate (Sprite avatar)
        {
            if (renderer != null)
            {
                renderer.sprite = avatar;
            }
        });
    }

    private void Download(string id, System.Action<Sprite> show)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        Sprite avatar;
        if (avatars.TryGetValue(id, out avatar))
        {
            show(avatar);
            return;
        }
        FB.API(ShowMemberInfor.Getpicture(id, SIZE, SIZE), HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Texture == null)
            {
                return;
            }
            avatar = Sprite.Create(result.Texture, new Rect(0f, 0f, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
            avatars[id] = avatar;
            show(avatar);
        });
    }
}
