using UnityEngine;

/// <summary>
/// Awake does nothing, so the component has no effect.
/// </summary>
public class CarDestroy : MonoBehaviour {


	// Use this for initialization
	void  Awake ()
	{
	
	
	}

}
