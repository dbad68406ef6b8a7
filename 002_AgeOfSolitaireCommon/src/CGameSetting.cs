// Game class (from its call sites): card-draw settings, equal to ECARD_DECK_TYPE.eCardDeck_One/_Three.
namespace AgeOfSolitaireCommon
{
    public static class CGameSetting
    {
        public const int GET_CARD_CNT_ONE = 1;
        public const int GET_CARD_CNT_THREE = 3;
    }
}
