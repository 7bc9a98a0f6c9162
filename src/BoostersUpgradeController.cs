/*
 * Runs a carousel that shows one spinning booster model at a time, with its logo and power-up
 * values, and slides to a neighbouring model when an arrow is pressed. OnEnable and
 * SetCharacterSet fill the vehicle and shoe slots, show only the current model and start its spin.
 * Each arrow press slides the outgoing model's parent off screen. OnCompleteTween then runs twice
 * per change: first to swap models and slide back in, then to restart the spin and re-enable
 * input. Until that second call, isArrowEnabled blocks the arrows and the home and coin buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostersUpgradeController : MonoBehaviour
{
    public GameObject[] boosterModels; 
	public GameObject boosterModelOfNickiShoe;
	public GameObject boosterModelOfMeekShoe;	
	public GameObject boosterModelATV;
	public GameObject boosterModelDirtBike; 
    public GameObject boosterModelCanam;
    public GameObject boosterModelDucati;
    public GameObject boosterModelPhunkee;
    public Sprite[] logos;
   

    public UnityEngine.UI.Image logo_panel;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public PowerupValueController powerupValueController;
    public GameObject powerupValue;
    public GameObject coin_panel;
    public GameObject diamond_panel;
	

    /// <summary>
    /// False only while the outgoing slide runs; OnCompleteTween reads it to tell a finished
    /// slide-out from a finished slide-in.
    /// </summary>
    bool isModelInPosition = true;
    /// <summary>
    /// Cleared by an arrow press and set again only when the slide-in completes, so a second press
    /// during a slide is ignored.
    /// </summary>
    bool isArrowEnabled = true;

	private Sprite characterButtonSprite;
    private Sprite vehicleButtonSprite;
 
    int currentCharacterSet;
    int previousCharacterSet;


    /// <summary>
    /// Each leg of a slide moves DELTA_X times MULTIPLICATOR, 288.4 × 5 = 1442 local units.
    /// </summary>
    private float DELTA_X = 288.4f;
    private float MULTIPLICATOR = 5f;

    /// <summary>
    /// Signed offset of the current slide: -1442 for the right arrow, +1442 for the left, 0 when
    /// idle.
    /// </summary>
    private float delta_x;

    /// <summary>
    /// Whatever iTween is driving: the model itself while it spins, or the model's parent while it
    /// slides.
    /// </summary>
    private GameObject tweening_gameObject;

    void OnEnable()
    {       
        currentCharacterSet = 0;        

		// Slot 2 gets the shoe model chosen by gender. Slot 0 gets the vehicle model chosen by a
		// substring of the selected texture name; the checks run in order and ATV is the fallback.
		if (GameManager._instance.isFemale())
		{
			boosterModels[2] = boosterModelOfNickiShoe;
		}
		else 
		{
			boosterModels[2] = boosterModelOfMeekShoe;
		}
        
        if (GameManager.SELECTED_CAR_TEXTURE.Contains("DirtBike"))
        {
            boosterModels[0] = boosterModelDirtBike;
        }
        else if(GameManager.SELECTED_CAR_TEXTURE.Contains("Canam"))
        {
            boosterModels[0] = boosterModelCanam;
        }
        else if (GameManager.SELECTED_CAR_TEXTURE.Contains("Ducati"))
        {
            boosterModels[0] = boosterModelDucati;
        }
        else if (GameManager.SELECTED_CAR_TEXTURE.Contains("Phunkee"))
        {
            boosterModels[0] = boosterModelPhunkee;
        }
        else
        {
            boosterModels[0] = boosterModelATV;
        }
        
        // Models must be placed before UpgradeOnVehicleClick shows the current one. The coin and
        // diamond panels hidden below are shown again in OnDisable.
        initializeBoostersModels();

        UpgradeOnVehicleClick();

        coin_panel.SetActive(false);
        diamond_panel.SetActive(false);

    }
    /// <summary>
    /// Jumps straight to slot i without a slide. i must be a valid index into boosterModels and
    /// logos.
    /// </summary>
    public void SetCharacterSet(int i)
    {
        currentCharacterSet = i;

        initializeBoostersModels();

        UpgradeOnVehicleClick();

        coin_panel.SetActive(false);
        diamond_panel.SetActive(false);

    }

    void OnDisable()
    {
        // Stops the spin on the current model and hides it while leaving its parent active, then
        // clears the slide state so the next enable starts clean.
        initializeRotationOfModel();
        iTween.Stop(boosterModels[currentCharacterSet]);
        boosterModels[currentCharacterSet].SetActive(false);
        boosterModels[currentCharacterSet].transform.parent.gameObject.SetActive(true);       
        resetCharacterSelectionValues();

        coin_panel.SetActive(true);
        diamond_panel.SetActive(true);

    }
    void Start()
    {

    }
    void resetCharacterSelectionValues()
    {
        isArrowEnabled = true;
        isModelInPosition = true;
        tweening_gameObject = null;
        delta_x = 0f;
    }
    public void UpgradeOnVehicleClick()
    {
        // Shows the current model and its parent, turns it to face y = 180 and starts its endless
        // spin. It then updates the arrows, logo and power-up values for that index.
        resetCharacterSelectionValues();
        tweening_gameObject = boosterModels[currentCharacterSet];
        tweening_gameObject.SetActive(true);
        tweening_gameObject.transform.parent.gameObject.SetActive(true);
        initializeRotationOfModel();
        doRotate();
        SetArrow();
        logo_panel.sprite =logos[currentCharacterSet];


        powerupValue.SetActive(true);
        powerupValueController.Set(currentCharacterSet);
    }

   
    void SetArrow()
    {
        // Hides the left arrow at index 0 and the right arrow at the last index; indexes in
        // between show both.
        if (currentCharacterSet == 0)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if (currentCharacterSet == boosterModels.Length - 1)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }
    
    public void UpgradeCharacterLeftArrow()
    {        
        // Ignored at the first slot or while a slide is running.
        if (currentCharacterSet == 0 || !isArrowEnabled)
            return;

        isArrowEnabled = false;
        previousCharacterSet = currentCharacterSet;
        currentCharacterSet--;
        isModelInPosition = false;

        powerupValue.SetActive(false);

        // A positive offset moves the parent right, so the next model later enters from the left.
        delta_x = DELTA_X * MULTIPLICATOR;

        // The spin on the current model is stopped before tweening_gameObject is repointed to the
        // parent, since Stop acts only on the object passed.
        iTween.Stop(tweening_gameObject);
      
        tweening_gameObject = boosterModels[previousCharacterSet].transform.parent.gameObject;

        doTween(.5f);

        logo_panel.gameObject.SetActive(false);

        SetArrow();
    }

    public void UpgradeCharacterRightArrow()
    {        
        if (currentCharacterSet == boosterModels.Length-1 || !isArrowEnabled)
            return;
       
        isArrowEnabled = false; 
        previousCharacterSet = currentCharacterSet;
        currentCharacterSet++; 
        // A negative offset moves the outgoing model left; for example, from x 0 to -1442.
        delta_x = -DELTA_X * MULTIPLICATOR;

        iTween.Stop(tweening_gameObject);
      
        tweening_gameObject = boosterModels[previousCharacterSet].transform.parent.gameObject;       
        isModelInPosition = false;

        doTween(.5f);

        powerupValue.SetActive(false);

        logo_panel.gameObject.SetActive(false);

        SetArrow();
    }

    void doTween(float time)
    {

        Vector3 temp_position= Vector3.zero;
        Transform temp_transform = tweening_gameObject.transform;
        // The target is the current local position shifted on x by delta_x, with y and z
        // unchanged. The move ignores time scale and calls OnCompleteTween on this object when
        // done.
        temp_position = new Vector3(temp_transform.localPosition.x + delta_x, temp_transform.localPosition.y, temp_transform.localPosition.z);

        iTween.MoveTo(tweening_gameObject, iTween.Hash("position", temp_position, "time", time, "islocal", true, "oncomplete", "OnCompleteTween", "oncompletetarget", gameObject, "ignoretimescale", true));
    }

    void doRotate()
    {
        // RotateBy with y = 1 turns one full revolution about y every 6 seconds, looping linearly
        // and ignoring time scale.
        iTween.RotateBy(tweening_gameObject, iTween.Hash("y", 1, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop, "ignoretimescale", true, "time", 6f));
    } 

    public void OnCompleteTween()
    {
        // Second callback: the slide-in has finished, so the new model starts spinning and its
        // logo and power-up values come back.
        if (isModelInPosition)
        {
            tweening_gameObject = boosterModels[currentCharacterSet];
            initializeRotationOfModel();
            doRotate();
            isArrowEnabled = true;

            powerupValue.SetActive(true);
            logo_panel.gameObject.SetActive(true);
            logo_panel.sprite =  logos[currentCharacterSet];

            powerupValueController.Set(currentCharacterSet);
            
        }
        else
        {
            // First callback: the slide-out has finished. Setting the flag true makes the next
            // callback take the branch above.
            isModelInPosition = true;
            Vector3 pos;
            // The parent jumps 2 × 1442 to the opposite side. Take a right-arrow press from x 0:
            // the slide reaches -1442 and the jump goes to +1442. When both models share one
            // parent, the tween below then returns it to 0, so the new model appears to enter from
            // the right.
            if (delta_x < 0)
            {
                pos = new Vector3(tweening_gameObject.transform.localPosition.x + 2 * DELTA_X * MULTIPLICATOR, tweening_gameObject.transform.localPosition.y, tweening_gameObject.transform.localPosition.z);
                tweening_gameObject.transform.localPosition = pos;
            }
            else if (delta_x > 0)
            {
                pos = new Vector3(tweening_gameObject.transform.localPosition.x + 2 * (-DELTA_X) * MULTIPLICATOR, tweening_gameObject.transform.localPosition.y, tweening_gameObject.transform.localPosition.z);
                tweening_gameObject.transform.localPosition = pos;
            }
            // The swap happens while the parent is off screen: the old model is hidden, and the
            // new one is shown and faced to y = 180 before its parent slides in.
            boosterModels[previousCharacterSet].SetActive(false);
                        
            tweening_gameObject = boosterModels[currentCharacterSet];
            tweening_gameObject.SetActive(true);
            initializeRotationOfModel();
       
            tweening_gameObject = boosterModels[currentCharacterSet].transform.parent.gameObject;
            doTween(.5f);
        }
    }

    void initializeBoostersModels()
    {
        // Every model is activated and sent SetPositionAndRotation first; afterwards all but
        // currentCharacterSet are deactivated again.
        for(int i = 0; i<boosterModels.Length; i++)
        {
            boosterModels[i].SetActive(true);
            boosterModels[i].SendMessage("SetPositionAndRotation");
        }

        for(int i =0; i<boosterModels.Length; i++)
        {
            if (i != currentCharacterSet)
                boosterModels[i].SetActive(false);
        }
    }
    void initializeRotationOfModel()
    {
        // Sets the world y rotation to 180 and keeps x and z. Nothing happens when no object is
        // being tweened.
        if (tweening_gameObject != null)
        {
            Vector3 rot = tweening_gameObject.transform.rotation.eulerAngles;
            rot.y = 180f;
            tweening_gameObject.transform.rotation = Quaternion.Euler(rot);
        }        
    }


    public void ClickOnHome()
    {
		
        // Ignored while a slide is running, in the same way as the arrows.
        if (isArrowEnabled == false)
        	return;
        MenuButtonController._instance.ClickOnMenu();
    }

    public void ClickOnCoin()
    {
        if (isArrowEnabled == false)
            return;
        MenuButtonController._instance.ClickOnGetCoins();
    }
}
