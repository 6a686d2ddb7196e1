/*
 * Is the title menu: single-player, multiplayer and tutorial buttons, plus corner buttons that
 * slide a store overlay or an options overlay across the screen. menuState selects the overlay.
 * slickUIUpdate eases each overlay's x offset toward 0 when it is selected and toward 720
 * otherwise, and drawSlickUI draws an overlay while it is selected or still moving. Leaving for
 * single or multiplayer instantiates the next panel's prefab and sets toDestroy, so this object
 * destroys itself once its exit tween reports the off state. An opening count kept in PlayerPrefs
 * triggers an ad.
 */
using UnityEngine;

public class MainMenu : SlickUIBase
{
    /// <summary>
    /// Persisted across sessions; each setter call saves PlayerPrefs immediately.
    /// </summary>
    int mainMenuOpenCount
    {
        get
        {
            return PlayerPrefs.GetInt("mainMenuOpenCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mainMenuOpenCount", value);
            PlayerPrefs.Save();
        }
    }

    enum MenuState
    {
        normal,
        options,
        store
    }

    private MenuState _menuState;
    MenuState menuState
    {
        get
        {
            return _menuState;
        }
        // On a change into options or store, that overlay's offset jumps to minus the native
        // width, so it slides in from the left. Leaving a state changes no offset, so the overlay
        // slides out to the right from where it is.
        set
        {
            if (value != menuState)
            {
                if (value == MenuState.options)
                {
                    optionsXOffset = -GlobalData.instance.nativeResolution.x;
                }

                if (value == MenuState.store)
                {
                    storeXOffset = -GlobalData.instance.nativeResolution.x;
                }
            }
            _menuState = value;
        }
    }
    public GameObject singlePlayerUI;
    public GameObject multiPlayerUI;
    public Texture2D singlePlayerUp;
    public Texture2D singlePlayerDown;
    public Texture2D multiPlayerUp;
    public Texture2D multiPlayerDown;
    public Texture2D tutorialUp;
    public Texture2D tutorialDown;

    public Texture2D restoreButtonUp;
    public Texture2D restoreButtonDown;
    public Texture2D optionsButtonUp;
    public Texture2D optionsButtonDown;
    public Texture2D storeButtonUp;
    public Texture2D storeButtonDown;

    public Texture2D overlayTitleTexture;
    public Texture2D overlayCloseButtonUp;
    public Texture2D overlayCloseButtonDown;

    public Texture2D notificationOnUp;
    public Texture2D notificationOnDown;
    public Texture2D notificationOffUp;
    public Texture2D notificationOffDown;
    public Texture2D soundOnUp;
    public Texture2D soundOnDown;
    public Texture2D soundOffUp;
    public Texture2D soundOffDown;

    public Texture2D purchaseUp;
    public Texture2D purchaseDown;
    public Texture2D purchaseLocked;

    //rects
    Rect singlePlayerButtonRect = new Rect(250,235,220,50);
    Rect multiPlayerButtonRect = new Rect(250,300,220,50);
    Rect tutorialButtonRect = new Rect(260,370,200,50);

    Rect overlayRect = new Rect(120,120,480,280);
    Rect overlayTitleRect = new Rect(160,90,200,50);
    Rect overlayCloseRect = new Rect(475,375,140,50);

    Rect optionsButtonRect = new Rect(0,0,100,80);
    Rect storeButtonRect = new Rect(620,0,100,80);

    //overlay-rects
    Rect notifcationsRect = new Rect(180,180,360,50);
    Rect soundRect = new Rect(210,265,270,65);

    Rect storeButtonsRect = new Rect(140,150,440,220);
    float storeButtonBuffer = 4;

    Rect restoreRect = new Rect(160,410,250,45);

    //internal
    float optionsXOffset = 720;
    float storeXOffset = 720;

    bool toDestroy;

    PIDManager.PIDEnum[] buttonPIDEnums = new PIDManager.PIDEnum[]{
        PIDManager.PIDEnum.characterPack,
        PIDManager.PIDEnum.levelPack,
        PIDManager.PIDEnum.unlimitedRounds,
        PIDManager.PIDEnum.unlockAll
    };

    string[] buttonTexts = new string[]{
        "Character Pack",
        "Level Pack",
        "Unlimited Rounds",
        "Unlock All"
    };

    public override void Awake()
    {
        stateChange += handleStateChange;
       
        base.Awake();
    }

    void Start()
    {
        // The count runs from 1 to 10. When Start finds 10, it shows an ad and resets the count,
        // then increments to 1. The first ad therefore comes on the 11th opening and then on every
        // tenth one after that.
        if (mainMenuOpenCount == 10)
        {
            LoadingUI.instance.callInAd();
            mainMenuOpenCount = 0;
        }
        mainMenuOpenCount++;
        storeXOffset = optionsXOffset = 720;
    }

    protected override bool initialVisibility
    {
        get 
        {
            return false;
        }
    }

    void handleStateChange(SlickUIState slickUIState)
    {
        // The background swap happens only when the menu enters from the left, which is a return
        // from another panel rather than the first appearance.
        if(slickUIState == SlickUIState.entering && enterMethod == TweenMethods.left){
            foreach (Background background in UIBase.getUITypes<Background>())
            {
                if (background.backgroundName == "mainMenu")
                {
                    background.enter(TweenMethods.left);
                }
                else
                {
                    background.exit(TweenMethods.right);
                }
            }
        }

        // Set when leaving for another panel; the object is removed only after its exit tween has
        // finished.
        if(toDestroy && slickUIState == SlickUIState.off){
            Destroy(gameObject);
        }
    }

    bool tutorialEntered
    {
        get
        {
            // Stored as 1 or 0, because PlayerPrefs has no bool type.
            return PlayerPrefs.GetInt("tutorialEntered", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("tutorialEntered", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    protected override void slickUIUpdate()
    {
        float targetX = menuState == MenuState.store? 0 : 720;
        
        // The lerp factor is the unscaled frame time times 3000 divided by the remaining distance,
        // so the offset moves about 3000 units per real second. For example, 0 to 720 at 60 fps
        // moves 50 per frame and takes about 15 frames. Mathf.Lerp clamps the factor to 1, so the
        // last step lands exactly on the target.
        storeXOffset = Mathf.Lerp(storeXOffset, targetX, (Time.deltaTime / Time.timeScale) * (3000 / Mathf.Abs(targetX - storeXOffset)));
        // Keeps the store drawn while it is still sliding out after being deselected.
        showStore = storeXOffset != targetX || menuState == MenuState.store;

        targetX = menuState == MenuState.options? 0 : 720;

        optionsXOffset = Mathf.Lerp(optionsXOffset, targetX, (Time.deltaTime / Time.timeScale) * (3000 / Mathf.Abs(targetX - optionsXOffset)));
        showOptions = optionsXOffset != targetX || menuState == MenuState.options;
    }
    
    bool showStore;
    bool showOptions;

    protected override void drawSlickUI()
    {
        // While an overlay is open, key and mouse events are blanked so the main buttons
        // underneath cannot be pressed through it.
        if (menuState != MenuState.normal)
        {
            if (Event.current.isKey || Event.current.isMouse)
            {
                Event.current = new Event();
            }
        }
     
        if (UIUtilities.texturedButton(singlePlayerButtonRect, singlePlayerUp, singlePlayerDown))
        {
            // The first press of either play button sends the player to the tutorial instead;
            // later presses go through normally.
            if (!tutorialEntered)
            {
                launchTutorial();
            }
            else
            {
                SinglePlayerLevelSelect levelSelect = (Instantiate(singlePlayerUI) as GameObject).GetComponentInChildren<SinglePlayerLevelSelect>();
                toDestroy = true;
                exit(TweenMethods.left);
                levelSelect.enter(TweenMethods.right);
            }
        }

        if (UIUtilities.texturedButton(multiPlayerButtonRect, multiPlayerUp, multiPlayerDown))
        {
            if (!tutorialEntered)
            {
                launchTutorial();
            }
            else if (LevelManager.availableRounds <= 0)
            {
                LoadingUI.instance.callInAreYouSure("You are out of rounds\nMore will be unlocked soon!", new ButtonTextActionPair[]{
                    new ButtonTextActionPair("Get Unlimited", buyUnlimited),
                    new ButtonTextActionPair("Get More", buyMoreRounds),
                    new ButtonTextActionPair("Back", null)
                });
            }
            else
            {
                MPPGModeUI modeUI = (Instantiate(multiPlayerUI) as GameObject).GetComponentInChildren<MPPGModeUI>();
                toDestroy = true;
                exit(TweenMethods.left);
                modeUI.enter(TweenMethods.right);
            }
        }

        // Black copy offset 1 right and 1 down acts as the tutorial button's shadow.
        GUI.color = Color.black;
        Rect r = tutorialButtonRect;
        r.x++;
        r.y++;
        GUI.DrawTexture(r, tutorialUp);
        GUI.color = Color.white;
        if (UIUtilities.texturedButton(tutorialButtonRect, tutorialUp, tutorialDown))
        {
            launchTutorial();
        }

        // Restores the real event so the overlays and corner buttons below still receive input.
        Event.current = currentEvent;

        GUI.skin = UIManager.instance.skin;

        if (showStore)
        {
            drawStore(storeXOffset);
        }

        if (showOptions)
        {
            drawOptions(optionsXOffset);
        }

        r = storeButtonRect;
        r.x -= 2;
        r.y += 2;
        GUI.color = Color.black;
        GUI.DrawTexture(r, storeButtonUp);
        GUI.color = Color.white;
        if (UIUtilities.texturedButton(storeButtonRect, storeButtonUp, storeButtonDown))
        {
            // Pressing a corner button again returns to normal, which slides its overlay back out.
            menuState = menuState == MenuState.store ? MenuState.normal : MenuState.store;
        }

        r = optionsButtonRect;
        r.x += 2;
        r.y += 2;
        GUI.color = Color.black;
        GUI.DrawTexture(r, optionsButtonUp);
        GUI.color = Color.white;
        if (UIUtilities.texturedButton(optionsButtonRect, optionsButtonUp, optionsButtonDown))
        {
            menuState = menuState == MenuState.options ? MenuState.normal : MenuState.options;
        }
    }

    void buyMoreRounds()
    {
        GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.moreRounds);
    }

    void buyUnlimited()
    {
        GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.unlimitedRounds);
    }
    
    /// <summary>
    /// Draws the store at the given horizontal offset: a full-screen box, the shared overlay frame,
    /// four product buttons and a restore button.
    /// </summary>
    void drawStore(float xOffset)
    {
        Rect r = UIUtilities.fullScreenRect;
        r.x += xOffset;
        GUI.Box(r, string.Empty);

        drawOverlayBackground(xOffset, "Store");

        r = storeButtonsRect;
        r.x += xOffset;
        int index = 0;
        // Four divisions, matched by index to buttonPIDEnums and buttonTexts.
        foreach (Rect rr in UIUtilities.getRectDivisions(r, 1, 4))
        {
            // An owned product is drawn greyed with the locked texture. Input events are cleared
            // for it, so the press cannot register.
            if (GlobalData.instance.pidManager.getProductQuantity(buttonPIDEnums[index]) > 0)
            {
                if (Event.current.isKey || Event.current.isMouse)
                {
                    Event.current = null;
                }
                GUI.color = Color.white * 0.75f ;
                UIUtilities.texturedButton(UIUtilities.addBufferToRect(rr, Vector2.up * storeButtonBuffer), purchaseLocked, purchaseLocked,
                buttonTexts[index], true);
            }else if (UIUtilities.texturedButton(UIUtilities.addBufferToRect(rr, Vector2.up * storeButtonBuffer), purchaseUp, purchaseDown,
                buttonTexts[index], true))
            {
                //purchase this product
                GlobalData.instance.pidManager.purchaseProduct(buttonPIDEnums[index]);
            }

            GUI.color = Color.white;
            // Colour and event are reset on every pass so a locked button does not affect the next
            // one.
            Event.current = currentEvent;
            index++;
        }

        r = restoreRect;
        r.x += xOffset;
        GUI.Box(r, string.Empty);
        GUI.Box(r, string.Empty);
        GUI.Box(r, string.Empty);

        // The click is detected by this empty-text button. The textured call below only draws the
        // "Restore" label, inset by 5, and its result is ignored.
        if (GUI.Button(r, string.Empty))
        {
            GlobalData.instance.pidManager.restoreProducts();
        }

        UIUtilities.texturedButton(UIUtilities.addBufferToRect(r, Vector2.one * 5), null, null, "Restore", true);

    }

    /// <summary>
    /// Draws the options overlay with notification and sound toggles; each toggle's textures
    /// reflect the setting's current value.
    /// </summary>
    void drawOptions(float xOffset)
    {
        Rect r = UIUtilities.fullScreenRect;
        r.x += xOffset;
        GUI.Box(r, string.Empty);

        drawOverlayBackground(xOffset, "Options");

        r = notifcationsRect;
        r.x += xOffset;
        if (UIUtilities.texturedButton(r, NotificationsManager.notificationsActive ? notificationOnUp : notificationOffUp,
            NotificationsManager.notificationsActive ? notificationOnDown : notificationOffDown))
        {
            NotificationsManager.notificationsActive = !NotificationsManager.notificationsActive;
        }

        r = soundRect;
        r.x += xOffset;
        if (UIUtilities.texturedButton(r, !SoundManager.muted ? soundOnUp : soundOffUp,
            !SoundManager.muted ? soundOnDown : soundOffDown))
        {
            SoundManager.muted = !SoundManager.muted;
        }

    }

    /// <summary>
    /// Draws the shared overlay frame at the given offset: the panel boxes, the title texture and
    /// label with a black shadow offset 2 down-right, and the close button.
    /// </summary>
    void drawOverlayBackground(float xOffset, string overlayTitleText)
    {
        //overlay
        Rect r = overlayRect;
        r.x += xOffset;
        GUI.Box(r, string.Empty);
        GUI.Box(r, string.Empty);
        GUI.Box(r, string.Empty);

        //title
        r = overlayTitleRect;
        r.x += xOffset;
        Rect r2 = r;
        r2.x += 2;
        r2.y += 2;
        GUI.color = Color.black;
        GUI.DrawTexture(r2, overlayTitleTexture);
        GUI.color = Color.white;
        GUI.DrawTexture(r, overlayTitleTexture);
        GUI.color = Color.black;
        GUI.Label(r2, overlayTitleText);
        GUI.color = Color.white;
        GUI.Label(r, overlayTitleText);

        //close button
        r = overlayCloseRect;
        r.x += xOffset;
        if (UIUtilities.texturedButton(r, overlayCloseButtonUp, overlayCloseButtonDown,
            "Close", true, Vector2.up * -6))
        {
            // Returning to normal sends the overlay sliding off to the right through
            // slickUIUpdate.
            menuState = MenuState.normal;
        }
    }

    void launchTutorial()
    {
        // Marks the tutorial as seen so later play presses skip it. It also sets the tutorial mode
        // with no level before loading the first tutorial scene.
        tutorialEntered = true;
        RoundManager.customRoundData.gameType = LevelData.GameMode.tutorial;
        RoundManager.customRoundData.currentLevel = null;
        Application.LoadLevel("Tutorial1");
    }
}
