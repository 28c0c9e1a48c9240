/*
 * Singleton component that toggles a back-screen overlay when Escape (the Android back key) is
 * pressed, but only while StateManager.backscreenAvailable is true. Opening shows the prefab,
 * slows time to 0.01, hides the banner and notifies StateManager. Closing removes the last prefab,
 * restores normal time, shows the top banner, resets IAS_Manager banners and notifies
 * StateManager.
 */
using UnityEngine;

public class Backscreen_Manager : MonoBehaviour {

	
	public static Backscreen_Manager Instance;
	
	
	[HideInInspector]
	private bool _windowState = false;
	
	public bool windowState
	{
		get { return _windowState; }
		set { _windowState = value;}
		
	}
	
	// Use this for initialization
	void Awake () 
	{
		// Unity's object-to-bool conversion makes this true for a missing or destroyed instance,
		// so the first component to wake becomes Instance.
		if (Instance == false)
		{
			Instance = this;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!StateManager.backscreenAvailable)
		{
			return;
		}
		
			
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!windowState)
			{
				GoogleAnalytics.Instance.LogEvent("Backscreen","Opened backscreen",string.Empty,0);
				openWindow();										
			}
			else
			{
			
				GoogleAnalytics.Instance.LogEvent("Backscreen","Return to game (Hardware btn)",string.Empty,0);
				closeWindow();
			
			}
		}   
		
	}
	
	public void openWindow()
	{
		GameManager.Instance.displayPrefab(GameManager.Instance.BackScreen_Prefab);
		windowState = true;
		Time.timeScale = 0.01f;
		AdHandler.hideAdvert();
		StateManager.backScreenOpened();
	}
	
	public void closeWindow()
	{		
		GameManager.Instance.removeLastPrefab();
		windowState = false;
		Time.timeScale = 1f;	
		AdHandler.showAdvert(true, true);
		IAS_Manager.Instance.ResetBackscreenBanners();
		StateManager.backScreenClosed();
	}
	
}
