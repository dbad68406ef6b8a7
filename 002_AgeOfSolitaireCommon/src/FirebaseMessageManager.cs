// Game class (from its call sites): hands out the items of the Firebase mailbox (FireBaseDatabaseManager.CheckMailBox)
// through UIRewardItemPopup.
public class FirebaseMessageManager : SingletonMonoBehaviour<FirebaseMessageManager>
{
	public void CheckRecieveItem()
	{
		CRecieveItem item = FireBaseDatabaseManager.Instance.CheckMailBox();
		if (item != null) UIRewardItemPopup.Instance.OpenPopup(item);
	}
}
