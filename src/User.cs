/*
 * Serializable player record with public fields. The parameterless constructor leaves every field
 * at its default. The full constructor copies each argument into the same-named field and leaves
 * weight at 0.
 */
using System;
[Serializable]
public class User
{
    public User()
    {
    }

    public User(string n, int a, int b, int c, int d, string k, int e, int f, int g, int h, float winRate,string idCountry, int timeSpan,int pvpPoint,long listSpaceShip,long listCard,int listMiniShip,int vip,string clanName,int clanAvatar,int clanAvatarVip)
    {
        this.n = n;
        this.a = a;
        this.b = b;
        this.c = c;
        this.d = d;
        this.k = k;
        this.e = e;
        this.f = f;
        this.g = g;
        this.h = h;
        this.winRate = winRate;
        this.idCountry = idCountry;
        this.timeSpan = timeSpan;
        this.pvpPoint = pvpPoint;
        this.listSpaceShip = listSpaceShip;
        this.listCard = listCard;
        this.listMiniShip = listMiniShip;
        this.vip = vip;
        this.clanName = clanName;
        this.clanAvatar = clanAvatar;
        this.clanAvatarVip = clanAvatarVip;
    }
    /// <summary>
    /// leaderboad.show reads n, b, c, d, e, f, g, h and k, and LevelItem passes k to the Facebook
    /// picture request.
    /// </summary>
    public string n;

    public int a;

    public int b;

    public int c;

    public int d;

    public int e;

    public int f;

    public int g;

    public int h;

    public float winRate;

    public string k;

    public string idCountry;

    public int timeSpan;

    public int pvpPoint;

    public long listSpaceShip;

    public long listCard;

    public int listMiniShip;

    public int vip;

    public string clanName;

    public int clanAvatar;

    public int clanAvatarVip;
    public int weight;
}
