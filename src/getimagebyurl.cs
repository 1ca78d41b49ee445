using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Loads Facebook profile pictures by user id and keeps each one for later calls.
/// </summary>
public class getimagebyurl : Singleton<getimagebyurl>
{
    private readonly Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The user's picture once loaded; until then a blank 128 x 128 texture, and the picture is
    /// asked for.
    /// </summary>
    public Texture2D getimageid(string id)
    {
        Texture2D picture;
        if (string.IsNullOrEmpty(id))
        {
            return new Texture2D(128, 128);
        }
        if (pictures.TryGetValue(id, out picture))
        {
            return picture;
        }
        picture = new Texture2D(128, 128);
        pictures[id] = picture;
        FB.API(leaderboad.Getpicture(id, 128, 128), HttpMethod.GET, (result) =>
        {
            if (result.Error == null && result.Texture != null)
            {
                pictures[id] = result.Texture;
            }
        });
        return picture;
    }
}
