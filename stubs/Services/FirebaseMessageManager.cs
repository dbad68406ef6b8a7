// Stand-in for the game's push-message wrapper (FirebaseMessageManager over Firebase Cloud Messaging): no push
// message is ever received; the items of the Firebase mailbox (FireBaseDatabaseManager.CheckMailBox) are handed out
// through UIRewardItemPopup.
public class FirebaseMessageManager : SingletonMonoBehaviour<FirebaseMessageManager>
{
	public void CheckRecieveItem()
	{
		CRecieveItem item = FireBaseDatabaseManager.Instance.CheckMailBox();
		if (item != null) UIRewardItemPopup.Instance.OpenPopup(item);
	}
}
