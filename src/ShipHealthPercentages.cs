/*
 * Holds six armor and shield values for a ship's sides; ToString reports only the four armor
 * values.
 */
using UnityEngine;

public struct ShipHealthPercentages
{
    public float armorfront;
    public float armorrear;
    public float armorleft;
    public float armorright;
    public float shieldfront;
    public float shieldrear;

    public override string ToString()
    {
        return "afront " + armorfront.ToString() + "arear" + armorrear.ToString() + "aleft" + armorleft.ToString() + "aright " + armorright.ToString();
    }
}
