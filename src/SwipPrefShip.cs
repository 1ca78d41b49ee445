/*
 * One-time migration of stored ship and skin ownership, guarded by the PlayerPrefs key
 * "FirstSwipShip". It swaps ships 4 and 5 along with their power and power-limit values, and moves
 * skins of ships 7 and 1 up an index. All of this goes through DecodeData keys built from
 * GAMESTATE and UpgradeWP values, and each private helper reads or writes only those keys.
 */
using UnityEngine;
public class SwipPrefShip : MonoBehaviour {
    public void CheckSwipShip()
    {
        if (PlayerPrefs.GetInt("FirstSwipShip", 0) == 0)
        {
            // The flag is written before the changes, so the migration is attempted only once even
            // if a later step throws.
            PlayerPrefs.SetInt("FirstSwipShip", 1);
            bool isOwned4 = IsOwnedShip(4);
            bool isOwned5 = IsOwnedShip(5);
            if (isOwned4 && !isOwned5)
            {
                // Only ship 4 is owned, so its power and limit move to ship 5 and ship 4 is
                // cleared. The values are read before SetShip zeroes them; doing it the other way
                // round would move zeros.
                int power = PowerShip(4);
                int limitPower = LimitPowerShip(4);
                SetShip(4, false, 0, 0);
                SetShip(5, true, power, limitPower);
            }
            else if (isOwned5 && !isOwned4)
            {
                // Mirror case: only ship 5 is owned, so it moves to ship 4, and an owned ship 5
                // skin 1 becomes ship 4 skin 2.
                int power = PowerShip(5);
                int limitPower = LimitPowerShip(5);
                SetShip(5, false, 0, 0);
                SetShip(4, true, power, limitPower);
                if (IsOwnedShin(5, 1))
                {
                    SetOwnedSkin(5, 1, false);
                    SetOwnedSkin(4, 2, true);
                }
            }
            else if (isOwned5)
            {

                // This is reached only when both ships are owned, because the one-sided cases are
                // handled above. Both stay owned and their power and limit values swap.
                if (isOwned4)
                {
                    int power4 = PowerShip(4);
                    int limitPower4 = LimitPowerShip(4);
                    int power5 = PowerShip(5);
                    int limitPower5 = LimitPowerShip(5);
                    SetShip(4, true, power5, limitPower5);
                    SetShip(5, true, power4, limitPower4);
                }
            }

            if (IsOwnedShin(7, 1))
            {
                SetOwnedSkin(7, 1, false);
                SetOwnedSkin(7, 2, true);
            }

            // Ship 1 skins shift up: only skin 1 becomes skin 2, only skin 2 becomes skin 3, and
            // both give skins 2 and 3 with skin 1 cleared. If neither is owned, nothing changes.
            bool isOwnedShin1 = IsOwnedShin(1, 1);
            bool isOwnedShin2 = IsOwnedShin(1, 2);
            if (isOwnedShin1 && !isOwnedShin2)
            {
                SetOwnedSkin(1, 1, false);
                SetOwnedSkin(1, 2, true);
            }
            else if (isOwnedShin2 && !isOwnedShin1)
            {
                SetOwnedSkin(1, 2, false);
                SetOwnedSkin(1, 3, true);
            }
            else if (isOwnedShin2)
            {
                if (isOwnedShin1)
                {
                    SetOwnedSkin(1, 1, false);
                    SetOwnedSkin(1, 2, true);
                    SetOwnedSkin(1, 3, true);
                }
            }
        }
    }

    private bool IsOwnedShin(int shipType, int skinIndex)
    {
        // A stored value of 1 means owned; a missing key reads as 0.
        int status = DecodeData.Get(GAMESTATE.SKIN + shipType + skinIndex, 0);
        return status == 1;
    }

    private void SetOwnedSkin(int shipType, int skinIndex, bool owned)
    {
        DecodeData.Set(GAMESTATE.SKIN + shipType + skinIndex, owned ? 1 : 0);
    }

    private bool IsOwnedShip(int shipType)
    {
        return DecodeData.Get(UpgradeWP.GetSpaceShipPrefsNew(shipType), 0) == 1;
    }

    private void SetShip(int shipType, bool owned, int power, int limitPower)
    {
        //Ship
        DecodeData.Set(UpgradeWP.GetSpaceShipPrefsNew(shipType), owned ? 1 : 0);
        DecodeData.Set(GAMESTATE.POWER_UP_SHIP + shipType, power);
        DecodeData.Set(GAMESTATE.LIMIT_POWER + shipType, limitPower);
    }

    private int PowerShip(int shipType)
    {
        return DecodeData.Get(GAMESTATE.POWER_UP_SHIP + shipType, 0);
    }

    private int LimitPowerShip(int shipType)
    {
        return DecodeData.Get(GAMESTATE.LIMIT_POWER + shipType, 0);
    }
}
