using UnityEngine;

public class PerPlatformStoreSelector : MonoBehaviour
{
	private void Awake()
	{
		// StoreGooglePlay removes itself for the full game, in the editor and off Android.
		gameObject.AddComponent<StoreGooglePlay>();
	}
}
