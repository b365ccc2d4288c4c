using System;

// Stand-in for the Etcetera alert plug-in (not the plug-in): showAlert prints the alert, and the
// host answers it with answerAlert.
public static class EtceteraAndroid
{
	private static string[] m_buttons;

	public static void showAlert(string _title, string _message, string _button)
	{
		show(_title, _message, _button);
	}

	public static void showAlert(string _title, string _message, string _positiveButton, string _negativeButton)
	{
		show(_title, _message, _positiveButton, _negativeButton);
	}

	private static void show(string _title, string _message, params string[] _buttons)
	{
		m_buttons = _buttons;
		Console.WriteLine("Alert: " + _title + " - " + _message + " [" + string.Join("] [", _buttons) + "]");
	}

	// Stand-in only: answers the open alert with one of its buttons; any other answer cancels it.
	public static void answerAlert(string _button)
	{
		if (m_buttons == null)
		{
			return;
		}
		bool isButton = Array.IndexOf(m_buttons, _button) >= 0;
		m_buttons = null;
		if (isButton)
		{
			EtceteraAndroidManager.alertButtonClickedEvent?.Invoke(_button);
		}
		else
		{
			EtceteraAndroidManager.alertCancelledEvent?.Invoke();
		}
	}
}

public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
	public static Action alertCancelledEvent;
}
