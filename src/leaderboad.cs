/*
 * Displays one leaderboard row. show copies the User in profile into the row's fields and TextMesh
 * labels, and show2 redisplays values already in the fields. Both then request the player's
 * Facebook picture. The fields stay populated after display, and ShowDetailUser copies them into
 * its detail panel.
 */
using Facebook.Unity;
using UnityEngine;

public class leaderboad : MonoBehaviour
{
    public void show2()
    {
        this.name.text = this.username;
        this.star.text = this.sumstart.ToString();
        this.Endlesss.text = this.highwave.ToString();
        this.Level.text = this.level.ToString();
        this.Setimagewithid(this.id);
    }

    /// <summary>
    /// Clears the labels. Because Unity calls Start only before the row's first frame, a show call
    /// made before Start runs gets wiped.
    /// </summary>
    private void Start()
    {
        this.name.text = string.Empty;
        this.star.text = string.Empty;
        this.Endlesss.text = string.Empty;
        this.Level.text = string.Empty;
    }

    public void show()
    {
        // profile starts as an empty User, so this check fails only if profile is set to null.
        if (this.profile != null)
        {
            this.username = this.profile.n;
            this.sumstart = this.profile.d;
            this.highwave = this.profile.b;
            this.level = this.profile.c;
            this.id = this.profile.k;
            this.limit = this.profile.f.ToString();
            this.power = this.profile.g.ToString();
            this.spaceship = this.profile.h;
            // e is scaled by 10, so 35 becomes 350.
            this.powercombat = (this.profile.e * 10).ToString();
            this.name.text = this.username;
            this.star.text = this.sumstart.ToString();
            this.Endlesss.text = this.highwave.ToString();
            this.Level.text = this.level.ToString();
            this.Setimagewithid(this.id);
        }
        else
        {
            Debug.Log("gai tri NUll");
        }
    }

    public void Setimagewithid(string id)
    {
        // Requests a 111 by 111 picture but builds the sprite from a 100 by 100 rect at the
        // corner. The sprite is applied only if an avatar renderer is assigned, and ava keeps it
        // for ShowDetailUser.
        FB.API(leaderboad.Getpicture(id, new int?(111), new int?(111), null, false), HttpMethod.GET,(r) => {
            if (r.Error != null)
            {
                Debug.LogError(r.Error + ": for friend " + id);
                return;
            }
            if (r.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            if (r.Texture != null && this.avatar != null)
            {
                this.ava = Sprite.Create(r.Texture, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
                this.avatar.sprite = this.ava;
            }
        }, null);
    }

    /// <summary>
    /// Same path builder as LevelItem.Getpicture.
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string path = string.Format("/{0}/picture", facebookID);
        string query = (width == null) ? string.Empty : ("&width=" + width.ToString());
        query += ((height == null) ? string.Empty : ("&height=" + height.ToString()));
        query += ((type == null) ? string.Empty : ("&type=" + type));
        if (onlyURL)
        {
            query += "&redirect=false";
        }
        if (query != string.Empty)
        {
            path = path + "?g" + query;
        }
        return path;
    }

    public int score;

    public string username;

    public int sumstart;

    public int highwave;

    public string id;

    public int level;

    public string power;

    public string limit;

    public string powercombat;

    public int spaceship;

    public TextMesh name;

    public TextMesh star;

    public TextMesh Endlesss;

    public TextMesh Level;

    public SpriteRenderer avatar;

    public Sprite ava;

    public User profile = new User();
}

/// <summary>
/// Plain holder that pairs row values with a gamstate profile instead of a User.
/// </summary>
public class ListLD
{
    public int score;

    public string username;

    public int sumstart;

    public int highwave;

    public string id;

    public int level;

    public gamstate profile;
}
