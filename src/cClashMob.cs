/*
 * Reads a clash mob from its text description: the base fields first, then the description, the
 * title, a coin reward and a type name. The reward defaults to 1000 when it is missing or not
 * positive. The type name is matched against the enum values before NONE.
 */
using UnityEngine;
using System;

public class cClashMob : I2ClashMob
{
    public eClashMobType Type = eClashMobType.PAINT_AMOUNT;
    public string Description;
    public cClashMob()
    {
        
    }
    public override void Deserialize(string Desc)
    {
        base.Deserialize(Desc);

        Tools.ParseKey_String(Desc, "Description", ref Description, 0, "=()'");
        Tools.ParseKey_String(Desc, "Title", ref Title, 0, "=()'");
        Tools.ParseKey_Int(Desc, "Reward", ref NumRewardCoins);
        if (NumRewardCoins <= 0)
            NumRewardCoins = 1000;

        string MobType = string.Empty;
        Tools.ParseKey_String(Desc, "Type", ref MobType, 0, "=,()");
        // If the name matches none of the enum values before NONE, Type stays PAINT_AMOUNT.
        Type = eClashMobType.PAINT_AMOUNT;
        for (int i = 0; i < (int)eClashMobType.NONE; ++i)
        {
            if (MobType == ((eClashMobType)i).ToString())
            {
                Type = (eClashMobType)i;
                break;
            }
        }
    }
}
