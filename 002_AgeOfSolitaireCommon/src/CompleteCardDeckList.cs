// Game class (from its call sites): one premade winnable deal of a Resources/Deck file.
using System.Collections.Generic;
using System.Text;

public class CompleteCardDeckList
{
    /// <summary>
    /// The 52 cards in dealing order: 28 tableau cards row by row (row j covers columns j..6), then
    /// the 24 stock cards, of which the last is drawn first.
    /// </summary>
    public List<CompleteCardInfo> _dataList = new List<CompleteCardInfo>();

    public CompleteCardDeckList()
    {
    }

    // One deal is written as 52 comma-separated cards: suit letter S, D, C or H and rank 1-13, e.g. "S1,H13,...".
    public CompleteCardDeckList(StringBuilder sb)
    {
        foreach (string card in sb.ToString().Split(','))
        {
            CompleteCardInfo info = new CompleteCardInfo();
            switch (card[0])
            {
                case 'S': info._poolName = POOL_NAME.SPADE; break;
                case 'D': info._poolName = POOL_NAME.DIAMOND; break;
                case 'C': info._poolName = POOL_NAME.CLOVER; break;
                default: info._poolName = POOL_NAME.HEART; break;
            }
            info._cardNum = int.Parse(card.Substring(1));
            _dataList.Add(info);
        }
    }
}
