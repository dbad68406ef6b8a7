using UnityEngine;

// 수령한 아이템 계산하기.
public class CRecieveItem
{
    // 힌트 수령 횟수.
    public int _hint { get; private set; }
    
    // 셔플 수령 횟수.
    public int _shuffle { get; private set; }
    
    // 되돌리기 수령 횟수.
    public int _undo { get; private set; }
    
    /// <summary>
    /// Despite the name, each Set call adds to the running total instead of replacing it; a
    /// negative count lowers it, and there is no overflow check.
    /// </summary>
    public void SetHint( int count )
    {
        _hint += count;
    }

    public void SetUndo( int count )
    {
        _undo += count;
    }

    public void SetShuffle( int count )
    {
        _shuffle += count;
    }
}
