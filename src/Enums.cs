public enum GamePlayMode
{
    Multi_1,
    Multi_2,
    Multi_3
}

public enum MainMenuTab
{
    Rifle,
    Bullet,
    Sights,
    Gear
}

/// <summary>
/// Size is last and stands for no menu.
/// </summary>
public enum MainLobbyMenu
{
    ItemShop,
    Multi,
    Size
}
