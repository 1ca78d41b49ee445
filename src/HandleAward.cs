/*
 * Applies a gift award whose three parts arrive as JSON strings inside an Award object. Handle
 * parses Set1, Set2 and Set3 in that order, keeps the parsed Set1 in the static set1, and fills
 * the static ID_Set1 list. It also stores the Set2 and Set3 Data values and the award title in
 * static fields. HandleSet1 writes level, VIP, drone and event-coin data at once but only lists
 * the other Set1 rewards; HandleSet1Final grants those listed rewards later from set1, so Handle
 * must run before it. OK_Start sends GAMESTATE.award through the same path.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandleAward : Singleton<HandleAward>
{
    /// <summary>
    /// Each entry pairs a reward id with its amount, in a fixed order from coin as 1, B as 2 and
    /// DanB as 3 up to epicChest as 20. Entries are only appended here, so a second Handle call
    /// adds to what the first one left.
    /// </summary>
    public static List<Infor1> ID_Set1 = new List<Infor1>();

    public static int ID_Set2;
    public static int ID_Set3;
    /// <summary>
    /// The parsed Set1 read by HandleSet1Final. Each Handle call replaces it.
    /// </summary>
    public static Set1 set1;
    public static string Tit;
    public void OK_Start()
    {
        Debug.Log("++===1" + GAMESTATE.award.Set1);
        Handle(GAMESTATE.award);
    }

    public void Handle(Award _Award)
    {
        // JsonUtility only fills serializable fields whose names match JSON keys. Missing keys
        // leave a field at its default, which HandleSet1 treats as no reward when that default is
        // 0.
        set1 = JsonUtility.FromJson<Set1>(_Award.Set1);
        Debug.Log("++===2" + set1);
        HandleSet1(set1);
        Set2 _set2 = JsonUtility.FromJson<Set2>(_Award.Set2);
        Debug.Log("++===3" + _set2);
        HandleSet2(_set2);
        Set3 _set3 = JsonUtility.FromJson<Set3>(_Award.Set3);
        Debug.Log("++===4" + _set3);
        HandleSet3(_set3);
        Tit = _Award.Tit;
    }
    public void HandleSet1(Set1 _Set1)
    {
     
      
        
        // Only exactly 0 counts as absent, so a negative amount would still be listed.
        if (_Set1.coin != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 1;
            _infor1.data = _Set1.coin;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.B != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 2;
            _infor1.data = _Set1.B;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.DanB != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 3;
            _infor1.data = _Set1.DanB;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.DanP != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 4;
            _infor1.data = _Set1.DanP;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.Heart != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 5;
            _infor1.data = _Set1.Heart;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.Bomb != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 6;
            _infor1.data = _Set1.Bomb;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.Shield != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 7;
            _infor1.data = _Set1.Shield;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungDo != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 8;
            _infor1.data = _Set1.SungDo;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungXanh != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 9;
            _infor1.data = _Set1.SungXanh;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungVang != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 10;
            _infor1.data = _Set1.SungVang;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungDuoi != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 11;
            _infor1.data = _Set1.SungDuoi;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungLaser != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 12;
            _infor1.data = _Set1.SungLaser;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungLan != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 13;
            _infor1.data = _Set1.SungLan;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungXuyen != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 14;
            _infor1.data = _Set1.SungXuyen;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungHaiTac != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 15;
            _infor1.data = _Set1.SungHaiTac;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.SungHuyDiet != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 16;
            _infor1.data = _Set1.SungHuyDiet;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.Sung10 != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 17;
            _infor1.data = _Set1.Sung10;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.pice != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 18;
            _infor1.data = _Set1.pice;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.normalChest != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 19;
            _infor1.data = _Set1.normalChest;
            ID_Set1.Add(_infor1);
        }
        if (_Set1.epicChest != 0)
        {
            Infor1 _infor1 = new Infor1();
            _infor1.id = 20;
            _infor1.data = _Set1.epicChest;
            ID_Set1.Add(_infor1);
        }
        // A level grant overwrites the saved level and boss level and writes 3 to every campaign
        // level from 1 to _l. For example, level 5 writes PASS_CAMPAIGN1 through PASS_CAMPAIGN5,
        // and higher levels are left as they were.
        if(_Set1.level != 0)
        {
            int _l = _Set1.level;
            PlayerPrefs.SetInt("Level", _l);
            DecodeData.Set(GAMESTATE.LEVEL, _l);
            DecodeData.Set(GAMESTATE.LEVEL_BOSS, _l);
            for(int i =1; i <= _l; i++)
            {
                DecodeData.Set(GAMESTATE.PASS_CAMPAIGN + i, 3);
            }
 
        }
        // Gated on VipPoint, not Vip: a Vip tier sent with 0 points is not written, while nonzero
        // points write both values, even a Vip of 0.
        if(_Set1.VipPoint != 0)
        {
            PlayerPrefs.SetInt("Vip", _Set1.Vip);
            PlayerPrefs.SetInt("PointVip", _Set1.VipPoint);
            DecodeData.Set(GAMESTATE.VIP, _Set1.Vip);
            DecodeData.Set(GAMESTATE.VIP_POINT, _Set1.VipPoint);
        }
        // Each nonzero drone field unlocks one MINI_SHIP slot by writing 1; the amount in the
        // field is not used.
        if(_Set1.Drone1 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "1", 1);
        }
        if(_Set1.Drone2 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "2", 1);
        }
        if(_Set1.Drone3 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "3", 1);
        }
        if(_Set1.Drone4 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "4", 1);
        }
        if(_Set1.Drone5 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "5", 1);
        }
        if(_Set1.Drone6 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "6", 1);
        }
        if(_Set1.Drone7 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "7", 1);
        }
        if(_Set1.Drone8 != 0)
        {
            DecodeData.Set(GAMESTATE.MINI_SHIP + "8", 1);
        }
        if(_Set1.eventCoin != 0)
        {
            // Adds to the existing balance for the current event name, so 300 stored plus 200
            // awarded saves 500.
            DecodeData.Set("coin" + GAMESTATE.nameEvent, DecodeData.Get("coin" + GAMESTATE.nameEvent, 0) + _Set1.eventCoin);
        }

    }
    public void HandleSet2(Set2 _Set2)
    {
        int _id = _Set2.Data;
        ID_Set2 = _id;
        switch (_id)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;

            case 5:
                break;
            case 6:
                break;
            case 7:
                break;

            case 8:
                break;

            case 9:
                break;

            case 10:
                break;

            case 11:
                break;

            case 12:
                break;

            case 13:
                break;

            case 14:
                break;

            case 15:
                break;

            case 16:
                break;

            case 17:
                break;

            case 18:
                break;

            case 19:
                break;

            case 20:
                break;

            case 21:
                break;

            case 22:
                break;

            case 23:
                break;

            case 24:
                break;

            case 25:
                break;

            case 0:
                break;
            default:
                break;

        }
    }
    public void HandleSet3(Set3 _Set3)
    {
        int _id = _Set3.Data;
        ID_Set3 = _id;
        switch (_id)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;

            case 0:
                break;

            default:
                break;

        }
    }
    /// <summary>
    /// Grants the rewards that HandleSet1 only listed, reading the static set1, so Handle must have
    /// run first. set1 is not cleared afterwards, so a second call grants everything again.
    /// </summary>
    public void HandleSet1Final()
    {
        if (set1.coin != 0)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(set1.coin, CollectGold.GilfCode);
        }
        if (set1.B != 0)
        {
            // Counter items are added to ItemManager's static counts and then refreshed with
            // false. Coin and DanB go through GoldInapp with the gift-code collection source.
            ItemManager.numPower += set1.B;
            Singleton<ItemManager>.Instance.UpdateNumPower(false);
        }
        if (set1.DanB != 0)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(set1.DanB, CollectCrystal.GiftCode);
        }
        if (set1.DanP != 0)
        {
            ItemManager.numSuper += set1.DanP;
            Singleton<ItemManager>.Instance.UpdateNumSuper(false);
        }
        if (set1.Heart != 0)
        {
            ItemManager.numLife += set1.Heart;
            Singleton<ItemManager>.Instance.UpdateNumLife(false);
        }
        if (set1.Bomb != 0)
        {
            ItemManager.numBoom += set1.Bomb;
            Singleton<ItemManager>.Instance.UpdateNumBoom(false);
        }
        if (set1.Shield != 0)
        {
            ItemManager.numShield += set1.Shield;
            Singleton<ItemManager>.Instance.UpdateNumShield(false);
        }
        if (set1.SungDo != 0)
        {

            // Each weapon field unlocks one ship by writing 1 under the key that
            // UpgradeWP.GetSpaceShipPrefsNew returns for slots 1 to 10. An amount above 1 still
            // unlocks only that one slot.
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(1), 1);
        }
        if (set1.SungXanh != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(2), 1);
        }
        if (set1.SungVang != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(3), 1);
        }
        if (set1.SungDuoi != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(4), 1);
        }
        if (set1.SungLaser != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(5), 1);
        }
        if (set1.SungLan != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(6), 1);
        }
        if (set1.SungXuyen != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(7), 1);
        }
        if (set1.SungHaiTac != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(8), 1);
        }
        if (set1.SungHuyDiet != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(9), 1);
        }
        if (set1.Sung10 != 0)
        {
            DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(10), 1);
        }
        // Pieces and both chest types are added by their full amount through ItemManager.
        if (set1.pice != 0)
        {
            Singleton<ItemManager>.Instance.AddPiece(set1.pice);
        }
        if (set1.normalChest != 0)
        {
            Singleton<ItemManager>.Instance.AddNormalChest(set1.normalChest);
        }
        if(set1.epicChest != 0)
        {
            Singleton<ItemManager>.Instance.AddEpicChest(set1.epicChest);
        }
    }
}
