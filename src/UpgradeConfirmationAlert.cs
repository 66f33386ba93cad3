using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Yes/No prompt for buying a candy pack or an upgrade. Call SetUpgradeItemToDisplay before setting
/// Display to true, then poll Update and read ClickedButton after it returns true.
/// </summary>
public class UpgradeConfirmationAlert
{

    public enum ButtonType
    {
        NONE,
        YES,
        NO,
    }

    private gtSprite m_bg;

    private List<gtSprite> m_upgradeItemIconList;
    private List<string> m_upgradeItemTitleList;
    private int m_depth;

    // for the confirmation text
    private DynamicText m_confirmationTitleText;
    private DynamicText m_confirmationInfoDynamicText;
    private string m_confirmationInfo;

    private bool m_shown;

    // the yes or no
    private Button m_butYes;
    private Button m_butNo; 

    // we need to know the type of item we are upgrading or purchasing
    private UpgradeItemType m_itemType;

    // the store, so we can call into it to perform the actual tasks
    private StoreManager m_storeManager;
    private StoreScreen m_storeScreen;

    // the key to used for the title
    private string m_titleKeyToUse;

    // the key you want to use for the dynamic text message being displayed
    private string m_msgKeyToUse;

    //  the extra text after the msgKeyToUse
    private string m_economyToDisplay;

    // used to determine what was clicked
    private UpgradeConfirmationAlert.ButtonType m_buttonClickedType;



    public UpgradeConfirmationAlert( StoreManager storeManager, StoreScreen storeScreen )
    {
        m_storeManager = storeManager;
        m_storeScreen = storeScreen;
        m_depth = 120;
        Init();
    }

    private void Init()
    {
        m_bg = gtSpriteManager.AddSprite(0, "ui/Dialog/dialog_box", m_depth);
        m_bg.SetScale(1.3f, 1.2f);
        m_bg.SetPos(480f, 320f);

        // we need our two dynamic text items
        m_confirmationTitleText = new DynamicText(FontName.HUD_FONT, Color.green);
        m_confirmationInfoDynamicText = new DynamicText(FontName.HELP_FONT, Color.white);    
 

        // 1/255 converts 0-255 channel values to Unity's 0-1 range; for example 236 * (1/255) is
        // about 0.925.
        float invColor = GameConstants.COLOR_MULTIPLIER;
        Color fontColorToUse = new Color(76f*invColor, 236f*invColor, 255f*invColor);
        m_butYes = new Button(GameTextManager.GetLocalizedString("yes"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                              355f, 184f,
                              FontName.BUTTON_FONT, fontColorToUse);

        m_butNo = new Button(GameTextManager.GetLocalizedString("no"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1,
                                    600f, 184f,
                                    FontName.BUTTON_FONT, fontColorToUse);
        m_butYes.SetDepth(m_depth +1);
        m_butNo.SetDepth(m_depth + 1);
        m_butYes.SetRotation(-5f);
        m_butNo.SetRotation(-5f);

        // now create our list
        m_upgradeItemIconList = new List<gtSprite>();
        m_upgradeItemTitleList = new List<string>();

        LoadUpgradeItemRelated();

        m_titleKeyToUse = string.Empty;
        m_msgKeyToUse = string.Empty;
        m_economyToDisplay = string.Empty;
    }

    private void LoadUpgradeItemRelated()
    {
        string iconInfo = string.Empty, titleInfo = string.Empty;
        UpgradeItemType upgradeType = UpgradeItemType.NONE;

        // we go through our existing upgrades
        for (int i = 1; i <= 20; i++)
        {
            // get our item type
            upgradeType = (UpgradeItemType)i;

            iconInfo = GetUpgradeItemInfo(upgradeType, true, false);
            titleInfo = GetUpgradeItemInfo(upgradeType, false, true);

            // create our sprite and position it
            gtSprite spriteToUse = gtSpriteManager.AddSprite(0, iconInfo, m_depth+1);
            spriteToUse.SetPos(190f, 390f);
            spriteToUse.hidden = true;
            m_upgradeItemIconList.Add(spriteToUse);

            // add the title info
            m_upgradeItemTitleList.Add(titleInfo);           
        }
    }

    public bool Update()
    {
        bool returnVal = false;

        // update the info we want to show
        string titleText = string.Empty;
        string messageText = string.Empty;

        // if we are active, and we have some valid item type
        if (m_shown && m_itemType != UpgradeItemType.NONE)
        {
            // for our title and info, we need to know what is actually being upgraded
            titleText = m_upgradeItemTitleList[(int)m_itemType - 1];

            // we now get our message based on what was passed in
            messageText = GameTextManager.GetLocalizedString(m_msgKeyToUse) + m_economyToDisplay;

            // see if yes was pressed
            if (m_butYes.Update())
            {
                // Hiding clears the text through Show, and the empty keys below stop the Write
                // calls after this branch from drawing the message again.
                this.Display = false;
                titleText = string.Empty;
                messageText = string.Empty;
                m_buttonClickedType = ButtonType.YES;

                returnVal = true;
            }
                // see if the user clicked no
            else if (m_butNo.Update() ||
                     Input.GetKeyUp(KeyCode.Escape))
            {
                this.Display = false;
                titleText = string.Empty;
                messageText = string.Empty;
                m_buttonClickedType = ButtonType.NO;

                returnVal = true;
            }
        }


        // update both of our texts
        m_confirmationTitleText.Write(titleText, 480f, 410f,
                                      m_depth + 1, gtTextAlignment.Center, 1.0f);
        m_confirmationInfoDynamicText.Write(messageText, 480f, 320f,
                                            m_depth + 1, gtTextAlignment.Center, 1.0f);

        return returnVal;
    }

    private void Show(bool show)
    {
        m_shown = show;
        m_bg.hidden = !show;
        m_confirmationInfoDynamicText.Show(show);
        m_butYes.SetHidden(!show, true);
        m_butNo.SetHidden(!show, true);

        // The title is written empty at x 360 but Update redraws it centred at x 480, so only the
        // Update positions show on screen.
        m_confirmationTitleText.Write(string.Empty, 360f, 390f, m_depth + 1, gtTextAlignment.Center, 1.0f);
        m_confirmationInfoDynamicText.Write(string.Empty, 480f, 340f, m_depth + 1, gtTextAlignment.Center, 1.0f);
        foreach (gtSprite spriteToHide in m_upgradeItemIconList)
        {
            spriteToHide.hidden = true;
        }
    }

    public bool Display
    {
        get { return m_shown; }
        set
        {
            // Show hides every icon, then the selected one is unhidden. Showing with NONE indexes
            // -1 and throws.
            Show(value);
            if (value)
            {
                // we want to show the child item
                m_upgradeItemIconList[(int)m_itemType - 1].hidden = false;
            }
        }
    }

    public void SetUpgradeItemToDisplay(UpgradeItemType type)
    {
        m_itemType = type;

        // determine which key to use
        if (type >= UpgradeItemType.CANDY_PACK_1 && type <= UpgradeItemType.CANDY_PACK_4)
        {
            m_titleKeyToUse = "store_item_confirmation_purchase_title";
            m_msgKeyToUse = "store_item_confirmation_purchase_msg";
            // Candy packs cost real money and show "$" plus the value. Upgrades show the value cut
            // to an int plus the localized candy word; for example 150.0 gives "150 candy?".
            m_economyToDisplay = "$" + UpgradeItem.ECONOMY_VALUES[(int)type] + "?";
        }
        else
        {
            m_titleKeyToUse = "store_item_confirmation_upgrade_title";
            m_msgKeyToUse = "store_item_confirmation_upgrade_msg";
            // ECONOMY_VALUES is indexed by (int)type itself, while the icon and title lists use
            // (int)type - 1.
            m_economyToDisplay = string.Empty + (int)UpgradeItem.ECONOMY_VALUES[(int)type] + " "+ GameTextManager.GetLocalizedString("store_candy")+"?";

        }

        // hide all item icons
        foreach (gtSprite spriteToHide in m_upgradeItemIconList)
        {
            spriteToHide.hidden = true;
        }
    }


    // we need to chang the item based on what was passed in
    private string GetUpgradeItemInfo(UpgradeItemType itemType, bool getIconFile, bool getTitleText)
    {
        string iconFile = "ui/Store/";
        string titleKey = string.Empty;
        string infoKey = string.Empty;
        // A type outside the switch falls back to default_item_icon and its _title key.
        string iconFileName = "default_item_icon";
        string iconOrTextToReturn = string.Empty;

        switch (itemType)
        {
            case UpgradeItemType.CANDY_PACK_1:
                iconFileName = "candy_pack_1";
                break;
            case UpgradeItemType.CANDY_PACK_2:
                iconFileName = "candy_pack_2";
                break;
            case UpgradeItemType.CANDY_PACK_3:
                iconFileName = "candy_pack_3";
                break;
            case UpgradeItemType.CANDY_PACK_4:
                iconFileName = "candy_pack_4";
                break;
            case UpgradeItemType.SUGAR_RUSH_UPGRADE_1:
                iconFileName = "sugar_rush_upgrade_1";
                break;
            case UpgradeItemType.SUGAR_RUSH_UPGRADE_2:
                iconFileName = "sugar_rush_upgrade_2";
                break;
            case UpgradeItemType.MONSTER_COSTUME_UPGRADE_1:
                iconFileName = "monster_costume_upgrade_1";
                break;
            case UpgradeItemType.MONSTER_COSTUME_UPGRADE_2:
                iconFileName = "monster_costume_upgrade_2";
                break;
            case UpgradeItemType.FREEZE_UPGRADE_1:
                iconFileName = "freeze_upgrade_1";
                break;
            case UpgradeItemType.FREEZE_UPGRADE_2:
                iconFileName = "freeze_upgrade_2";
                break;
            case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_1:
                iconFileName = "teleportation_hat_upgrade_1";
                break;
            case UpgradeItemType.TELEPORTATION_HAT_UPGRADE_2:
                iconFileName = "teleportation_hat_upgrade_2";
                break;
            case UpgradeItemType.TIME_STOPPER_UPGRADE_1:
                iconFileName = "time_stopper_upgrade_1";
                break;
            case UpgradeItemType.TIME_STOPPER_UPGRADE_2:
                iconFileName = "time_stopper_upgrade_2";
                break;
            case UpgradeItemType.CANDY_BASKET_UPGRADE_1:
                iconFileName = "candy_basket_upgrade_1";
                break;
            case UpgradeItemType.CANDY_BASKET_UPGRADE_2:
                iconFileName = "candy_basket_upgrade_2";
                break;
            case UpgradeItemType.LIFE_UPGRADE_1:
                iconFileName = "life_upgrade_1";
                break;
            case UpgradeItemType.LIFE_UPGRADE_2:
                iconFileName = "life_upgrade_2";
                break;
            case UpgradeItemType.LIFE_UPGRADE_3:
                iconFileName = "life_upgrade_3";
                break;
            case UpgradeItemType.LIFE_UPGRADE_4:
                iconFileName = "life_upgrade_4";
                break;
        }

        // get our titel and info key
        titleKey = infoKey = iconFileName;

        // add more
        iconFile += iconFileName;
        titleKey += "_title";
        infoKey += "_info";

        // get our text
        string titleText = GameTextManager.GetLocalizedString(titleKey);

        // see what we are looking for
        if (getIconFile)
        {
            iconOrTextToReturn = iconFile;
        }
        else if (getTitleText)
        {
            iconOrTextToReturn = titleText;
        }

        return iconOrTextToReturn;
    }

    public ButtonType ClickedButton
    {
        get { return m_buttonClickedType; }
    }
}
