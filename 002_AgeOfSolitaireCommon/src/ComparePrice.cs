/*
 * Orders PRODUCT_INFO items by ascending _price, and equal prices compare as 0.
 */
using System.Collections.Generic;

public class ComparePrice : IComparer<PRODUCT_INFO>
{
    public int Compare(PRODUCT_INFO a, PRODUCT_INFO b)
    {
        if(a._price>b._price) return 1;
        if (a._price<b._price) return -1;
        return 0;
    }
}
