/*
 * Tests the shop icon and the unlock-notice flow against the loaded item tables and a freshly
 * loaded player. Icon builds an ItemIconContainer with each child object these tests inspect, and
 * AssertShown checks which of the owned label, price, level lock and equipped background are
 * active. The unlock tests set Common.mainUserInfo.level by hand and expect CheckOpenMenu and
 * CheckOpenItem to fire only at their exact level. They then follow the move through the lobby
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests
{
    static ItemIconContainer Icon()
    {
        ItemIconContainer icon = new GameObject().AddComponent<ItemIconContainer>();
        icon.selectedLine = new GameObject();
        icon.equipmentBG = new GameObject();
        icon.itemIconSprite = new GameObject().AddComponent<UISprite>();
        icon.kindOfBuySprite = new GameObject().AddComponent<UISprite>();
        icon.priceLabel = new GameObject().AddComponent<UILabel>();
        // This sprite is a child of the price label, so the tests find it with
        // GetComponentInChildren to check the currency icon.
        new GameObject().AddComponent<UISprite>().transform.parent = icon.priceLabel.transform;
        icon.ownedLabel = new GameObject().AddComponent<UILabel>();
        icon.limitedLevelLabel = new GameObject().AddComponent<UILabel>();
        return icon;
    }

    static void AssertShown(ItemIconContainer icon, bool owned, bool price, bool locked, bool equipped)
    {
        Assert.Equal(owned, icon.ownedLabel.gameObject.activeSelf);
        Assert.Equal(price, icon.priceLabel.gameObject.activeSelf);
        Assert.Equal(locked, icon.limitedLevelLabel.gameObject.activeSelf);
        Assert.Equal(equipped, icon.equipmentBG.activeSelf);
    }

    [Fact]
    public void SetItemIconShowsOwnedPriceOrLock()
    {
        World.Fresh();
        World.LoadPlayer();
        var rifles = GameDataBase.GetInstance().rifleDatase;
        ItemIconContainer icon = Icon();

        // With both flags true, the icon shows owned and equipped, with no price or lock. The
        // object is renamed to the item index, and the sprite is named rifle_ plus that index.
        icon.SetItemIcon(rifles[0], true, true);
        AssertShown(icon, true, false, false, true);
        Assert.Equal("0", icon.gameObject.name);
        Assert.Equal("rifle_0", icon.itemIconSprite.spriteName);

        // With the default flags, the price is shown with a thousands separator and a coin icon.
        // The separator comes from the en-US culture that Fresh sets.
        icon.SetItemIcon(rifles[1]);
        AssertShown(icon, false, true, false, false);
        Assert.Equal("1,500", icon.priceLabel.text);
        Assert.Equal("coin", icon.priceLabel.GetComponentInChildren<UISprite>().spriteName);

        // At level 3, the third rifle is priced in cash.
        Common.mainUserInfo.level = 3;
        icon.SetItemIcon(rifles[2]);
        Assert.Equal("30", icon.priceLabel.text);
        Assert.Equal("cash", icon.priceLabel.GetComponentInChildren<UISprite>().spriteName);

        // The fourth rifle needs level 6, above the player's level 3, so the price is hidden and
        // the lock label shows LV.6.
        icon.SetItemIcon(rifles[3]);
        AssertShown(icon, false, false, true, false);
        Assert.Equal("LV.6", icon.limitedLevelLabel.text);
    }

    [Fact]
    public void ResetItemIconReadsThePlayersItems()
    {
        World.Fresh();
        World.LoadPlayer();
        GameDataBase data = GameDataBase.GetInstance();
        var tabs = new[] { (MainMenuTab.Rifle, data.rifleDatase), (MainMenuTab.Bullet, data.bulletDatase), (MainMenuTab.Sights, data.scopeDatase), (MainMenuTab.Gear, data.armDatase) };
        ItemIconContainer icon = Icon();

        foreach (var (tab, items) in tabs)
        {
            // ResetItemIcon reads ownership from the loaded player, not from the flags passed to
            // SetItemIcon. Item 0 shows as owned and equipped despite the default flags, and item
            // 1 as unowned despite the true flags.
            icon.SetItemIcon(items[0]);
            icon.ResetItemIcon(tab, 0);
            AssertShown(icon, true, false, false, true);

            icon.SetItemIcon(items[1], true, true);
            icon.ResetItemIcon(tab, 1);
            AssertShown(icon, false, true, false, false);
        }
    }

    [Fact]
    public void UnlockIsNoticedOnlyAtTheExactLevel()
    {
        World.Fresh();
        World.LoadPlayer();
        MoveOpenMenuManager.Instance.Initialize();

        // Level 5 is expected to bring a menu unlock but no item unlock, and level 6 the reverse.
        Common.mainUserInfo.level = 5;
        Assert.True(MoveOpenMenuManager.Instance.CheckOpenMenu());
        Common.mainUserInfo.level = 6;
        Assert.False(MoveOpenMenuManager.Instance.CheckOpenMenu());
        Assert.True(MoveOpenMenuManager.Instance.CheckOpenItem());
        Common.mainUserInfo.level = 5;
        Assert.False(MoveOpenMenuManager.Instance.CheckOpenItem());
    }

    [Fact]
    public void MovesToTheUnlockedMenuThroughTheLobby()
    {
        World.Fresh();
        World.LoadPlayer();
        MoveOpenMenuManager menus = MoveOpenMenuManager.Instance;
        menus.Initialize();
        // An InGameManager is added before each move, including another after the lobby has
        // loaded.
        new GameObject().AddComponent<InGameManager>();

        // At level 2, the unlocked menu is Multi, and OnMoveMenu goes through the lobby scene
        // load.
        Common.mainUserInfo.level = 2;
        menus.CheckOpenMenu();
        menus.OnMoveMenu();
        World.RunUntilLobby();
        Assert.Equal("1_Lobby", SceneManager.GetActiveScene().name);
        Assert.Equal(MainLobbyMenu.Multi, menus.moveMainLobbyMenu);

        new GameObject().AddComponent<InGameManager>();
        // The level 3 item unlock targets the item shop. The target is set at once, with no frames
        // run.
        Common.mainUserInfo.level = 3;
        menus.CheckOpenItem();
        menus.OnMoveItemOpenMenu();
        Assert.Equal(MainLobbyMenu.ItemShop, menus.moveMainLobbyMenu);
    }
}
