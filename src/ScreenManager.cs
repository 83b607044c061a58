/*
 * Runs navigation for a menu-and-game UI by sliding panel GameObjects on and off screen with
 * DOTween sequences and switching which ones are active. Start caches off-screen offsets from the
 * screen size, calls Init on the panel components and then selects the home tab. SetCurrentTab
 * resets the menu to one of three tabs, showing one top-level panel and hiding the game, finish,
 * shop, help and rate panels. The other Show and Back methods slide one panel in while pushing
 * another out, and deactivate the hidden one in a callback after the tween. currentTab decides
 * which panel the levels panel swaps with, and the shop and help panels are reparented so their
 * Back methods can tell from the parent where to return.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// The values double as indices into arrowPositionArray, so their order must match the three
    /// entries built in Start.
    /// </summary>
    public enum Tab
    {
        HOME,
        PACKS,
        OPTIONS
    }

    // -------------------------------------
    // Public fields
    // -------------------------------------
    public Transform homeScreenTransfrom;
    public Transform gameScreenTransform;

    public PackList packList;
    public LevelGrid levelGrid;
    public HomePanel homePanel;
    public ShopPanel shopPanel;
    public HelpPanel helpPanel;
    public OptionsPanel optionsPanel;

    public GameObject homePanelGO;
    public GameObject packsPanelGO;
    public GameObject levelsPanelGO;
    public GameObject optionsPanelGO;
    public GameObject shopPanelGO;
    public GameObject helpPanelGO;

    public Image homeTab;
    public Image packsTab;
    public Image optionsTab;
    public Transform arrowTransform;
    /// <summary>
    /// Holds one arrow local position per Tab, indexed by casting the enum to int. It is filled
    /// only in Start, so SetCurrentTab cannot run before Start has run.
    /// </summary>
    private Vector2[] arrowPositionArray;
    
    /// <summary>
    /// tabColorSelected goes on the image of the current tab and tabColorNormal on the other two.
    /// </summary>
    public Color tabColorNormal;
    public Color tabColorSelected;
    
    public WordSelector wordSelector;

    public FinishPanel finishPanel;
    public FinishPackPanel finishPackPanel;

    public GameObject gameScreenGo;
    public GameObject gamePanelGO;
    public GameObject finishPanelGO;
    public GameObject finishPackPanelGO;

    /// <summary>
    /// Animated separately from the finish panel in ShowFinishPanel, so it appears only after the
    /// panel has landed.
    /// </summary>
    public GameObject finishPanelNextButtonGO;
    
    public UnlockPackDialog unlockPackDialog;
    public GameObject unlockPackDialogGO;
    
    public RateDialog rateDialog;
    public GameObject rateDialogGO;
    
    // -------------------------------------
    // Private and protected fields
    // -------------------------------------
    private Tab currentTab;

    /// <summary>
    /// Offsets of one full screen width or height. Panels are placed here before sliding to zero,
    /// or slide here to leave the screen. On a 1080x1920 screen they are (1080,0), (-1080,0) and
    /// (0,1920).
    /// </summary>
    private Vector2 rightOfScreenVector;
    private Vector2 leftOfScreenVector;
    private Vector2 topOfScreenVector;

    /// <summary>
    /// Both values are fractions of the screen height, read at Start. With a height of 1920 the
    /// button starts at y = -1029.12 and ShowFinishPanel raises it to y = -892.8.
    /// </summary>
    private Vector2 finishPanelNextPosition;
    private float finishPanelNextPositionY;

    // -------------------------------------
    // Methods
    // -------------------------------------
    void Start()
    {
        // The screen size is read once here. The cached vectors do not follow a later change in
        // resolution, but the Screen.width and Screen.height calls in the tween methods are read
        // fresh on each call.
        rightOfScreenVector = new Vector2(Screen.width, 0);
        leftOfScreenVector = new Vector2(-Screen.width, 0);
        topOfScreenVector = new Vector2(0, Screen.height);
        finishPanelNextPosition = new Vector2(0, -0.536f * Screen.height);
        finishPanelNextPositionY = -0.465f * Screen.height;

        // Each panel is initialized before SetCurrentTab below calls UpdateItems on the home
        // panel.
        homePanel.Init();
        packList.Init();
        optionsPanel.Init();
        levelGrid.Init();
        wordSelector.Init();
        finishPanel.Init();
        finishPackPanel.Init();
        shopPanel.Init();
        unlockPackDialog.Init();

        // The game screen root stays active from here on. SetCurrentTab hides the game panel
        // inside it.
        gameScreenGo.SetActive(true);

        // The arrow's x moves by ±30% of the width and its y is 3% of the height. On 1080x1920
        // this gives HOME (324, 57.6), PACKS (0, 57.6) and OPTIONS (-324, 57.6).
        arrowPositionArray = new Vector2[3];
        arrowPositionArray[(int)Tab.HOME] = new Vector2(Screen.width * 0.3f, Screen.height * 0.03f);
        arrowPositionArray[(int)Tab.PACKS] = new Vector2(0f, Screen.height * 0.03f);
        arrowPositionArray[(int) Tab.OPTIONS] = new Vector2(-Screen.width * 0.3f, Screen.height * 0.03f);
        
        SetCurrentTab(Tab.HOME);
    }

    /// <summary>
    /// Casts without a range check. A value outside 0 to 2 matches no case in the switch below, so
    /// nothing changes.
    /// </summary>
    public void SetCurrentTab(int t)
    {
        SetCurrentTab((Tab) t);
    }
    
    /// <summary>
    /// Every case hides the same group of panels and recolours all three tab images, so the menu
    /// ends in the same state whatever was showing before. Only the arrow is animated, over 0.3 s,
    /// and everything else switches at once.
    /// </summary>
    public void SetCurrentTab(Tab tab)
    {
        switch (tab)
        {
            case Tab.HOME:
                currentTab = Tab.HOME;
                arrowTransform.DOLocalMove(arrowPositionArray[(int) Tab.HOME], 0.3f);

                homePanel.UpdateItems();
                // The slide transitions can leave this panel parked at x = Screen.width, so its
                // position is reset before it is shown.
                homePanelGO.transform.localPosition = Vector2.zero;
                homePanelGO.SetActive(true);
                packsPanelGO.SetActive(false);
                optionsPanelGO.SetActive(false);
                levelsPanelGO.SetActive(false);
                gamePanelGO.SetActive(false);
                finishPanelGO.SetActive(false);
                finishPackPanelGO.SetActive(false);
                shopPanelGO.SetActive(false);
                helpPanelGO.SetActive(false);
                rateDialogGO.SetActive(false);

                homeTab.color = tabColorSelected;
                packsTab.color = tabColorNormal;
                optionsTab.color = tabColorNormal;
                break;
            case Tab.PACKS:
                currentTab = Tab.PACKS;
                arrowTransform.DOLocalMove(arrowPositionArray[(int) Tab.PACKS], 0.3f);

                packList.UpdateItems();
                // Resets the position for the same reason as the home panel, because
                // ShowLevelsPanel pushes this panel to Screen.width.
                packsPanelGO.transform.localPosition = Vector2.zero;
                homePanelGO.SetActive(false);
                packsPanelGO.SetActive(true);
                optionsPanelGO.SetActive(false);
                levelsPanelGO.SetActive(false);
                gamePanelGO.SetActive(false);
                finishPanelGO.SetActive(false);
                finishPackPanelGO.SetActive(false);
                shopPanelGO.SetActive(false);
                helpPanelGO.SetActive(false);
                rateDialogGO.SetActive(false);

                homeTab.color = tabColorNormal;
                packsTab.color = tabColorSelected;
                optionsTab.color = tabColorNormal;
                break;
            case Tab.OPTIONS:
                currentTab = Tab.OPTIONS;
                arrowTransform.DOLocalMove(arrowPositionArray[(int) Tab.OPTIONS], 0.3f);

                homePanelGO.SetActive(false);
                packsPanelGO.SetActive(false);
                optionsPanelGO.SetActive(true);
                // Here the panel is refreshed after activation, while the home and packs cases
                // refresh before they activate their panels.
                optionsPanel.UpdateItems();
                levelsPanelGO.SetActive(false);
                gamePanelGO.SetActive(false);
                finishPanelGO.SetActive(false);
                finishPackPanelGO.SetActive(false);
                shopPanelGO.SetActive(false);
                helpPanelGO.SetActive(false);
                rateDialogGO.SetActive(false);

                homeTab.color = tabColorNormal;
                packsTab.color = tabColorNormal;
                optionsTab.color = tabColorSelected;
                break;
        }
    }

    /// <summary>
    /// The levels panel starts one screen to the left and reaches zero in 0.4 s, while the current
    /// tab's panel moves to x = Screen.width. Append and Join form a single 0.4 s step, so the
    /// callback that deactivates the covered panel runs only when both moves have finished.
    /// </summary>
    public void ShowLevelsPanel()
    {
        if (currentTab == Tab.HOME)
        {
            levelGrid.UpdateItems();
            levelsPanelGO.transform.localPosition = leftOfScreenVector;
            levelsPanelGO.SetActive(true);
            var seq = DOTween.Sequence();
            // The ease is set on the whole sequence, so OutQuad shapes its full timeline rather
            // than each tween.
            seq.SetEase(Ease.OutQuad);
            seq.Append(levelsPanelGO.transform.DOLocalMoveX(0, 0.4f));
            seq.Join(homePanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
            seq.AppendCallback(() =>
            {
                homePanelGO.SetActive(false);
            });
        }else if (currentTab == Tab.PACKS)
        {
            levelGrid.UpdateItems();
            levelsPanelGO.transform.localPosition = leftOfScreenVector;
            levelsPanelGO.SetActive(true);
            var seq = DOTween.Sequence();
            seq.SetEase(Ease.OutQuad);
            seq.Append(levelsPanelGO.transform.DOLocalMoveX(0, 0.4f));
            seq.Join(packsPanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
            seq.AppendCallback(() =>
            {
                packsPanelGO.SetActive(false);
            });
        }
    }
    
    /// <summary>
    /// Mirrors ShowLevelsPanel in the opposite direction. The returning panel starts one screen to
    /// the right and the levels panel leaves to x = -Screen.width, with InQuad easing, before it is
    /// deactivated.
    /// </summary>
    public void BackFromLevelsPanel()
    {
        if (currentTab == Tab.HOME)
        {
            homePanel.UpdateItems();
            homePanelGO.transform.localPosition = rightOfScreenVector;
            homePanelGO.SetActive(true);
            var seq = DOTween.Sequence();
            seq.SetEase(Ease.InQuad);
            seq.Append(homePanelGO.transform.DOLocalMoveX(0, 0.4f));
            seq.Join(levelsPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
            seq.AppendCallback(() =>
            {
                levelsPanelGO.SetActive(false);
            });
        }else if (currentTab == Tab.PACKS)
        {
            packList.UpdateItems();
            packsPanelGO.transform.localPosition = rightOfScreenVector;
            packsPanelGO.SetActive(true);
            var seq = DOTween.Sequence();
            seq.SetEase(Ease.InQuad);
            seq.Append(packsPanelGO.transform.DOLocalMoveX(0, 0.4f));
            seq.Join(levelsPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
            seq.AppendCallback(() =>
            {
                levelsPanelGO.SetActive(false);
            });
        }
    }
    
    /// <summary>
    /// Reparenting under the home screen is what BackFromShopPanel later checks. Sibling index 5
    /// fixes the panel's place in its parent's child order, which sets what draws over it.
    /// </summary>
    public void ShowShopPanelInHomeScreen()
    {
        shopPanel.transform.SetParent(homeScreenTransfrom);
        shopPanel.transform.SetSiblingIndex(5);
        shopPanel.UpdateItems();
        shopPanelGO.transform.localPosition = leftOfScreenVector;
        shopPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(shopPanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(homePanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            homePanelGO.SetActive(false);
        });
    }
    
    public void BackFromShopPanelInHomeScreen()
    {
        homePanel.UpdateItems();
        homePanelGO.transform.localPosition = rightOfScreenVector;
        homePanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(homePanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(shopPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            shopPanelGO.SetActive(false);
        });
    }
    
    /// <summary>
    /// Moves the shop under the game screen so BackFromShopPanel returns to the game panel. Unlike
    /// the home-screen version, no sibling index is set here.
    /// </summary>
    public void ShowShopPanelInGameScreen()
    {
        shopPanel.transform.SetParent(gameScreenTransform);
        shopPanel.UpdateItems();
        shopPanelGO.transform.localPosition = leftOfScreenVector;
        shopPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(shopPanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(gamePanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            gamePanelGO.SetActive(false);
        });
    }
    
    public void BackFromShopPanelInGameScreen()
    {
        // updateCoin is called on the word selector before the game panel slides back in from the
        // right.
        wordSelector.updateCoin();
        gamePanelGO.transform.localPosition = rightOfScreenVector;
        gamePanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(gamePanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(shopPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            shopPanelGO.SetActive(false);
        });
    }
    
    /// <summary>
    /// Chooses the return path from wherever the last Show method parented the shop panel. Any
    /// parent other than the home screen leads back to the game panel.
    /// </summary>
    public void BackFromShopPanel()
    {
        if (shopPanelGO.transform.parent.Equals(homeScreenTransfrom))
        {
            BackFromShopPanelInHomeScreen();
        }
        else
        {
            BackFromShopPanelInGameScreen();
        }
    }
    
    /// <summary>
    /// Same pattern as the shop panel, with sibling index 6 and no UpdateItems call on the help
    /// panel.
    /// </summary>
    public void ShowHelpPanelInHomeScreen()
    {
        helpPanel.transform.SetParent(homeScreenTransfrom);
        helpPanel.transform.SetSiblingIndex(6);
        helpPanelGO.transform.localPosition = leftOfScreenVector;
        helpPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(helpPanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(homePanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            homePanelGO.SetActive(false);
        });
    }
    
    public void BackFromHelpPanelInHomeScreen()
    {
        homePanel.UpdateItems();
        homePanelGO.transform.localPosition = rightOfScreenVector;
        homePanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(homePanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(helpPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            helpPanelGO.SetActive(false);
        });
    }

    /// <summary>
    /// No sibling index is set after this reparenting.
    /// </summary>
    public void ShowHelpPanelInGameScreen()
    {
        helpPanel.transform.SetParent(gameScreenTransform);
        helpPanelGO.transform.localPosition = leftOfScreenVector;
        helpPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(helpPanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(gamePanelGO.transform.DOLocalMoveX(Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            gamePanelGO.SetActive(false);
        });
    }
    
    public void BackFromHelpPanelInGameScreen()
    {
        gamePanelGO.transform.localPosition = rightOfScreenVector;
        gamePanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(gamePanelGO.transform.DOLocalMoveX(0, 0.4f));
        seq.Join(helpPanelGO.transform.DOLocalMoveX(-Screen.width, 0.4f));
        seq.AppendCallback(() =>
        {
            helpPanelGO.SetActive(false);
        });
    }
    
    /// <summary>
    /// Like BackFromShopPanel, any parent other than the home screen is treated as the game screen.
    /// </summary>
    public void BackFromHelpPanel()
    {
        if (helpPanelGO.transform.parent.Equals(homeScreenTransfrom))
        {
            BackFromHelpPanelInHomeScreen();
        }
        else
        {
            BackFromHelpPanelInGameScreen();
        }
    }

    /// <summary>
    /// The game panel drops from one screen above to zero over 0.4 s while the levels panel stays
    /// still underneath, and is deactivated afterward. Because topOfScreenVector has x = 0, this
    /// also clears any x offset left by the shop or help transitions.
    /// </summary>
    public void ShowGamePanelFromLevelsPanel()
    {
        wordSelector.UpdateItems();
        gamePanelGO.transform.localPosition = topOfScreenVector;
        gamePanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(gamePanelGO.transform.DOLocalMoveY(0, 0.4f));
        seq.AppendCallback(() =>
        {
            levelsPanelGO.SetActive(false);
        });
    }

    /// <summary>
    /// The levels panel is reactivated first so it is visible as the game panel rises to y =
    /// Screen.height and is then deactivated. The levels panel's position is not reset here.
    /// </summary>
    public void BackFromGamePanel()
    {
        levelGrid.UpdateLastLevel();
        levelsPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(gamePanelGO.transform.DOLocalMoveY(Screen.height, 0.4f));
        seq.AppendCallback(() => { gamePanelGO.SetActive(false); });
    }

    /// <summary>
    /// The timeline runs 0.4 s for the panel drop, a 0.3 s pause, then the Next button is activated
    /// and rises over 0.4 s, for 1.1 s in all. For the button's start and end heights, see the
    /// comment on finishPanelNextPosition.
    /// </summary>
    public void ShowFinishPanel()
    {
        finishPanelGO.transform.localPosition = topOfScreenVector;
        finishPanelGO.SetActive(true);
        finishPanelNextButtonGO.transform.localPosition = finishPanelNextPosition;
        // The button's position is reset and the button is hidden, so it starts from the same
        // place on every call.
        finishPanelNextButtonGO.SetActive(false);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(finishPanelGO.transform.DOLocalMoveY(0, 0.4f));
        seq.AppendInterval(0.3f);
        seq.AppendCallback(() =>
        {
            finishPanelNextButtonGO.SetActive(true);
        });
        seq.Append(finishPanelNextButtonGO.transform.DOLocalMoveY(finishPanelNextPositionY, 0.4f));
    }

    /// <summary>
    /// For 0.3 s the finish panel rises off screen while the word selector squashes to 70% height.
    /// It then springs back to full height over another 0.3 s. Only after these 0.6 s is the finish
    /// panel deactivated and the word selector refreshed.
    /// </summary>
    public void ShowNextLevelGamePanel()
    {
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(finishPanelGO.transform.DOLocalMoveY(Screen.height, 0.3f));
        seq.Join(wordSelector.transform.DOScaleY(0.7f, 0.3f));
        seq.Append(wordSelector.transform.DOScaleY(1f, 0.3f));
        seq.AppendCallback(() => { finishPanelGO.SetActive(false); });
        seq.AppendCallback(() => { wordSelector.UpdateItems(); });
    }
    
    /// <summary>
    /// The panel drops in from above but nothing deactivates it here. SetCurrentTab(Tab.PACKS),
    /// called by HideFinishPackPanel, hides it.
    /// </summary>
    public void ShowFinishPackPanel() {
        finishPackPanel.UpdateItems();
        finishPackPanelGO.transform.localPosition = topOfScreenVector;
        finishPackPanelGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.InQuad);
        seq.Append(finishPackPanelGO.transform.DOLocalMoveY(0, 0.4f));
    }
    
    /// <summary>
    /// Switching to the packs tab hides the game and finish panels at once, with no slide-out.
    /// </summary>
    public void ShowPacksFromFinishPanel()
    {
        packList.UpdateItems();
        SetCurrentTab(Tab.PACKS);
    }

    public void HideFinishPackPanel()
    {
        packList.UpdateItems();
        SetCurrentTab(Tab.PACKS);
    }

    /// <summary>
    /// Slides in from the left over 0.3 s without pushing another panel away, so it shows over
    /// whatever is already on screen. SetCurrentTab does not deactivate this dialog.
    /// </summary>
    public void ShowUnlockPackDialog()
    {
        unlockPackDialog.UpdateItems();
        unlockPackDialogGO.transform.localPosition = leftOfScreenVector;
        unlockPackDialogGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(unlockPackDialogGO.transform.DOLocalMoveX(0,0.3f));
    }
    
    /// <summary>
    /// Leaves to the right, the opposite side from where it came in, and is deactivated once the
    /// 0.3 s move ends.
    /// </summary>
    public void HideUnlockPackDialog()
    {
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(unlockPackDialogGO.transform.DOLocalMoveX(Screen.width,0.3f));
        seq.AppendCallback((() =>
        {
            unlockPackDialogGO.SetActive(false);
        }));
    }
    
    /// <summary>
    /// Uses the same slide-in as the unlock dialog. Unlike that dialog, SetCurrentTab turns this
    /// one off on every tab change.
    /// </summary>
    public void ShowRateDialog()
    {
        rateDialog.UpdateItems();
        rateDialogGO.transform.localPosition = leftOfScreenVector;
        rateDialogGO.SetActive(true);
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(rateDialogGO.transform.DOLocalMoveX(0,0.3f));
    }
    
    /// <summary>
    /// Mirrors HideUnlockPackDialog: it slides to x = Screen.width over 0.3 s and then deactivates.
    /// </summary>
    public void HideRateDialog()
    {
        var seq = DOTween.Sequence();
        seq.SetEase(Ease.OutQuad);
        seq.Append(rateDialogGO.transform.DOLocalMoveX(Screen.width,0.3f));
        seq.AppendCallback((() =>
        {
            rateDialogGO.SetActive(false);
        }));
    }
}
