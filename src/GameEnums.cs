/// <summary>
/// Game-wide enumerations for states, item categories, currencies, modifiers, skills, spawning and
/// UI display modes. Every member has an explicit number, so reordering members does not change
/// their integer values.
/// </summary>
public enum BgElementType
{
    METEOR = 0,
    PLANET = 1,
    OTHER = 2
}

public enum BossState
{
    WAIT = -1,
    ENTER_BATTLE = 0,
    IDLE = 1,
    PATROL = 2,
    ATTACK = 3,
    LEAVE_BATTLE = 4,
    DESTROYED = 5,
    PAUSED = 6
}

/// <summary>
/// No member is 0 and INVALID is -1, so default(Category) matches no named value.
/// </summary>
public enum Category
{
    INVALID = -1,
    MODIFIER = 1,
    MODIFIER_UPGRADE = 2,
    SUIT = 3,
    JETPACK_TRAIL = 4,
    HAT = 5,
    CAPE = 6,
    FLAG = 7,
    COIN = 8,
    GEM = 9
}

/// <summary>
/// As with Category, no member is 0, so an unset field of this type holds no named value.
/// </summary>
public enum CurrencyType
{
    INVALID = -1,
    COIN = 1,
    GEM = 2,
    DOLLAR = 3
}

public enum EntityEventType
{
    ACQUIRED_COLLECTIBLE = 0,
    DESTROYED_OBSTACLE = 1,
    COLLIDED_OBSTACLE = 2,
    EVADED_OBSTACLE = 3
}

[System.Serializable]
public enum ExhaustType
{
    NORMAL = 0,
    NITRO = 1,
    HYPER_SPEED = 2
}

public enum GameState
{
    SPLASH = 0,
    LOADING = 1,
    MENU = 2,
    PLAYING = 3,
    PAUSED = 4,
    COMPLETE = 5
}

public enum ModifierType
{
    MAGNET = 0,
    FREEZE = 1,
    SPEED = 2,
    WORMHOLE = 3,
    MISSILES = 4,
    UNLIMITED_BOOST = 5,
    ENERGY = 6,
    HEALTH = 7,
    CONTROL_FLIP = 8,
    INVINCIBILITY = 9,
    COIN_MULTIPLIER = 10,
    NO_OBSTACLES = 11,
    EMP = 12,
    EXTRA_LIFE = 13,
    /// <summary>
    /// NONE is -1 and declared last; its position does not affect the other values, which run from
    /// 0 to 13.
    /// </summary>
    NONE = -1
}

public enum SkillType
{
    TIME_WARP = 0,
    PHASE = 1,
    SHRINK = 2,
    LASER_GUN = 3,
    SHIELD = 4,
    CLUSTER_MISSILE = 5,
    HEALING_DRONE = 6,
    MIDAS_TOUCH = 7
}

public enum SkillUpgradeType
{
    DURATION = 0,
    ENERGY_CONSUMPTION = 1,
    COOLDOWN_REDUCTION = 2
}

[System.Serializable]
public enum SpawnCategory
{
    COIN = 0,
    OBSTACLE = 1,
    MYSTERY_BOX = 2,
    WORMHOLE = 3,
    BOSS = 4
}

public enum UIShowType
{
    CLOSE_PREVIOUS_UI = 0,
    CLOSE_ALL_UI = 1,
    HIDE_PREVIOUS_UI = 2,
    HIDE_ALL_UI = 3,
    OVERLAY = 4
}
