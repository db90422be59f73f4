/*
 * Swaps UI screens by instantiating prefabs and destroying the ones spawned before them, and keeps
 * a static instance so one manager serves the scene. Spawned objects are tracked in three lists by
 * role: main screens, extra overlays such as login and profile, and search entries. Each list has
 * its own remove method, and the creation methods clear their role's list before adding the new
 * object. Start schedules notifications and opens the home menu. On resume, OnApplicationPause
 * reads the rating and follow flags and may request a coin reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. A second manager destroys its own GameObject, so later code sees only the
    /// first one.
    /// </summary>
    public static MenuManager instance;

    /// <summary>
    /// Awake sets this to ML_MAX, so the first SwitchMenu call to a real menu passes the same-menu
    /// check.
    /// </summary>
    public MENU_LIST currentMenu;
    public MENU_LIST prevMenu;
    public SUB_MENU_LIST currentSubMenu;
    public SUB_MENU_LIST prevSubMenu;

    public UIPanel rootUiPanel;
    public Transform topPanelTransform;
    public GameObject prefabHomeMenu;
    public GameObject prefabQuestionDetails;
    public GameObject prefabProfileMenu;
    public GameObject prefabQuestionDetailsSpecial;
    public GameObject prefabLogin;
    public GameObject prefabEntrySearch;

    public GameObject goPopUp;
    public GameObject goLoadingScreen;

    public List<GameObject> listActiveObject;
    public List<GameObject> listExtraObject;
    public List<GameObject> listSearchObject;

    /// <summary>
    /// Each flag is read and then reset when the app resumes.
    /// </summary>
    public bool isRatingApp;
    public bool isFollowingFb;
    public bool isFollowingIg;
    public bool isFollowingTwitter;

	// Use this for initialization
	void Awake () 
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            // Returning here keeps a duplicate from overwriting instance or initialising its
            // lists.
            return;
        }

        instance = this;

        currentMenu = MENU_LIST.ML_MAX;
        prevMenu = MENU_LIST.ML_MAX;

        listActiveObject = new List<GameObject>();
        listExtraObject = new List<GameObject>();
        listSearchObject = new List<GameObject>();

        // These two objects stay active from Awake until Start turns them off.
        goPopUp.SetActive(true);
        goLoadingScreen.SetActive(true);
	}

    void Start()
    {
        goPopUp.SetActive(false);
        goLoadingScreen.SetActive(false);

        // Existing notifications are stopped before two new ones are scheduled. thisTimeSpan is
        // the delay of the exact one and the last argument of the repeating one.
        MiscHelper.instance.StopNotification();

        long thisTimeSpan = 172800;
        long repeatInterval = 604800;

        MiscHelper.instance.SetupNotificationRepeat(repeatInterval, "Yuk jawab pertanyaan yang baru saja ditambahkan di game ini!", true, thisTimeSpan);
        MiscHelper.instance.SetupNotificationExact(thisTimeSpan, "10 penjawab pertama akan mendapat berlian untuk ditukar dengan pulsa gratis! Makanya cek terus aplikasinya!", true);

        // currentMenu is still ML_MAX here, so this switch is accepted and the home prefab is
        // spawned.
        SwitchMenu(MENU_LIST.ML_HOME_MENU);
    }

    void Update()
    {
    }

    void OnApplicationPause(bool pause)
    {
        // Only a resume (pause == false) is handled. Pausing does nothing.
        if (pause == false)
        {
            if (isRatingApp || isFollowingFb || isFollowingTwitter || isFollowingIg)
            {
                // An fbId that is empty or equal to "-1" counts as not logged in. An error popup
                // is shown in one of two languages, chosen by IsEnglishVersion, and no reward is
                // requested.
                if (string.IsNullOrEmpty(UserManager.instance.fbId) || string.Compare(UserManager.instance.fbId, "-1") == 0)
                {
                    if (UserManager.instance.IsEnglishVersion())
                        PopUpManager.instance.SetUpSingleButtonPopup("ERROR", "Please log in first to use this feature!");
                    else
                        PopUpManager.instance.SetUpSingleButtonPopup("ERROR!", "Anda harus melakukan proses login sebelum bisa mengakses fitur ini.");
                }
                else
                {
                    // The else chain requests at most one reward per resume, in the order review,
                    // fb, twitter, ig. For example, if isRatingApp is set but isReviewed is true,
                    // the fb check runs next.
                    if (isRatingApp && !UserManager.instance.isReviewed)
                        ServerManager.instance.DBAddCoins(UserManager.instance.fbId, UserManager.instance.coins, "review");
                    else
                    {
                        if (isFollowingFb && !UserManager.instance.isFbFollowed)
                            ServerManager.instance.DBAddCoins(UserManager.instance.fbId, UserManager.instance.coins, "fb");
                        else
                        {
                            if (isFollowingTwitter && !UserManager.instance.isTwitterFollowed)
                                ServerManager.instance.DBAddCoins(UserManager.instance.fbId, UserManager.instance.coins, "twitter");
                            else
                            {
                                if (isFollowingIg && !UserManager.instance.isInstagramFollowed)
                                    ServerManager.instance.DBAddCoins(UserManager.instance.fbId, UserManager.instance.coins, "ig");
                            }
                        }
                    }
                }
            }

            // The flags are cleared on every resume, whether or not a reward was requested.
            isRatingApp = false;
            isFollowingFb = false;
            isFollowingTwitter = false;
            isFollowingIg = false;
        }
    }

    public bool SwitchMenu(MENU_LIST requestedMenu)
    {
        // Values ordered at or after ML_POP_UP are refused, which relies on the enum's ordering.
        if (requestedMenu >= MENU_LIST.ML_POP_UP)
            return false;

        if (requestedMenu == currentMenu)
            return false;

        // The previous menu is recorded before any objects are removed.
        prevMenu = currentMenu;
        currentMenu = requestedMenu;

        RemoveActiveGameObject();
        // The banner is hidden for every menu, and only the home case turns it back on.
        HeaderBannerManager.instance.gameObject.SetActive(false);

        // A menu with no case here still returns true, but it leaves no active screen, because the
        // old objects are already destroyed.
        switch(requestedMenu)
        {
            case MENU_LIST.ML_HOME_MENU:
                {
                    HeaderBannerManager.instance.gameObject.SetActive(true);

                    InstantiateObject(prefabHomeMenu);

                    break;
                }

            case MENU_LIST.ML_QUESTION_DETAILS:
                {
                    GameObject thisPrefabDetails = prefabQuestionDetails;

                    // The special prefab replaces the normal one when ContentManager reports the
                    // active type as special.
                    if (ContentManager.instance.activeTypeIsSpecial)
                        thisPrefabDetails = prefabQuestionDetailsSpecial;

                    InstantiateObject(thisPrefabDetails);

                    break;
                }
        }

        return true;
    }

    public bool SwitchSubMenu(SUB_MENU_LIST requestedSubMenu, bool fromSwitchingMenu = false)
    {
        // SML_MAX is always refused. fromSwitchingMenu lets the current submenu be applied again.
        if (requestedSubMenu == SUB_MENU_LIST.SML_MAX || (!fromSwitchingMenu && requestedSubMenu == currentSubMenu))
            return false;

        prevSubMenu = currentSubMenu;
        currentSubMenu = requestedSubMenu;

        // All three lists are cleared, and nothing new is spawned.
        RemoveActiveGameObject();
        RemoveExtraObjects();
        RemoveSearchObjects();

        return true;
    }

    public void RemoveActiveGameObject()
    {
        // Walking backwards keeps RemoveAt from shifting entries that have not been visited yet.
        for (int i = listActiveObject.Count - 1; i >= 0; --i)
        {
            Destroy(listActiveObject[i]);
            listActiveObject.RemoveAt(i);
        }
    }

    private void InstantiateObject(GameObject thePrefabObject)
    {
        GameObject tempGameObject = CreateNewObject(thePrefabObject, rootUiPanel.transform);
        listActiveObject.Add(tempGameObject);
    }

    public GameObject CreateNewObject(GameObject thePrefabObject, Transform theTransform = null)
    {
        GameObject tempGameObject = Instantiate<GameObject>(thePrefabObject);

        // With a null transform the object stays unparented, so the zero localPosition is a world
        // position.
        if (theTransform != null)
            tempGameObject.transform.parent = theTransform;

        tempGameObject.transform.localPosition = Vector3.zero;
        tempGameObject.transform.localScale = Vector3.one;

        return tempGameObject;
    }

    public GameObject CreateNewEntrySearchObject()
    {
        // Clearing first means this method leaves one search entry in the list.
        RemoveSearchObjects();

        GameObject tempGameObject = CreateNewObject(prefabEntrySearch, rootUiPanel.transform);
        listSearchObject.Add(tempGameObject);

        return tempGameObject;
    }

    public GameObject CreateNewDetailsObject(string theTypeDetails)
    {
        // Existing extras are removed even when the type is unknown and null is returned.
        RemoveExtraObjects();

        switch(theTypeDetails)
        {
            case "login":
                {
                    // A login object goes under topPanelTransform, not under rootUiPanel.
                    GameObject tempGameObject = CreateNewObject(prefabLogin, topPanelTransform);
                    listExtraObject.Add(tempGameObject);

                    return tempGameObject;
                }
        }

        return null;
    }

    public void RemoveExtraObjects()
    {
        for (int i = listExtraObject.Count - 1; i >= 0; --i)
            Destroy(listExtraObject[i]);
        listExtraObject.Clear();
    }

    public void RemoveSearchObjects()
    {
        for (int i = listSearchObject.Count - 1; i >= 0; --i)
            Destroy(listSearchObject[i]);
        listSearchObject.Clear();
    }

    public void CreateProfileMenu()
    {
        // Profile and login share listExtraObject, so opening either one destroys the other.
        RemoveExtraObjects();

        GameObject tempGameObject = CreateNewObject(prefabProfileMenu, rootUiPanel.transform);
        listExtraObject.Add(tempGameObject);
    }

    public void DestroyProfileMenu()
    {
        // This removes every extra object, including a login object if one is open.
        RemoveExtraObjects();
    }
}
