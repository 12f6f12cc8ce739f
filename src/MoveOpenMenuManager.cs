/*
 * Detects when the player's level exactly equals an unlock level for a multiplayer mode or a shop
 * item, and remembers which lobby menu that unlock belongs to. On request it publishes that menu
 * in moveMainLobbyMenu and confirms the result through Common.InGmaeManager. Callers run
 * Initialize once, then CheckOpenMenu or CheckOpenItem, and if the check returns true, the
 * matching OnMove method. Each check first resets moveMainLobbyMenu to MainLobbyMenu.Size.
 */
using UnityEngine;

public class MoveOpenMenuManager : MonoBehaviour
{
    private static MoveOpenMenuManager _instance;

    /// <summary>
    /// Target menu that is public to other code; it holds MainLobbyMenu.Size until an OnMove call
    /// copies a pending menu into it.
    /// </summary>
    public MainLobbyMenu moveMainLobbyMenu;
    /// <summary>
    /// Pending targets set by the two checks and published only by their OnMove methods.
    /// </summary>
    private MainLobbyMenu mainLobbyMenu;
    private MainLobbyMenu itemOpenMainLobbyMenu;


    public MenuLimitedData rushModeLimitedData;
    public MenuLimitedData crazyModeLimitedData;
    public MenuLimitedData multi_1_LimitedData;
    public MenuLimitedData multi_2_LimitedData;
    public MenuLimitedData multi_3_LimitedData;

    public static MoveOpenMenuManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(MoveOpenMenuManager)) as MoveOpenMenuManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "MoveOpenMenuManager";
                    _instance = obj.AddComponent(typeof(MoveOpenMenuManager)) as MoveOpenMenuManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Must run before CheckOpenMenu, which reads the three multi limits loaded here.
    /// </summary>
    public void Initialize()
    {
        moveMainLobbyMenu = MainLobbyMenu.Size;

        mainLobbyMenu = MainLobbyMenu.Size;
        itemOpenMainLobbyMenu = MainLobbyMenu.Size;

        multi_1_LimitedData = GameDataBase.GetInstance().GetMenuLimitedData(GamePlayMode.Multi_1);
        multi_2_LimitedData = GameDataBase.GetInstance().GetMenuLimitedData(GamePlayMode.Multi_2);
        multi_3_LimitedData = GameDataBase.GetInstance().GetMenuLimitedData(GamePlayMode.Multi_3);
    }

    public bool CheckOpenMenu()
    {
        bool isMove = false;

        moveMainLobbyMenu = MainLobbyMenu.Size;
        mainLobbyMenu = MainLobbyMenu.Size;

        // Exact equality means the check fires only at the unlock level itself; e.g. a limit of 5
        // matches at level 5 but not at 6. All three modes lead to the same Multi menu.
        if (multi_1_LimitedData.level == Common.mainUserInfo.level)
        {
            isMove = true;
            mainLobbyMenu = MainLobbyMenu.Multi;
        }
        else if (multi_2_LimitedData.level == Common.mainUserInfo.level)
        {
            isMove = true;
            mainLobbyMenu = MainLobbyMenu.Multi;
        }
        else
        {
            if (multi_3_LimitedData.level == Common.mainUserInfo.level)
            {
                isMove = true;
                mainLobbyMenu = MainLobbyMenu.Multi;
            }
        }

        return isMove;
    }

    /// <summary>
    /// Checks rifles, scopes, bullets, arms and help items in that order, and returns on the first
    /// item whose limitLevel equals the player's level; mainLobbyMenu is left untouched.
    /// </summary>
    public bool CheckOpenItem()
    {
        moveMainLobbyMenu = MainLobbyMenu.Size;
        itemOpenMainLobbyMenu = MainLobbyMenu.Size;


        for (int idx = 0; idx < GameDataBase.GetInstance().rifleDatase.Count; idx++)
        {
            if (GameDataBase.GetInstance().rifleDatase[idx].limitLevel == Common.mainUserInfo.level)
            {
                itemOpenMainLobbyMenu = MainLobbyMenu.ItemShop;
                return true;
            }
        }

        for (int idx = 0; idx < GameDataBase.GetInstance().scopeDatase.Count; idx++)
        {
            if (GameDataBase.GetInstance().scopeDatase[idx].limitLevel == Common.mainUserInfo.level)
            {
                itemOpenMainLobbyMenu = MainLobbyMenu.ItemShop;
                return true;
            }
        }

        for (int idx = 0; idx < GameDataBase.GetInstance().bulletDatase.Count; idx++)
        {
            if (GameDataBase.GetInstance().bulletDatase[idx].limitLevel == Common.mainUserInfo.level)
            {
                itemOpenMainLobbyMenu = MainLobbyMenu.ItemShop;
                return true;
            }
        }

        for (int idx = 0; idx < GameDataBase.GetInstance().armDatase.Count; idx++)
        {
            if (GameDataBase.GetInstance().armDatase[idx].limitLevel == Common.mainUserInfo.level)
            {
                itemOpenMainLobbyMenu = MainLobbyMenu.ItemShop;
                return true;
            }
        }

        for (int idx = 0; idx < GameDataBase.GetInstance().helpItemDatase.Count; idx++)
        {
            if (GameDataBase.GetInstance().helpItemDatase[idx].limitLevel == Common.mainUserInfo.level)
            {
                itemOpenMainLobbyMenu = MainLobbyMenu.ItemShop;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// After a false CheckOpenMenu this publishes MainLobbyMenu.Size, because the check reset
    /// mainLobbyMenu.
    /// </summary>
    public void OnMoveMenu()
    {
        moveMainLobbyMenu = mainLobbyMenu;
        Common.InGmaeManager.OnResultConfirm();
    }

    /// <summary>
    /// Same as OnMoveMenu, but for the item-shop target set by CheckOpenItem.
    /// </summary>
    public void OnMoveItemOpenMenu()
    {
        moveMainLobbyMenu = itemOpenMainLobbyMenu;
        Common.InGmaeManager.OnResultConfirm();
    }
}
