/*
 * Sets up one shop item icon: its sprite, its price or owned label, its level lock and its
 * equipped background. SetItemIcon stores the ItemData and takes the owned and equipped flags from
 * the caller. ResetItemIcon recomputes both flags from Common.mainUserInfo for a tab and reuses
 * the stored itemData, so SetItemIcon must run first. Both methods apply one rule: below the
 * item's limitLevel only the "LV." lock label shows, and otherwise the owned label or the price
 * shows.
 */
using UnityEngine;

public class ItemIconContainer : MonoBehaviour
{
    public ItemData itemData;
    public GameObject selectedLine;
    public GameObject equipmentBG;

    public UISprite itemIconSprite;
    public UISprite kindOfBuySprite;

    public UILabel priceLabel;
    public UILabel ownedLabel;
    public UILabel limitedLevelLabel;

    public void SetItemIcon(ItemData itemData, bool isOwned = false, bool isEquipment = false)
    {
        this.itemData = itemData;

        // Names the object after the item index; for example, index 7 gives "7".
        gameObject.name = itemData.index.ToString();

        itemIconSprite.spriteName = itemData.prefName;

        if (Common.mainUserInfo.level >= itemData.limitLevel)
        {
            ownedLabel.gameObject.SetActive(isOwned);
            priceLabel.gameObject.SetActive(!isOwned);
            limitedLevelLabel.gameObject.SetActive(false);

            if (!isOwned)
            {
                // A nonzero gold price is shown with the coin sprite, and otherwise the dia price
                // is shown with the cash sprite, so the two prices never show together. "#,#"
                // groups thousands, so 12500 becomes "12,500".
                if (itemData.gold != 0)
                {
                    priceLabel.text = itemData.gold.ToString("#,#");
                    priceLabel.GetComponentInChildren<UISprite>().spriteName = "coin";
                }
                else
                {
                    priceLabel.text = itemData.dia.ToString("#,#");
                    priceLabel.GetComponentInChildren<UISprite>().spriteName = "cash";
                }
            }
        }
        else
        {
            ownedLabel.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(false);
            limitedLevelLabel.gameObject.SetActive(true);
            // For example, a limitLevel of 15 shows "LV.15".
            limitedLevelLabel.text = "LV." + itemData.limitLevel.ToString();
        }

        equipmentBG.SetActive(isEquipment);
    }

    /// <summary>
    /// itemIndex must be in range for the chosen tab's arrays in mainUserInfo. Tabs other than
    /// these four leave the icon unowned and unequipped.
    /// </summary>
    public void ResetItemIcon(MainMenuTab mainMenuTab, int itemIndex)
    {
        bool isOwned = false;
        bool isEquipment = false;

        if (mainMenuTab == MainMenuTab.Rifle)
        {
            // A durability of -1 marks an unowned rifle, so a durability of 0 still counts as
            // owned. The bullet counts below follow the same -1 rule.
            if (Common.mainUserInfo.riffleDurability[itemIndex] > -1)
            {
                isOwned = true;
            }
            if (Common.mainUserInfo.currentRiffleIndex == itemIndex)
            {
                isEquipment = true;
            }
        }
        else if (mainMenuTab == MainMenuTab.Bullet)
        {
            if (Common.mainUserInfo.bulletCount[itemIndex] > -1)
            {
                isOwned = true;
            }
            if (Common.mainUserInfo.currentBulletIndex == itemIndex)
            {
                isEquipment = true;
            }
        }
        else if (mainMenuTab == MainMenuTab.Sights)
        {
            // Sights and gear ownership are stored as plain flags rather than counts.
            if (Common.mainUserInfo.scope[itemIndex])
            {
                isOwned = true;
            }
            if (Common.mainUserInfo.currentScopeIndex == itemIndex)
            {
                isEquipment = true;
            }
        }
        else if (mainMenuTab == MainMenuTab.Gear)
        {
            if (Common.mainUserInfo.arm[itemIndex])
            {
                isOwned = true;
            }
            if (Common.mainUserInfo.currentArmIndex == itemIndex)
            {
                isEquipment = true;
            }
        }

        // Applies the same level, owned and price display as SetItemIcon, driven by the recomputed
        // flags.
        if (Common.mainUserInfo.level >= itemData.limitLevel)
        {
            ownedLabel.gameObject.SetActive(isOwned);
            priceLabel.gameObject.SetActive(!isOwned);
            limitedLevelLabel.gameObject.SetActive(false);

            if (!isOwned)
            {
                if (itemData.gold != 0)
                {
                    priceLabel.text = itemData.gold.ToString("#,#");
                    priceLabel.GetComponentInChildren<UISprite>().spriteName = "coin";
                }
                else
                {
                    priceLabel.text = itemData.dia.ToString("#,#");
                    priceLabel.GetComponentInChildren<UISprite>().spriteName = "cash";
                }
            }
        }
        else
        {
            ownedLabel.gameObject.SetActive(false);
            priceLabel.gameObject.SetActive(false);
            limitedLevelLabel.gameObject.SetActive(true);
            limitedLevelLabel.text = "LV." + itemData.limitLevel.ToString();
        }

        equipmentBG.SetActive(isEquipment);
    }
}
