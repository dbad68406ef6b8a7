// Stand-in for the game's push-message wrapper (FirebaseMessageManager over Firebase Cloud Messaging): no message
// is ever received, so there is no item to hand out.
public class FirebaseMessageManager : SingletonMonoBehaviour<FirebaseMessageManager>
{
	public void CheckRecieveItem() { }
}
