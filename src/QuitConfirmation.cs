using UnityEngine;

/// <summary>
/// While enabled, the back key asks in an alert whether to quit the game.
/// </summary>
public class QuitConfirmation : MonoBehaviour
{
	private const string QUIT_BUTTON = "Quit";
	private const string CANCEL_BUTTON = "Cancel";

	private static QuitConfirmation m_instance;
	private static bool m_alertOpen;

	public static void enableQuittingWithBackButton()
	{
		if (m_instance == null)
		{
			m_instance = new GameObject("QuitConfirmation").AddComponent<QuitConfirmation>();
		}
	}

	public static void disableQuittingWithBackButton()
	{
		if (m_instance != null)
		{
			Destroy(m_instance.gameObject);
			m_instance = null;
		}
		closeAlert();
	}

	private void Update()
	{
		// A disabled one may still run until the end of the frame.
		if (m_instance != this || m_alertOpen || !Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		m_alertOpen = true;
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += closeAlert;
		EtceteraAndroid.showAlert("Quit", "Quit the game?", QUIT_BUTTON, CANCEL_BUTTON);
	}

	private static void alertButtonClicked(string _button)
	{
		closeAlert();
		if (_button == QUIT_BUTTON)
		{
			Application.Quit();
		}
	}

	private static void closeAlert()
	{
		m_alertOpen = false;
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= closeAlert;
	}
}
