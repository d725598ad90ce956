/*
 * Inventory record for one item: the ID is fixed at construction, count and consumed count can
 * change, and auto-use comes from the item's parameters.
 */
using Protocol;

public class ssItemInfo
{
    public bool bAutoUse;

    //non-modifiable
    IntCrypto _ID = new IntCrypto();
    public uint ID
    {
        get { return (uint)_ID.Value; }
    }

    //modifiable
    IntCrypto _Count = new IntCrypto();
    public int Count
    {
        get { return _Count.Value; }
        set { _Count.Value = value; }
    }

    //modifiable
    IntCrypto _ConsumeCount = new IntCrypto();
    public int ConsumeCount
    {
        get { return _ConsumeCount.Value; }
        set { _ConsumeCount.Value = value; }
    }

    public ssItemInfo(uint inID)
    {         
        _ID.Value = (int)inID;

        // Auto-use is on only when the item's consume type is 1.
        bAutoUse = ssPlayerProfile.Instance.GetItemParam(inID).iConsumeType == 1; 
    }

}//public class ssItemInfo
