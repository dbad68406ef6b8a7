/*
 * A serializable mail entry. IsValidMail accepts it only when all three checks pass: its id
 * exceeds the mailbox id stored in play data, the local time lies within DtStart to DtEnd
 * inclusive, and its user list either starts with "All" or contains the current social or Facebook
 * user id.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MailBox
{
    public DateTime DtStart;
    public DateTime DtEnd;
    public int MailBoxId;
    public List<string> UserIds;
    public List<MAILBOX_ITEM> ItemIds;
    public List<int> ItemCnt;

    public bool IsValidMail()
    {
        // Ids equal to or below the stored mailbox id are rejected.
        if (MailBoxId <= GameManager.Instance._playData._mailBoxId)
            return false;

        var currTicks = GameManager.Instance.GetLocalTime().Ticks;
        if (DtStart.Ticks > currTicks || DtEnd.Ticks < currTicks)
            return false;

        if (null == UserIds || UserIds.Count == 0)
            return false;

        // Only the first entry is tested for "All". Otherwise every entry is compared with both
        // logged-in ids, and a match on either one is enough.
        if (!UserIds[0].Equals("All"))
        {
            string userId = SocialManager.Instance.UserID;
            string fbUserId = FacebookManager.Instance._userId;
            if(string.IsNullOrEmpty(userId) && string.IsNullOrEmpty(fbUserId))
                return false;

            for(int i = 0; i < UserIds.Count; i++)
            {
                if (UserIds[i].Equals(userId) || UserIds[i].Equals(fbUserId))
                    return true;
            }
            return false;
        }

        return true;
    }


}
