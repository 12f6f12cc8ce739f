/*
 * A lazily created singleton holds the item tables parsed from one JSON resource. LoadData must
 * run before the lists or GetMenuLimitedData are used, because until then they are null. Each
 * table is an array that becomes a List<ItemData>. menuLimited is an object keyed by play-mode
 * name.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MenuLimitedData
{
    public int level;
}

/// <summary>
/// The item tables and unlock levels from Resources/Data/GameData.json, and the promotion server's
/// addresses.
/// </summary>
public class GameDataBase
{
    private static GameDataBase instance;

    public string crossPromotionURL = "http://127.0.0.1:8000/crosspromotion.json";
    public string moreGameURL = "http://127.0.0.1:8000/moregame.json";

    public List<ItemData> rifleDatase;
    public List<ItemData> scopeDatase;
    public List<ItemData> bulletDatase;
    public List<ItemData> armDatase;
    public List<ItemData> helpItemDatase;

    private Dictionary<string, MenuLimitedData> menuLimitedDatas;

    public static GameDataBase GetInstance()
    {
        if (instance == null)
        {
            instance = new GameDataBase();
        }
        return instance;
    }

    public void LoadData()
    {
        // If the resource is missing or is not a TextAsset, the as cast gives null and reading
        // .text throws.
        JsonData data = JsonMapper.ToObject((Resources.Load("Data/GameData") as TextAsset).text);

        rifleDatase = JsonMapper.ToObject<List<ItemData>>(data["rifle"].ToJson());
        scopeDatase = JsonMapper.ToObject<List<ItemData>>(data["scope"].ToJson());
        bulletDatase = JsonMapper.ToObject<List<ItemData>>(data["bullet"].ToJson());
        armDatase = JsonMapper.ToObject<List<ItemData>>(data["arm"].ToJson());
        helpItemDatase = JsonMapper.ToObject<List<ItemData>>(data["helpItem"].ToJson());
        // The keys are enum names such as "Multi_1", and each maps to an object that holds a
        // level.
        menuLimitedDatas = JsonMapper.ToObject<Dictionary<string, MenuLimitedData>>(data["menuLimited"].ToJson());
    }

    public MenuLimitedData GetMenuLimitedData(GamePlayMode gamePlayMode)
    {
        // The lookup uses the enum's name: Multi_2 reads the "Multi_2" entry. A mode missing from
        // the JSON throws KeyNotFoundException.
        return menuLimitedDatas[gamePlayMode.ToString()];
    }
}
