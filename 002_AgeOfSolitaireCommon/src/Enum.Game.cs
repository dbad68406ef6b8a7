// Game enums (from their call sites) missing from Enum.cs.
public enum UNDO_KIND
{
    CARD,
    APPEARTOBASE,
    BASETOAPPEAR,
    TOP,
    RESULT,
    BOTTOM,
}
/// <summary>
/// Which profile to keep when local and server data differ; NONE while the player has not chosen.
/// </summary>
public enum SELECT_DATA
{
    NONE,
    LOCAL,
    SERVER,
}
public enum ACHIVE_KIND
{
    NEW_GRAPHIC,
    NEW_SOUND_UP,
    GET_ITEM_COUNT,
    ADD_SOLITARE,
    SOLITARE_COMPLETE_3,
    CONTINUOUS_WIN,
    TRAVEL_THE_WORLD,
    AD_WATCH,
    USE_ITEM_COUNT,
    GET_GOLD,
}
/// <summary>
/// Order matches UIBalloonBonus._itemSprNames (HINT, UNDO, SHUFFLE).
/// </summary>
public enum BALLOON_KIND
{
    HINT,
    UNDO,
    SHUFFLE,
}
public enum EVENT_ID
{
    HEART_EVENT = 1,
}
