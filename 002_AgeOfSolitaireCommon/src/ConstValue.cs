// Game classes (from their call sites): message row ids (TEXT, MESSAGE) and daily mission settings.
public static class TEXT
{
    public const int POPUP_MESSAGE_NETWORK_ERROR_DESC = 3;
    public const int POPUP_TITLE_DOTICE = 44;
    public const int BUTTON_DIRECTION_LEFT = 69;
    public const int BUTTON_DIRECTION_RIGHT = 70;
    public const int POPUP_MESSAGE_FAILED_FACEBOOK_LOGIN = 123;
    public const int POPUP_MESSAGE_SYNC_SUCCESS_FACEBOOK_LOGIN = 162;
}

public static class MESSAGE
{
    public const int PAYMENT_11 = 13;   // point mission title
    public const int PAYMENT_12 = 14;   // games won mission title
    public const int PAYMENT_13 = 15;   // time attack mission title
    public const int PAYMENT_14 = 16;   // wins in a row mission title
    public const int COMMON_14 = 44;
    public const int SHOP_CARD_SHUFFLE = 65;
    public const int INGAME_UI_68 = 67;
}

public static class ConstValue
{
    public const int DAILY_MISSION_COUNT = 3;               // missions picked each day
    public const int DAILY_MISSION_KIND_COUNT = 4;          // members of DAILY_MISSION
    public const int DAILY_MISSION_POINTS_ID = 1;           // ids of the mission table rows
    public const int DAILY_MISSION_CONTINUE_WIN_ID = 2;
    public const int DAILY_MISSION_TIME_ATTACK_ID = 3;
    public const int DAILY_MISSION_WINS_IN_A_ROW_ID = 4;
    public const int DAILY_MISSION_TIME_ATTACK_MAX_CNT = 3; // wins within the time limit
    public const int FIREBASE_KING_BANNER_CARD_COUNT = 3;   // shuffles for the other-game banner
}
