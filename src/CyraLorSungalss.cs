/*
 * Dresses the CyraLor character in the saved sunglasses: on the first Update it loads that prefab
 * from Resources, instantiates it on the UI layer and passes the character's bones to its
 * PowerUpValues to attach. Calling AttachSunglass again through the static instance swaps the
 * model.
 */
using UnityEngine;

public class CyraLorSungalss : MonoBehaviour
{

    bool isAttached = false;
    public static CyraLorSungalss _instance = null;
    public Transform rootBone;
    Transform[] bones;
    GameObject sunglass;
    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        isAttached = false;
        // Start must fill bones before the first Update, since AttachSunglass passes them on.
        bones = rootBone.GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAttached)
        {
            isAttached = true;
            AttachSunglass();
        }
    }

    public void AttachSunglass()
    {
        isAttached = true;
        if (sunglass != null)
        {
            Destroy(sunglass);
            sunglass = null;
        }

        // A saved name containing "no" means no sunglasses; the previous model is already
        // destroyed by this point.
        if (PrefHelper.GetCurrentSunglass("CyraLor").Contains("no"))
            return;

        if (sunglass == null)
        {
            sunglass = Resources.Load<GameObject>("AmberGlass/" + PrefHelper.GetCurrentSunglass("CyraLor"));
            sunglass = Instantiate(sunglass) as GameObject;
            sunglass.layer = LayerMask.NameToLayer("UI");
            Setlayer();
            PowerUpValues pow = sunglass.GetComponent<PowerUpValues>();
            pow.AttachBones(bones, transform, rootBone);
        }

    }

    void Setlayer()
    {
        for (int i = 0; i < sunglass.transform.childCount; i++)
        {
            GameObject go = sunglass.transform.GetChild(i).gameObject;
            go.layer = LayerMask.NameToLayer("UI");
        }
    }

    void OnDisable()
    {
    }
}
