
/// <summary>
/// Plain record of a shop item's sprite, name, prices and level requirement.
/// </summary>
public class ItemData
{
    public int index;
    public string prefName;
    public string name;
    public int gold;
    public int dia;
    public int limitLevel;
};
