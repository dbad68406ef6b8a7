/*
 * Enumerations shared by the message classes. Each reserves -1 as an Invalid sentinel and ends
 * with a marker one above its highest real value. For every enum except ECARD_DECK_TYPE, that
 * marker equals the count of real members.
 */
namespace AgeOfSolitaireCommon
{
    public enum EUSER_TYPE
    {
        eUserType_Invalid           = -1,

        eUserType_New               = 0,
        eUserType_Existing          = 1,

        eUserType_Count             = 2,
    }

    /// <summary>
    /// Zero means success. The other values each name one failure case, and eErrorCode_Count is
    /// implicitly 12.
    /// </summary>
    public enum eErrorCode
    {
        eErrorCode_Invalid = -1,

        eErrorCode_Successed = 0,
        eErrorCode_Unknown = 1,
        eErrorCode_DBConnError = 2,
        eErrorCode_DBRecordError = 3,
        eErrorCode_ServerState_IsNotExecute = 4,
        eErrorCode_NotExistsRefData = 5,
        eErrorCode_NotExistsUser = 6,
        eErrorCode_NotMatchGameToken = 7,
        eErrorCode_NotRecvDailyReward = 8,
        eErrorCode_NotRecvFreeCoin = 9,
        eErrorCode_NotRecvShareCoin = 10,
        eErrorCode_NotExistsData = 11,        
        eErrorCode_Count
    }

    public enum ERECVEREWARD_TYPE
    {
        eRecvReward_Invalid = -1,

        eRecvReward_DailyReward = 0,
        eRecvReward_FreeCoin = 1,
        eRecvReward_ShareCoin = 2,
        eRecvReward_Num
    }

    public enum ESTORE_TYPE
    {
        eStoreType_Invalid          = -1,

        eStoreType_Android          = 0,
        eStoreType_IOS              = 1,
        eStoreType_FaceBook          = 2,
        ePlatForm_Num,
    }

    public enum EITEM_TYPE
    {
        eItem_Invalid               = -1,

        eItem_Undo                  = 0,
        eItem_Hint                  = 1,
        eItem_Shuffle               = 2,

        eItem_Num                    = 3,
    }

    /// <summary>
    /// Values are not consecutive (1 and 3), so eCardDeck_Num is 4 and not the member count of 2.
    /// Code must not use it to size arrays by member count.
    /// </summary>
    public enum ECARD_DECK_TYPE
    {
        eCardDeck_Invalid           = -1,
        eCardDeck_One               = 1, 
        eCardDeck_Three             = 3,
        eCardDeck_Num               = 4,
    }

}
