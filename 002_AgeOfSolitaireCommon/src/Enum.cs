/*
 * Declares the game's shared enumerations: ad placements and networks, ages, analytics events,
 * sound clips and mixer groups, card suits, lines and states, game and result states, pool names
 * and purchase kinds. Most members take implicit values counted from zero in declaration order, so
 * inserting or reordering a member changes the number behind every later name. The only explicit
 * values are in CARD_LINE.NONE, BUTTON_KIND, GAME_RESULT_STATUS.USER_QUIT, INDEX_KIND,
 * PURCHASE_KIND and the two IronSource enums.
 */
using System;

public enum ADCOLONOY_ZONE
{
    FULLBANNER,
    DOUBLE_POINT,
    DAILY_REWARD,
    CARD_DRAW_CHANGE,
    ADS_FREE_POINT,
    BALLOON,
    EVENT_ONEMORE,
}
/// <summary>
/// Declared without an access modifier, so it is internal to its assembly, unlike the public enums
/// around it.
/// </summary>
enum ADS_KIND
{
    UNITY,
	ADCOLONY,
	APPLOVIN,
    ADMOB
}
public enum AGE_KIND
{
    STONE_AGE,
    MIDDLE_AGE,
    INDUSTRIAL_AGE,
    RELAXATION_AGE,
    HALLOWEEN_AGE,
    GLOBAL_AGE,
    CHRISTMAS_AGE,
    SPACE_AGE,
    JAPAN_AGE,
    ICE_AGE,
    USA_AGE,
    CHINA_AGE
}
public enum APPSFLYER_EVENT
{
    AGE_1,
    AGE_2,
    AGE_3,
    AGE_4,
    AGE_5,
    AGE_6,
    AGE_7,
    AGE_8,
    AGE_9,
    AGE_10,
    AGE_11,
    AGE_12,
    ADS_POINT,
    BALLOON_REWARD,
    HINT_5,
    HINT_25,
    UNDO_5,
    UNDO_25,
    SHUFFLE_5,
    SHUFFLE_25,
    SPECIALPACKAGE,
    NOADS,
    ONECARDDRAW,
    NEWNOADS,
    DAILYMISSION,
    WINSINAROW,
    MISSIONBANNER,
    EVENT_1,
    EVENT_2,
    EVENT_3,
    EVENT_4,
    EVENT_5,
    AGEOF2048,
}
public enum AUDIOCLIP
{
    CLICK, 
    CARDMOVE, 
    CARDLOCK, 
    CARDUP, 
    CLEAR, 
    HINT, 
    NOHINT,
    REFILL, 
    UNDO, 
    YOUWIN,
    POINT, 
    BUILDCOMPLETE,
    AGESUCCESS,
    NOTE_1,
    NOTE_2,
    NOTE_3,
    NOTE_4,
    NOTE_5,
    NOTE_6,
    NOTE_7,
    NOTE_8,
    POPUP,
    CARDOVER,
    POINTUP,
    DOUBLEPOINT,
    FIRE1,
    FIRE2,
    FIRE3,
    FIRE4,
    FIRE5,
    FIRE6,
    EVENTCHOICE,
    EVENTCLEAR,
    EVENTFAIL,
    EVENTSUCCESS,
    EVENTWRONG,
    HINTEVENT,
}
/// <summary>
/// SIZE comes last, so its value, 2, equals the number of mixers declared before it;
/// AUDIOMIXERGROUP.SIZE works the same way and is 4.
/// </summary>
public enum AUDIOMIXER
{
    BGM,
    EFFECT,
    SIZE
}
public enum AUDIOMIXERGROUP
{
    BGM_MASTER,
    EFFECT_MASTER,
    EFFECT_CONVICECHILD,
    EFFECT_FIREWORKS,
    SIZE
}
/// <summary>
/// Most ages have three tracks, but ICEAGE, USA and CHINA have two, so an age's first track is not
/// at a fixed stride of three: ICEAGE_1 is 27, CHINA_2 is 32, EVENTBGM 33 and NONE 34.
/// </summary>
public enum BGMCLIP
{
    STONEAGE_1,
    STONEAGE_2,
    STONEAGE_3,
    MIDDLEAGE_1,
    MIDDLEAGE_2,
    MIDDLEAGE_3,
    INDUSTRIALAGE_1,
    INDUSTRIALAGE_2,
    INDUSTRIALAGE_3,
    RELAXATIONAGE_1,
    RELAXATIONAGE_2,
    RELAXATIONAGE_3,
    HALLOWEEN_1,
    HALLOWEEN_2,
    HALLOWEEN_3,
    GLOBALAGE_1,
    GLOBALAGE_2,
    GLOBALAGE_3,
    CHRISTMAS_1,
    CHRISTMAS_2,
    CHRISTMAS_3,
    SPACEAGE_1,
    SPACEAGE_2,
    SPACEAGE_3,
    JAPANAGE_1,
    JAPANAGE_2,
    JAPANAGE_3,
    ICEAGE_1,
    ICEAGE_2,
    USA_1,
    USA_2,
    CHINA_1,
    CHINA_2,
    EVENTBGM,
    NONE
}
/// <summary>
/// Single buttons are distinct bits, so kinds combine with bitwise OR and are tested with AND;
/// OFFLINE, 0x10, is a bit that no combination uses.
/// </summary>
public enum BUTTON_KIND
{
    YES = 0x01,
    NO = 0x02,
    OK = 0x04,
    RETRY = 0x08,
    // Kinds the callers name: the bits of the buttons whose actions they pass.
    YESNO = YES | NO, OKCANCLE = YES | NO, OK_CANCEL = YES | NO, USE_BUY = YES | NO,
    /// <summary>
    /// Every name on this line and the next equals 0x02 | 0x08 = 10, and every name on the line
    /// above equals 0x01 | 0x02 = 3, so such names compare equal and one switch cannot hold case
    /// labels for two of them.
    /// </summary>
    OK_RETRY = NO | RETRY, RETRYCANCEL = NO | RETRY, YESNORETRY = NO | RETRY, YESNORETRYBACK = NO | RETRY,
    _2_RETRY = NO | RETRY, ADMOB_RETRY = NO | RETRY, CONFIRM_RETRY = NO | RETRY,
    OFFLINE = 0x10
}
public enum CALL_SCENE_KIND
{
    TITLE,
    CONFIG
}
public enum CARD_KIND
{
    HEART,
    SPADE,
    DIAMOND,
    CLOVER
}
/// <summary>
/// ONE to SEVEN take 0 to 6; NONE is set to 100, outside that range.
/// </summary>
public enum CARD_LINE
{
    ONE,
    TWO,
    THREE,
    FOUR,
    FIVE,
    SIX,
    SEVEN,
    NONE = 100
}
public enum CARD_POS
{
    LEFT,
    RIGHT
}
public enum CARD_POSITION
{
    TOP,
    BOTTOM,
    RESULT
}
public enum CARD_STATUS
{
    BACK,
    FRONT
}

public enum DAILY_KIND
{
    JACKPOT,
    HINT1,
    HINT2,
    UNDO1,
    UNDO2,
    SHUFFLE1,
    SHUFFLE2,
    POINT,
}

public enum DAILY_MISSION
{
    POINT,
    CONTINUE_WIN,
    TIMEATTACK,
    WINS_IN_A_ROW
}

public enum DEBUG_COLOR
{
    RED,
    BLUE,
    GREEN,
}
public enum FONT_KIND
{
    MALGUN,
    MALGUNBD,
    MEIRYO
}

public enum GAME_KIND
{
    ONE,
    THREE,
}
public enum GAME_RESULT_STATUS
{
    NONE,
    CLEAR,
    FAIL,
    USER_QUIT = 3,
}
public enum GAME_STATUS
{
    NONE,
    PREPLAY,
    PLAY,
    PAUSE,
    RESULT,
    END,
    LOBBY,
    SHOP,
    REVIEW,
    POPUP,
    MESSAGE,
    EVENT,
}
/// <summary>
/// Counting starts at 100, so BOT_1..BOT_7 are 101..107, RESULT_1..RESULT_4 are 108..111 and
/// APPEARBASE is 112.
/// </summary>
public enum INDEX_KIND
{
    APPEAR = 100,
    BOT_1,
    BOT_2,
    BOT_3,
    BOT_4,
    BOT_5,
    BOT_6,
    BOT_7,
    RESULT_1,
    RESULT_2,
    RESULT_3,
    RESULT_4,
    APPEARBASE
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2,
}
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    /// <summary>
    /// Marked Obsolete, so any use raises a build warning; the member and its value 4 remain.
    /// </summary>
    [Obsolete]
    TABLET_BANNER = 4,
    SMART_BANNER = 5
}

/// <summary>
/// Twelve languages, the same count as the name fields and the structure fields in AGE_INFO.
/// </summary>
public enum LANGUAGE
{
    KOR,
    ENG,
    JPN,
    SPA,
    GER,
    FRA,
    POR,
    TAI,
    CHI,
    RUS,
    ITA,
    IND
}

public enum MAILBOX_ITEM
{
    UNDO,
    HINT,
    SHUFFLE
}

public enum PLATFORM_KIND
{
    NONE,
    FACEBOOK,
    GoogleGames,
    GameCenter
}
public enum POOL_NAME
{
    FEEDBACK,
    SPADE,
    DIAMOND,
    CLOVER,
    HEART,
    SPADEHINT,
    DIAMONDHINT,
    CLOVERHINT,
    HEARTHINT,
    BUILDING,
    FLYINGPOINT,
    GODSRAY,
    TOUCHBOOM,
    FIRE,
    CAVEFIRE,
    LIGHTBUG,
    SHUFFLECARD,
    CARD,
    CHURCHLIGHT,
    FACTORYSMOKE,
    SHIPSMOKE,
    RELAXFIRE,
    MUSICDOT,
    HALLOWEENFIRE,
    HALLOWEENLIGHTBUG,
    HALLOWEENSOUL,
    HALLOWEENBAT,
    SPACESMOKE,
    TRAINSMOKE,
    CHRISTMASTREE,
    JESUS,
    EVENTCARD,
    SHADOW,
    CARDSUCCESS,
    SATELLITE,
    ANTENNALIGHT,
    ONSENSMOKE,
    CHERRYBLOSSOM,
    FINLANDSMOKE,
    ICEFIRE,
    ICESNOW,
    LIBERTYTORCH,
    BAMBOOLEAF,
    CHIMNEY,
    FOUNTAIN,
    O,
    X,
}
/// <summary>
/// NONE is -1, so the purchases themselves run from 0 (NOADS) to 9 (NEWNOADS) and NONE falls
/// outside any zero-based table of them.
/// </summary>
public enum PURCHASE_KIND
{
    NONE = -1,
    NOADS = 0,
    ONECARD,
    HINT5,
    HINT25,
    UNDO5,
    UNDO25,
    SHUFFLE5,
    SHUFFLE25,
    SPECIAL,
    NEWNOADS,
}
public enum REWARD_KIND
{
    DAILY_MISSION,
    WINS_IN_A_ROWS
}
public enum ROT_DIR
{
    X,
    Y,
    Z,
}
