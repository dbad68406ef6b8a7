// Game class (from its call sites): keeps the stock in deal order (ascending card _index).
using System.Collections.Generic;

public class CompareAppearCardIndex : IComparer<CCard>
{
    public int Compare(CCard a, CCard b)
    {
        return a._index.CompareTo(b._index);
    }
}
