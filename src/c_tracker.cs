using UnityEngine;

/// <summary>
/// Keeps the object that handles the stunt bonus label; Combo_Handler hands it over at Start.
/// </summary>
public class c_tracker : MonoBehaviour {

	public static c_tracker Instance;

	public GameObject bonusHandler;

	void Awake ()
	{
		if (Instance == false)
		{
			Instance = this;
		}
	}

	public void storeBonusHandler(GameObject handler)
	{
		bonusHandler = handler;
	}
}
