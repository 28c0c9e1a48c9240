/*
 * Builds a stunt combo text shown on NGUI labels. Discrete stunts (rolls, flips, boosts, hits)
 * arrive through the add methods and insertStunt, and timed stunts through stuntRegister followed
 * by stuntFinish. Each frame, Update eases the label's scale and alpha. It ends the combo once
 * 2.28 seconds pass without a new stunt, and it clears the strings on the first frame with no
 * combo running. On Start, the component hands its GameObject to c_tracker through SendMessage.
 */
using UnityEngine;

public class Combo_Handler : MonoBehaviour {

	public static Combo_Handler Instance;

	private float targScore = 0f;
	private float followScore = 0f;
	private float lastStuntScore = 0f;
	
	public UILabel bonusNumber;
	public UILabel bonusText;
	public UILabel bonusCombo;
	
	public UITweener bonusNumberTween;
	public UITweener bonusTextTween;
	public UITweener bonusComboTween;

	private bool comboRunning = false;
	private bool stuntRunning = false;

	private float timeSinceLastStunt = 0f;

	private int leftRolls = 0;
	private int rightRolls = 0;
	private int frontFlips = 0;
	private int backFlips = 0;
	private int numBoosts = 0;
	private int numHits = 0;
	private int numItems = 0;
	
	private string runningString = string.Empty;
	private string currentString = string.Empty;
	
	/// <summary>
	/// Update moves each out value toward its targ value every frame; scaleUp sets outScale to 1.6,
	/// so the text pops in and then shrinks back toward 1.
	/// </summary>
	private float targScale = 1f;
	private float outScale = 1.24f;
	private float targAlpha = 1f;
	private float outAlpha = 1f;
	
	private float runningStuntScore = 0f;

	void Awake ()
	{
		if (Instance == false)
		{
			Instance = this;
		}
	}
	
	void Start ()
	{
		c_tracker.Instance.gameObject.SendMessage("storeBonusHandler", gameObject, SendMessageOptions.DontRequireReceiver);
	
	}
	
	public void addLeftRoll()
	{
		// numItems counts stunt kinds, so it rises only on the first stunt of each kind in a
		// combo; addHit does not change it.
		if (leftRolls == 0) { numItems++; }
		leftRolls++;
		insertStunt();
	}
	
	public void addRightRoll()
	{
		if (rightRolls == 0) { numItems++; }
		rightRolls++;
		insertStunt();
	}
	
	public void addFrontFlip()
	{
		if (frontFlips == 0) { numItems++; }
		frontFlips++;
		insertStunt();
	}
	
	public void addBackFlip()
	{	
		if (backFlips == 0) { numItems++; }
		backFlips++;
		insertStunt();
	}
	
	public void addBoost()
	{
		if (numBoosts == 0) { numItems++; }
		numBoosts++;
		insertStunt();
	}
	
	public void addHit()
	{
		numHits++;
		insertStunt();
	}
	
	private void scaleUp()
	{
		targScale = 1f;
		outScale = 1.6f;
	}
	
	private void alphaUp()
	{
		targAlpha = 0f;
		outAlpha = 1f;
	}

	
	
	/// <summary>
	/// Each discrete stunt adds a flat 100 points and restarts the pop-in scale and fade. A stunt that
	/// starts a combo clears the combo total first.
	/// </summary>
	private void insertStunt()
	{
		if (!comboRunning)
		{
			runningStuntScore = 0f;
		}
		timeSinceLastStunt = 0f;
		stuntRunning = true;
		comboRunning = true;		
        runningStuntScore += 100f;
        scaleUp();
        alphaUp();
	}

	/// <summary>
	/// When a combo starts, the score and item count are reset first. Only the first call of a
	/// stunt counts an item and pops the scale. Each call replaces lastStuntScore with stuntTime,
	/// so only the latest value is added when stuntFinish runs.
	/// </summary>
	public void stuntRegister(string stuntName, float stuntTime=0f)
	{
		if (!comboRunning)
		{
			runningStuntScore = 0f;
			numItems = 0;
		}
		if (!stuntRunning)
		{
			scaleUp();
			lastStuntScore = 0f;
			numItems++;
		}
		alphaUp();
		
		currentString = stuntName;
		lastStuntScore = stuntTime;
		timeSinceLastStunt = 0f;
		stuntRunning = true;
		comboRunning = true;
	}
	
	public bool isComboRunning
	{
		get { return comboRunning; }
	}
	
	/// <summary>
	/// Joins the counted stunts, the finished timed stunts and the current one in blue, using the
	/// letter separators exactly as written. For example, two backflips and one left roll give
	/// "Backflip x 2 c Left Roll x 1", followed by the current stunt.
	/// </summary>
	public string getFullString()
	{
		string returnString = string.Empty;
	
		if (backFlips > 0)
		{
			returnString += "Backflip x " + backFlips.ToString();
		}
		if (frontFlips > 0)
		{
			returnString += ((returnString != string.Empty) ? " b " : string.Empty)+ "FrontFlip x " + frontFlips.ToString();
		}
		if (leftRolls > 0)
		{
			returnString += ((returnString != string.Empty) ? " c " : string.Empty) + "Left Roll x " + leftRolls.ToString();
		}
		if (rightRolls > 0)
		{			
			returnString += ((returnString != string.Empty) ? " d " : string.Empty) + "Right Roll x " + rightRolls.ToString();
		}
		if (numBoosts > 0)
		{
			returnString += ((returnString != string.Empty) ? " e " : string.Empty) + "Boost x " + numBoosts.ToString();
		}
		if (numHits > 0)
		{
			returnString += ((returnString != string.Empty) ? " f " : string.Empty) + "Smash x " + numHits.ToString();
		}
		
		if (runningString != string.Empty)
		{
			returnString += ((returnString != string.Empty) ? " g " : string.Empty) + runningString;
		}
		
		returnString += ((returnString != string.Empty && currentString != string.Empty) ? " h " : string.Empty) + TT.blue(currentString);
		
		return returnString;
	}

	
	/// <summary>
	/// Moves the current name into runningString and banks its score; for example, a running total
	/// of 200 plus a lastStuntScore of 3.5 gives 203.5.
	/// </summary>
	public void stuntFinish() 
	{
		stuntRunning = false;
		runningString += ((runningString != string.Empty) ? " y " : string.Empty) + currentString;
		currentString = string.Empty;		
		runningStuntScore += lastStuntScore;
		lastStuntScore = 0f;
		targScore = 0f;
		followScore = 0f;
	}
	
	/// <summary>
	/// Leaves runningStuntScore and the strings in place. Update clears the strings on the next
	/// frame, and the next stunt to start a combo resets the score.
	/// </summary>
	public void comboFinish()
	{
		comboRunning = false;
		timeSinceLastStunt = 0f;
		
		frontFlips = 0;
		backFlips = 0;
		leftRolls = 0;
		rightRolls = 0;
		numBoosts = 0;
		numHits = 0;
		numItems = 0;
		
		targScore = 0f;
		followScore = 0f;
	}
	
	
	public void Update()
	{
		// this is all just running the updates, nothing to do with actual scoring.! 
		
		float threshold = 2.28f;
		
		if (comboRunning)
		{

			
			// Example at 0.02 s per frame: outScale 1.6 becomes 1.6 + (1 − 1.6)·0.02·0.4 = 1.5952,
			// and outAlpha 1 becomes 1 − 0.02·0.1248 = 0.997504.
			outScale += (targScale-outScale) * Time.deltaTime * 0.4f;
			outAlpha += (targAlpha-outAlpha) * Time.deltaTime * 0.1248f;
			
			bonusText.transform.localScale = Vector3.one * outScale;
			
			timeSinceLastStunt += Time.deltaTime;
			
			if (timeSinceLastStunt > threshold)
			{
				timeSinceLastStunt = 0f;
				comboFinish();
				
			}
			
			bonusText.text = getFullString();
			bonusText.alpha = outAlpha;
			
		}
		else
		{
			bonusText.text = string.Empty;
			currentString = string.Empty;
			runningString = string.Empty;			
		}
		
		targScore = lastStuntScore;
		followScore += (targScore-followScore) * Time.deltaTime * 1.24f;
		
		// Writes to bonusNumber only while both scores are positive, for example "200.00 + 3.50";
		// otherwise its last text stays on screen.
		if (runningStuntScore > 0f && lastStuntScore > 0f)
		{
			bonusNumber.text = runningStuntScore.ToString("F2") +  " + " + lastStuntScore.ToString("F2");
		}
			

	}
	
	public void submitComboScore()
	{
	}
	 
	public void clearBonusNumber()
	{
		bonusNumber.text = string.Empty;
	}
	
	public void clearBonusText()
	{
		bonusText.text = string.Empty;
	}
	
	public void clearBonusCombo()
	{
		bonusCombo.text = string.Empty;
	}
	
	/**
	 * Default healthreceiver method. 
	 */
	public void healthReceiver( float health )
	{
		// Passes the received health value straight to GameManager.
		GameManager.Instance.updateHealth ( health );
	}
	
	private int calculateReward(string stuntName, float stuntTime)
	{
        return 0;
	} 
}
