/*
 * A MonoBehaviour base whose public static field can hold a T instance.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T m_instance;
}
