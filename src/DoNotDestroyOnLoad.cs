/*
 * Marks its GameObject to persist across scene loads as soon as the component wakes.
 */
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour 
{
	private void Awake () 
	{
		DontDestroyOnLoad(gameObject);
	}
}
