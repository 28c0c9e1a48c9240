using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the displayed screens, the player's health and the interstitial timer. Start initialises
/// AdHandler, whose flags need it.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public GameObject BackScreen_Prefab;

	public List<GameObject> displayedPrefabs = new List<GameObject>();

	public float health = 0f;

	// Seconds of game time between interstitials.
	public float interstitialInterval = 60f;

	private float interstitialTimer = 0f;

	void Awake ()
	{
		if (Instance == false)
		{
			Instance = this;
		}
	}

	void Start ()
	{
		AdHandler.init();
	}

	/// <summary>
	/// Once the interval has passed, shows a ready interstitial or starts a load. Dismissing the ad
	/// resets the timer.
	/// </summary>
	void Update ()
	{
		interstitialTimer += Time.deltaTime;

		if (interstitialTimer > interstitialInterval)
		{
			AdHandler.showInterstitial();
		}
	}

	public void resetInterstitialTimer()
	{
		interstitialTimer = 0f;
	}

	public void displayPrefab(GameObject prefab)
	{
		displayedPrefabs.Add(Instantiate(prefab));
	}

	public void removeLastPrefab()
	{
		if (displayedPrefabs.Count > 0)
		{
			Destroy(displayedPrefabs[displayedPrefabs.Count - 1]);
			displayedPrefabs.RemoveAt(displayedPrefabs.Count - 1);
		}
	}

	public void updateHealth(float inHealth)
	{
		health = inHealth;
	}

	/// <summary>
	/// 0 small, 1 normal, 2 large, 3 xlarge, by the screen's diagonal in inches.
	/// </summary>
	public static int getScreenSize()
	{
		double inches = Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

		if (inches < 3.5) { return 0; }
		if (inches < 5) { return 1; }
		if (inches < 7) { return 2; }
		return 3;
	}
}
