using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;


public class TutorialManager : MonoBehaviour
{
    public GameObject panel;
    public TextAsset tutorial_asset;
    public Image thumb;
    public Text start_text;

    Spwaner spwaner_class;
    Vector3 thumbInitialPosition;

    public GameObject player;
    public CharacterControls charControls;
    public Rigidbody playerRigidbody;

    public enum OBSTACLE_TYPES
    {
        ROAD_BLOCK,
        SMALL_CAR,
        BIG_CAR
    };

    public enum TUTORIAL_TYPES
    {
        WHELLIE,
        WHELLIE_RIGHT,
        WHELLIE_LEFT
    };

    bool is_swipe_down_done = false;
    bool is_swipe_right_done = false;
    bool is_swipe_left_done = false;

    static WaitForSeconds WAIT_BEFORE_SECOND = new WaitForSeconds(0.1f);
    TUTORIAL_TYPES current_tutorial;

    ObjectPool objectPool;
    JsonData total_data;

    bool isColliding = false;
    bool isStarted = false;

    [HideInInspector]
    public bool canSpawn = false;
    [HideInInspector]
    public bool canJump = true;
    [HideInInspector]
    public Vector3 start_position;
    List<GameObject> cars;
    int currentAnimationIndex = -1;

    public static TutorialManager instance = null;

    int thumbAnimationIndex = -1;

    void Awake()
    {
        instance = this;
        objectPool = GameObject.FindObjectOfType(typeof(ObjectPool)) as ObjectPool;
        isStarted = false;
        cars = new List<GameObject>();
    }


    public void CanStartToTrue()
    {
    }

    public void Reset()
    {
        isStarted = false;
        iTween.StopByName("Collide");
        iTween.StopByName("doTweenY");
        iTween.StopByName("doTweenX");

        panel.gameObject.SetActive(false);
        thumb.gameObject.SetActive(false);

        GameManager.IS_TUTORIAL_PLAYING = false;
        PrefHelper.SetTutorialPlaying(1);
        currentAnimationIndex = -1;

        total_data = null;
        isColliding = false;
        is_swipe_down_done = false;
        is_swipe_right_done = false;
        is_swipe_left_done = false;
        canJump = true;
        canSpawn = false;
        doAgain = false;
        isThumbAnimationPlaying = false;
        thumbAnimationIndex = -1;
        if (cars != null)
        {
            for (int i = 0; i < cars.Count; i++)
            {
                Destroy(cars[i]);
            }
            cars.Clear();
        }
    }

    public void StartTutorial(Vector3 pos)
    {
        start_position = pos;
        if (!isStarted)
        {
            ReadFile();
            StartCoroutine("ProcessTutorial");
        }
    }

    public void SetBanner()
    {
        isStarted = true;
        panel.gameObject.SetActive(true);
    }

    public void ProcessPlayerPerformance(TUTORIAL_TYPES type)
    {
        if (!is_swipe_down_done)
        {
            if (type == TUTORIAL_TYPES.WHELLIE)
                is_swipe_down_done = true;
        }
        else if (!is_swipe_right_done)
        {
            if (type == TUTORIAL_TYPES.WHELLIE_RIGHT)
                is_swipe_right_done = true;
        }
        else if (!is_swipe_left_done)
        {
            if (type == TUTORIAL_TYPES.WHELLIE_LEFT)
                is_swipe_left_done = true;
        }
    }

    public void DoAction(string str)
    {

    }

    private void Update()
    {
        if (isStarted)
        {
            if (Time.timeScale < 0.1)
            {
                if (panel.activeSelf)
                {
                    panel.SetActive(false);
                }
            }
            else
            {
                if (!panel.activeSelf)
                {
                    panel.SetActive(true);
                }
            }
        }

        if (isShowStartGamePanelStarted)
        {
            if (Time.timeScale < 0.1)
            {
                if (start_text.gameObject.transform.parent.gameObject.activeSelf)
                {
                    start_text.gameObject.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!start_text.gameObject.transform.parent.gameObject.activeSelf)
                {
                    start_text.gameObject.transform.parent.gameObject.SetActive(true);
                }
            }

        }
    }

    private void SpawnObstacles(float x, float z, string type)
    {
        int index = 0;

        if (type == "car")
        {
            index = UnityEngine.Random.Range(0, 5);
        }
        else if (type == "large_car")
        {
            index = 2;
        }
        else if (type == "small_car")
        {
            index = UnityEngine.Random.Range(0, 2);
        }
        else
            index = 5;

        GameObject cube = objectPool.GetTutorialCars(index);
        cube.transform.position = new Vector3(x, 0.2f, start_position.z + z);
        if (type == "large_car" || type == "small_car" || type == "car")
        {
            cube.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
            cube.transform.localRotation = Quaternion.Euler(0, 270, 0);
        cube.SetActive(true);
        VehicleMovementScript vecScript = cube.GetComponent<VehicleMovementScript>();
        if (vecScript != null)
        {
            Destroy(vecScript);
        }
        cars.Add(cube);

    }

    private void ReadFile()
    {
        if (total_data == null)
        {
            total_data = JsonMapper.ToObject(tutorial_asset.ToString());
        }

        JsonData blocks_array = total_data["blocks"];
        float start_position = 10f;
        for (int i = 0; i < blocks_array.Count; i++)
        {
            JsonData obj = blocks_array[i];

            int count = (int)obj["count"];
            int topZ = (int)obj["z"];

            start_position += topZ;
            for (int j = 0; j < count; j++)
            {
                float x = (int)obj["x1"];

                if (x < 5)
                {
                    SpawnObstacles(x, start_position, (string)obj["type"]);
                }

                float x2 = (int)obj["x2"];


                if (x2 < 5)
                {
                    SpawnObstacles(x2, start_position, (string)obj["type"]);
                }

                float x3 = (int)obj["x3"];

                if (x3 < 5)
                {
                    SpawnObstacles(x3, start_position, (string)obj["type"]);
                }

                int gap = (int)obj["gap"];

                start_position += gap;
            }
        }

    }

    IEnumerator ProcessTutorial()
    {
        while (true)
        {
            if (!GameManager.IS_TUTORIAL_PLAYING)
                break;

            if (total_data == null)
            {
                total_data = JsonMapper.ToObject(tutorial_asset.ToString());
            }

            JsonData control_point_array = total_data["control_points"];

            if (!isColliding)
            {
                for (int i = control_point_array.Count - 1; i > -1; i--)
                {
                    float pos = (int)control_point_array[i]["z"];

                    if (player.transform.position.z > pos)
                    {
                        if (currentAnimationIndex != i)
                        {
#if UNITY_EDITOR
                            string action = (string)control_point_array[i]["action"];
                            Debug.LogError("Control Point: " + i + " Pos :" + pos + " | action: " + action);
#endif
                            if (DidFinishThis(i))
                            {
                                isThumbAnimationPlaying = false;
                                DoAction(i);
                                currentAnimationIndex = i;
                            }
                            else
                            {

                                DoAction(i - 1, true);
                                currentAnimationIndex = i - 1;
                                thumbAnimationIndex = i - 1;
                                Collide(true);
                            }
                        }
                        break;
                    }
                }
            }
            yield return WAIT_BEFORE_SECOND;
        }
    }

    bool DidFinishThis(int anim)
    {
        bool result = false;
        if (anim > -1 && anim <= 4)
            result = true;
        else if (anim == 5 && is_swipe_down_done)
            result = true;
        else if (anim == 6 && is_swipe_right_done)
            result = true;
        else if (anim == 7 && is_swipe_left_done)
            result = true;

        return result;
    }

    public void DoAction(int index, bool isCollided = false)
    {
        string action = string.Empty;
        if (index == 0)
        {
            canJump = false;
            action = "RIGHT MOVE - Switch to left lane - Swipe right";
            DoThumbAnimation(0);
        }
        else if (index == 1)
        {
            canJump = false;
            action = "LEFT MOVE - Switch to left lane - Swipe Left";
            DoThumbAnimation(1);
        }
        else if (index == 2)
        {
            canJump = true;
            action = "JUMP - Small obstacles - Single Swipe Up";
            DoThumbAnimation(2);
        }
        else if (index == 3)
        {
            action = "DOUBLE JUMP - Big obstacles - Double Swipe Up";
            DoThumbAnimation(3);
        }
        else if (index == 4)
        {
            canSpawn = true;
            action = "WHEELIE - Mission count - Swipe Down";
            if (!isCollided)
                DoThumbAnimation(4);
        }
        else if (index == 5)
        {
            isStarted = false;
            GameManager.IS_TUTORIAL_PLAYING = false;
            panel.gameObject.SetActive(false);
            Reset();

            showGameStartedPanel();
        }
    }

    public void Collide(bool isWheelieProblem = false)
    {
        isColliding = true;
        charControls.enabled = false;
        playerRigidbody.isKinematic = true;
        playerRigidbody.useGravity = false;
        GameManager._instance.playerControls.playerAnimations.RestartAnimation();
        iTween.MoveTo(player, iTween.Hash("name", "Collide", "position", GetLastPosition(isWheelieProblem), "time", 1, "oncomplete", "OnCompleteTween", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.linear));

    }
    public void OnCompleteTween()
    {
        isColliding = false;
        charControls.enabled = true;
        playerRigidbody.isKinematic = false;
        playerRigidbody.useGravity = true;
        GameManager._instance.playerControls.playerAnimations.StartAnimation();
        DoThumbAnimation(thumbAnimationIndex);
    }

    Vector3 GetLastPosition(bool isWheelieProblem)
    {
        Vector3 position = player.transform.position;

        if (total_data == null)
        {
            total_data = JsonMapper.ToObject(tutorial_asset.ToString());
        }


        JsonData control_point_array = total_data["control_points"];

        int i;
        for (i = control_point_array.Count - 1; i >= 0; i--)
        {
            float pos = (int)control_point_array[i]["z"];

            if (player.transform.position.z > pos)
            {
                pos += 10f;
                position.z = pos;
                break;
            }
        }

        if (isWheelieProblem && i > 1)
        {
            i--;
            float pos = (int)control_point_array[i]["z"];
            pos += 30f;
            position.z = pos;
        }

        return position;
    }

    #region DO THUMB ANIMATIONS

    bool isThumbAnimationPlaying = false;
    bool doAgain = false;

    void DoThumbAnimation(int index)
    {
        if (isThumbAnimationPlaying)
            return;


        ResetThumb();
        thumbAnimationIndex = index;
        isThumbAnimationPlaying = true;

        int value = 400;

        switch (index)
        {
            case 0:
                doTweenX(value, 1f);
                break;
            case 1:
                doTweenX(-value, 1f);
                break;
            case 2:
                doTweenY(value, 1f);
                break;
            case 3:
                doAgain = !doAgain;
                doTweenY(value, 0.5f);
                break;
            case 4:
                doTweenY(-value, 1f);
                break;
            case 5:
                doAgain = !doAgain;
                doTweenX(value, 0.5f);
                break;
            case 6:
                doAgain = !doAgain;
                doTweenX(-value, 0.5f);
                break;
            case 7:
                iTween.StopByName("doTweenY");
                iTween.StopByName("doTweenX");
                thumb.gameObject.SetActive(false);
                break;
        }

    }

    void ResetThumb()
    {
        iTween.StopByName("doTweenY");
        iTween.StopByName("doTweenX");

        thumb.gameObject.SetActive(true);
        thumb.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
        Color32 newColor = Color.white;
        newColor.a = 255;
        thumb.color = newColor;
        thumbInitialPosition = new Vector2(0, 0);
        thumb.rectTransform.anchoredPosition = thumbInitialPosition;

        start_text.gameObject.transform.parent.gameObject.SetActive(false);
    }

    void doTweenY(int y, float time = 1)
    {
        if (y > 0)
        {
            thumb.rectTransform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else
        {
            thumb.rectTransform.localRotation = Quaternion.Euler(0, 0, -90);
        }

        iTween.ValueTo(thumb.gameObject, iTween.Hash("name", "doTweenY", "from", 0, "to", y, "onupdatetarget", this.gameObject, "onupdate", "OnUpdateY", "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteFristTween", "oncompletetarget", this.gameObject));
        iTween.ValueTo(thumb.gameObject, iTween.Hash("name", "fade", "from", 255, "to", 0, "onupdatetarget", this.gameObject, "onupdate", "OnUpdate", "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "OnFadeComplete", "oncompletetarget", this.gameObject));
    }

    public void OnUpdate(int f)
    {
        Color32 newColor = Color.white;
        newColor.a = (byte)f;
        thumb.color = newColor;
    }

    void OnUpdateY(float f)
    {
        thumbInitialPosition.y = f;
        thumb.rectTransform.anchoredPosition = thumbInitialPosition;
    }

    void doTweenX(int x, float time = 1)
    {
        if (x > 0)
        {
            thumb.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            thumb.rectTransform.localRotation = Quaternion.Euler(0, 0, 180);
        }

        iTween.ValueTo(thumb.gameObject, iTween.Hash("name", "doTweenX", "from", 0, "to", x, "onupdatetarget", this.gameObject, "onupdate", "OnUpdateX", "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteFristTween", "oncompletetarget", this.gameObject));
        iTween.ValueTo(thumb.gameObject, iTween.Hash("name", "fade", "from", 255, "to", 0, "onupdatetarget", this.gameObject, "onupdate", "OnUpdate", "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "OnFadeComplete", "oncompletetarget", this.gameObject));
    }

    void OnUpdateX(float f)
    {
        thumbInitialPosition.x = f;
        thumb.rectTransform.anchoredPosition = thumbInitialPosition;

    }

    public void OnCompleteFristTween()
    {
        isThumbAnimationPlaying = false;
        thumb.gameObject.SetActive(false);
        if (doAgain)
            DoThumbAnimation(thumbAnimationIndex);
    }

    #endregion

    #region LAST ANIMATION

    bool isShowStartGamePanelStarted = false;

    void showGameStartedPanel()
    {
        GameManager._instance.StartCoroutine("UpdateScore");
        iTween.StopByName("scale");
        iTween.StopByName("fade");


        isShowStartGamePanelStarted = true;

        iTween.Init(start_text.gameObject);
        ResetStartText();
        start_text.gameObject.transform.parent.gameObject.SetActive(true);
        iTween.ScaleBy(start_text.gameObject, iTween.Hash("name", "scale", "amount", new Vector3(2f, 2f, 2f), "time", 1, "easetype", iTween.EaseType.linear));
        iTween.ValueTo(start_text.gameObject, iTween.Hash("name", "fade", "from", 255, "to", 0, "onupdatetarget", this.gameObject, "onupdate", "OnUpdateFade", "time", 1, "easetype", iTween.EaseType.linear, "oncomplete", "OnFadeComplete", "oncompletetarget", this.gameObject));
    }

    void ResetStartText()
    {
        start_text.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Color32 newColor = Color.white;
        newColor.a = 255;
        start_text.color = newColor;
    }

    public void OnUpdateFade(int f)
    {
        Color32 newColor = Color.white;
        newColor.a = (byte)f;
        start_text.color = newColor;
    }

    public void OnFadeComplete()
    {
        isShowStartGamePanelStarted = false;
        start_text.gameObject.transform.parent.gameObject.SetActive(false);
    }

    #endregion
}
