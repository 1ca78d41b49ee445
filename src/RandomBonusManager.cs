/*
 * Picks a bonus ship by weighted random draw. GetSortedOwnedShipList lists the highest unlocked
 * ship first and then every lower ship, with weights from a table chosen by game mode and drop
 * count. Locked ships hand their weight on to the ships below them, and the owned ones plus the
 * top ship form the pool, whose weights are summed into mTotalPercent and drawn from. The draw
 * yields NoThing when it hits currentShip or a ship at its drop cap, and a successful drop moves
 * later draws in mode 0 or PVP to the next table.
 */
using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;

public class RandomBonusManager
{
    /// <summary>
    /// Weights per ship index 0–9 (ship id minus one): the first table falls from 100 to 30 for
    /// higher ids, the second falls to 70, the third rises to 120 and the last rises to 170.
    /// </summary>
    private static float[] randomShipPercentages1 = { 100, 100, 100, 90, 80, 70, 60, 50, 40, 30 };
    private static float[] randomShipPercentages2 = { 100, 100, 100, 100, 90, 90, 90, 80, 80, 70 };
    private static float[] randomShipPercentages3 = { 100, 100, 100, 100, 100, 110, 110, 120, 120, 120 };
    private static float[] randomShipPercentages = { 100, 100, 100, 110, 120, 130, 140, 150, 160, 170 };
    
    private float mTotalPercent;
    /// <summary>
    /// Indexed by ship id minus one, with 1 meaning unlocked; at least 10 entries are read.
    /// </summary>
    public List<int>      mUnlockedShips   = new List<int>();
    public List<BonusShipInfo> mSortedShipList  = new List<BonusShipInfo>();
    public List<BonusShipInfo> mOwnedShipList  = new List<BonusShipInfo>();

    public RandomBonusManager(List<int> unlockedShips)
    {
        mUnlockedShips = unlockedShips;
    }

    /// <summary>
    /// The steps run in order because each fills a list or total that the next reads. mTotalPercent
    /// and mOwnedShipList are reset on each call, so calls on the same instance start from empty
    /// totals.
    /// </summary>
    public ShipType GetRandomShip(int currentShip)
    {
        mSortedShipList = GetSortedOwnedShipList();
        mOwnedShipList = new List<BonusShipInfo>();

        var totalNotOwnedShipPercent =  GetTotalNotOwnedShipPercent(ref mOwnedShipList);

        RecalculateOwnedShipsPercentage(ref mOwnedShipList, totalNotOwnedShipPercent, currentShip);
        RemoveCurrentShipPercent(ref mOwnedShipList, currentShip);
        LimitPercentSpaceShip(ref mOwnedShipList);
        int randomShip = RandomShip();
        if (randomShip == currentShip)
        {
            return ShipType.NoThing;
        }

        return CheckTwoTimeDropSpaceShip(randomShip);
    }

    private ShipType CheckTwoTimeDropSpaceShip(int _index)
    {
        // Drop cap per ship: the config's bonusShipLimitMax if a config is loaded, else 5, and
        // never below 2.
        int ConfigDrop = 5;
        if (ABIPlugins.Singleton<CrossAdsManager>.Instance.Config != null)
        {
            ConfigDrop = ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.bonusShipLimitMax;
        }    
        if (ConfigDrop < 2)
        {
            ConfigDrop = 2;
        }    
        if (GAMESTATE.turnDropSpaceShip[_index - 1] >= ConfigDrop)
        {
            return ShipType.NoThing;    
        }    
        
        // Only the table counter rises here; turnDropSpaceShip is not changed by this class.
        GAMESTATE.turnPercentDropSpaceShip = GAMESTATE.turnPercentDropSpaceShip + 1;
        return (ShipType)_index;   
    }

    private List<BonusShipInfo> GetSortedOwnedShipList()
    {
        List <BonusShipInfo> listOwnedShip = new List<BonusShipInfo>();
        bool first = true;
        for (var i = 10; i >= 1; i--)
        {
            if (first)
            {
                // Ids above the highest unlocked ship are left out. That top ship alone gets its
                // weight scaled by percentLuckyShip, with the cast applying to the table weight
                // before the multiply.
                if (mUnlockedShips[i-1] == 1)
                {
                    BonusShipInfo bonusShipInfo = new BonusShipInfo();
                    bonusShipInfo.id = i;
                    bonusShipInfo.percentBonus = (int)GetShipPercentConfig(i-1) * GAMESTATE.percentLuckyShip;
                    bonusShipInfo.isOwned = true;
                    listOwnedShip.Add(bonusShipInfo);
                    
                    first = false;
                }
            }
            else
            {
                BonusShipInfo bonusShipInfo = new BonusShipInfo();
                bonusShipInfo.id = i;
                bonusShipInfo.percentBonus = GetShipPercentConfig(i-1);
                bonusShipInfo.isOwned = mUnlockedShips[i-1] == 1;
            
                listOwnedShip.Add(bonusShipInfo);    
            }
        }

        return listOwnedShip;
    }

    private float GetShipPercentConfig(int shipIndex)
    {
        // Mode 0 and PVP step through the three tables by GAMESTATE.turnPercentDropSpaceShip (0,
        // 1, 2, then the last); every other mode uses the last table.
        if ((int)GameManager.Instance.GetGameMode() == 0 || GameManager.Instance.GetGameMode() == GamePlayMode.PVP)
        {
            if (GAMESTATE.turnPercentDropSpaceShip == 0)
            {
                return randomShipPercentages1[shipIndex];
            }
            else if(GAMESTATE.turnPercentDropSpaceShip == 1)
            {
                return randomShipPercentages2[shipIndex];
            }
            else if(GAMESTATE.turnPercentDropSpaceShip == 2)
            {
                return randomShipPercentages3[shipIndex];
            }
            else
            {
                return randomShipPercentages[shipIndex];
            }
        }
        else
        {
            return randomShipPercentages[shipIndex];
        }
    }

    private float GetTotalNotOwnedShipPercent(ref List<BonusShipInfo> ownedShipList)
    {
        float totalNotOwnedPercent = 0;
        var numberShip = mSortedShipList.Count;
        
        for (int i = 1; i <= numberShip; i++)
        {
            // A locked ship's weight is shared equally among all entries after it. Example with
            // the last table, percentLuckyShip 1 and ids 1, 2, 3 and 5 unlocked: the list is 5
            // (120), 4 (110), 3, 2, 1 (100 each), and 110/3 ≈ 36.67 goes to each of 3, 2 and 1,
            // giving 136.67 each. For the last entry the inner loop is empty, so its divisor of 0
            // is never used.
            if (!mSortedShipList[i-1].isOwned)
            {
                for (int j = i; j < numberShip; j++)
                {
                    mSortedShipList[j].percentBonus =  mSortedShipList[j].percentBonus + mSortedShipList[i-1].percentBonus/(numberShip - i);
                }
            }
        }
        
        for (int i = 1; i <= numberShip; i++)
        {
            // The top ship at position 1 is skipped here and appended last by
            // RecalculateOwnedShipsPercentage.
            if (mSortedShipList[i-1].isOwned && i != 1)
            {
                ownedShipList.Add(mSortedShipList[i-1]);
            }
        }
            
        return totalNotOwnedPercent;
    }

    private void RecalculateOwnedShipsPercentage(ref List<BonusShipInfo> ownedShipList, float totalNotOwnedShipPercent, int currentShip)
    {
        for (int i = 0; i < ownedShipList.Count; i++)
        {
        }
        
        ownedShipList.Add(mSortedShipList[0]);
    }

    private void RemoveCurrentShipPercent(ref List<BonusShipInfo> ownedShipList, int currentShip)
    {
        // In the example, the pool 3, 2, 1, 5 sums to 3 × 136.67 + 120 = 530.
        mTotalPercent = 0;
        for (int i = 0; i < ownedShipList.Count; i++)
        {
            mTotalPercent += ownedShipList[i].percentBonus;
        }
    }

    private void LimitPercentSpaceShip(ref List<BonusShipInfo> ownedShipList)
    {
        for (int i = 0; i < ownedShipList.Count; i++)
        {
            // Each entry's share of 100, e.g. 120/530 × 100 ≈ 22.6 for ship 5.
            ownedShipList[i].percent = ownedShipList[i].percentBonus / mTotalPercent * 100;
        }
    }

    private float GetTotalPercentFromStartToIndex(int index)
    {
        float percent = 0;
        if (index != 0)
        {
            for (int i = 0; i < index; i++)
            {
                percent += mOwnedShipList[i].percentBonus;
            }
        }

        return percent;
    }

    private int RandomShip()
    {
        int shipID = -1;
        
        // The float Range includes both ends. Cumulative bounds in the example are 136.67, 273.33,
        // 410 and 530, so a draw of 450 lands on ship 5. On an exact bound the later ship wins,
        // and with an empty pool the result is -1.
        float random = UnityEngine.Random.Range(1, mTotalPercent - 1);
        for (int i = 1; i <= mOwnedShipList.Count; i++)
        {
            if (random >= GetTotalPercentFromStartToIndex(i-1) && random <= GetTotalPercentFromStartToIndex(i))
            {
                shipID = mOwnedShipList[i-1].id;
            }
        }

        return shipID;
    }
}
