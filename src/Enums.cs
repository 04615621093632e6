/// <summary>
/// The four weapons, in the order the bullet caches and the weapon catalogue use.
/// </summary>
public enum BulletType
{
    Spear,
    Bow,
    Hammer,
    Knife
}

/// <summary>
/// The five levels of a weapon (GlobalInfo.MaxLevel).
/// </summary>
public enum ELevel
{
    Level1,
    Level2,
    Level3,
    Level4,
    Level5
}

public enum DailyRewardType
{
    Coin,
    Diamond
}

/// <summary>
/// The four promo packs; the value is the index into PromoPack.Group and GameData.PromoPackInfors.
/// </summary>
public enum PromoPackType
{
    Starter,
    Hero,
    Ultimate,
    AllWeapons
}

public enum TutorialState
{
    MoveRight,
    MoveLeft
}
