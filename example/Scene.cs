/*
 * Creates every object of the game's scene under three roots. Canvas holds the home and game
 * screens, GameManager holds the music and sound sources and clips, and the inactive Prefabs holds
 * the templates. It then fills each component's public fields, so panels reference their texts,
 * buttons, each other and the ScreenManager on Canvas. Make names and parents each object, so the
 * names given here are the path segments that Program's tap, drag and show commands use. Program
 * calls Build once, before any frames run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the engine would load it from the scene file: every
/// object, and every public field of every component set. Art is a blank placeholder.
/// </summary>
public static class Scene
{
    /// <summary>
    /// tabColorNormal, progressDefaultColor and letterDefaultColor use these same instances, and
    /// green marks completed progress and correct letters.
    /// </summary>
    private static readonly Color white = new Color(1f, 1f, 1f);
    private static readonly Color grey = new Color(0.6f, 0.6f, 0.6f);
    private static readonly Color green = new Color(0.3f, 0.8f, 0.4f);

    /// <summary>Builds the scene; its ScreenManager holds every panel.</summary>
    public static ScreenManager Build()
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject gameManagerGO = new GameObject("GameManager");
        GameObject prefabs = new GameObject("Prefabs");
        // Deactivating the holder makes every template below it inactive in the hierarchy.
        // Program's Find and Press then ignore the templates and show never prints them, even
        // though the templates themselves stay active.
        prefabs.SetActive(false);

        // Prefabs
        Letter letter = Make<Letter>("Letter", prefabs);
        // The Image is added to the Letter object itself, not to a child, unlike its Text.
        letter.imageComponent = letter.gameObject.AddComponent<Image>();
        letter.letterText = Make<Text>("Text", letter.gameObject);

        LetterSelector letterSelector = Make<LetterSelector>("LetterSelector", prefabs);
        // The same Letter template is also referenced by HintWord further down.
        letterSelector.letterPrefab = letter.gameObject;

        LevelItem levelItem = Make<LevelItem>("LevelItem", prefabs);
        levelItem.numberText = Make<Text>("Number", levelItem.gameObject);
        levelItem.lockImage = Make<Image>("Lock", levelItem.gameObject);
        levelItem.completeImage = Make<Image>("Complete", levelItem.gameObject);

        // The template for the pack list is a FORLIST card; the home tab below gets its own HOME
        // card built by the same helper.
        PackItem packItemPrefab = MakePackItem(prefabs, PackItem.PackItemType.FORLIST);

        Answer answer = Make<Answer>("Answer", prefabs);
        answer.answerText = Make<Text>("Text", answer.gameObject);

        // GameManager and its sounds
        GameManager gameManager = gameManagerGO.AddComponent<GameManager>();
        gameManager.audioSourceComponent = gameManagerGO.AddComponent<AudioSource>();
        // The music clip goes on GameManager's own AudioSource, while the effect clips go to
        // AudioManager's separate source on a child object.
        gameManager.audioSourceComponent.clip = new AudioClip { name = "music" };
        AudioManager audioManager = Make<AudioManager>("AudioManager", gameManagerGO);
        audioManager.audioSourceComponent = audioManager.gameObject.AddComponent<AudioSource>();
        audioManager.finishLevel = new AudioClip { name = "finishLevel" };
        audioManager.finishPack = new AudioClip { name = "finishPack" };
        audioManager.selectAnswer = new AudioClip { name = "selectAnswer" };
        audioManager.correctAnswer = new AudioClip { name = "correctAnswer" };
        audioManager.wrongAnswer = new AudioClip { name = "wrongAnswer" };
        audioManager.wrongAnswer2 = new AudioClip { name = "wrongAnswer2" };

        // Home screen
        ScreenManager sm = canvas.AddComponent<ScreenManager>();
        GameObject homeScreen = Make("HomeScreen", canvas);
        GameObject gameScreen = Make("GameScreen", canvas);
        sm.homeScreenTransfrom = homeScreen.transform;
        sm.gameScreenTransform = gameScreen.transform;
        // The game screen is stored both as a Transform and as a GameObject, so the same object
        // fills two fields.
        sm.gameScreenGo = gameScreen;

        sm.homePanel = Make<HomePanel>("HomePanel", homeScreen);
        sm.homePanel.screenManager = sm;
        // The home card is a direct child of HomePanel, so its path is
        // Canvas/HomeScreen/HomePanel/PackItem.
        sm.homePanel.packItem = MakePackItem(sm.homePanel.gameObject, PackItem.PackItemType.HOME);

        sm.packsPanelGO = Make("PacksPanel", homeScreen);
        sm.packList = Make<PackList>("PackList", sm.packsPanelGO);
        sm.packList.screenManager = sm;
        sm.packList.packItemPrefab = packItemPrefab.gameObject;
        // PackList is given itself as parentGameObject, while its Scrollbar is a sibling under
        // PacksPanel rather than a child.
        sm.packList.parentGameObject = sm.packList.gameObject;
        sm.packList.scrollbar = Make<Scrollbar>("Scrollbar", sm.packsPanelGO);
        // If Resources holds no TextAsset at this path, Unity returns null and the field stays
        // null.
        sm.packList.packInfoTextAsset = Resources.Load<TextAsset>("T");

        sm.levelsPanelGO = Make("LevelsPanel", homeScreen);
        LevelGrid levelGrid = Make<LevelGrid>("LevelGrid", sm.levelsPanelGO);
        sm.levelGrid = levelGrid;
        // ScreenManager and PackList share one LevelGrid instance.
        sm.packList.levelGrid = levelGrid;
        levelGrid.screenManager = sm;
        levelGrid.levelItemPrefab = levelItem.gameObject;
        levelGrid.blackPanel = Make("BlackPanel", sm.levelsPanelGO);
        levelGrid.titleText = Make<Text>("Title", sm.levelsPanelGO);
        levelGrid.descriptionText = Make<Text>("Description", sm.levelsPanelGO);
        levelGrid.pageTitleText = Make<Text>("PageTitle", sm.levelsPanelGO);
        levelGrid.pagePanelGO = Make("PagePanel", sm.levelsPanelGO);
        // PageNumber, PrevPage and NextPage are children of PagePanel, not of LevelsPanel, so
        // their paths need the extra segment.
        levelGrid.pageNumberText = Make<Text>("PageNumber", levelGrid.pagePanelGO);
        levelGrid.prevPageGo = Make("PrevPage", levelGrid.pagePanelGO);
        levelGrid.nextPageGo = Make("NextPage", levelGrid.pagePanelGO);

        // OptionsPanel has no fields to fill; only its object is recorded below.
        sm.optionsPanel = Make<OptionsPanel>("OptionsPanel", homeScreen);

        ShopPanel shopPanel = Make<ShopPanel>("ShopPanel", homeScreen);
        sm.shopPanel = shopPanel;
        shopPanel.screenManager = sm;
        shopPanel.diamondText = Make<Text>("Diamond", shopPanel.gameObject);
        shopPanel.coinText = Make<Text>("Coin", shopPanel.gameObject);
        shopPanel.adButton = Make("AdButton", shopPanel.gameObject);
        // The array index matches the number in each item's name, so shopItemArray[3] is the
        // object Canvas/HomeScreen/ShopPanel/ShopItem3.
        shopPanel.shopItemArray = new ShopItem[9];
        for (int i = 0; i < 9; i++)
        {
            ShopItem item = Make<ShopItem>("ShopItem" + i, shopPanel.gameObject);
            item.titleText = Make<Text>("Title", item.gameObject);
            item.priceText = Make<Text>("Price", item.gameObject);
            item.itemImage = Make<Image>("Image", item.gameObject);
            // Each item gets its own coin and diamond Sprite objects; none are shared between
            // items.
            item.coinSprite = new Sprite { name = "coin" };
            item.diamondSprite = new Sprite { name = "diamond" };
            shopPanel.shopItemArray[i] = item;
        }

        sm.helpPanel = Make<HelpPanel>("HelpPanel", homeScreen);

        sm.unlockPackDialog = Make<UnlockPackDialog>("UnlockPackDialog", homeScreen);
        sm.unlockPackDialog.screenManager = sm;
        sm.unlockPackDialog.diamondText = Make<Text>("Diamond", sm.unlockPackDialog.gameObject);
        sm.unlockPackDialog.buyDiamondPanel = Make("BuyDiamondPanel", sm.unlockPackDialog.gameObject);
        // Both panels live inside the dialog, which is hidden below, so they are unreachable until
        // the dialog is shown.
        sm.unlockPackDialog.unlockPanel = Make("UnlockPanel", sm.unlockPackDialog.gameObject);

        sm.homeTab = Make<Image>("HomeTab", homeScreen);
        sm.packsTab = Make<Image>("PacksTab", homeScreen);
        sm.optionsTab = Make<Image>("OptionsTab", homeScreen);
        sm.arrowTransform = Make("Arrow", homeScreen).transform;
        sm.tabColorNormal = grey;
        // Unselected tabs use grey and the selected one uses white.
        sm.tabColorSelected = white;

        sm.homePanelGO = sm.homePanel.gameObject;
        sm.optionsPanelGO = sm.optionsPanel.gameObject;
        sm.shopPanelGO = shopPanel.gameObject;
        sm.helpPanelGO = sm.helpPanel.gameObject;
        sm.unlockPackDialogGO = sm.unlockPackDialog.gameObject;
        // The dialog starts hidden, so Find refuses it and show skips it until something activates
        // it.
        sm.unlockPackDialogGO.SetActive(false);

        // Game screen
        sm.gamePanelGO = Make("GamePanel", gameScreen);
        GameObject gamePanel = sm.gamePanelGO;
        WordSelector wordSelector = Make<WordSelector>("WordSelector", gamePanel);
        sm.wordSelector = wordSelector;
        wordSelector.screenManager = sm;
        wordSelector.letterSelectorPrefab = letterSelector.gameObject;
        wordSelector.answerContainer = Make<AnswerContainer>("AnswerContainer", gamePanel);
        wordSelector.answerContainer.answerPrefab = answer.gameObject;
        // Only the shadows' transforms are stored, not their GameObjects.
        wordSelector.topShadowPanelRectTransform = (RectTransform)Make("TopShadow", gamePanel).transform;
        wordSelector.bottomShadowPanelRectTransform = (RectTransform)Make("BottomShadow", gamePanel).transform;
        wordSelector.titleText = Make<Text>("Title", gamePanel);
        wordSelector.timerText = Make<Text>("Timer", gamePanel);
        // userAnsewrText is the field's name as declared.
        wordSelector.userAnsewrText = Make<Text>("UserAnswer", gamePanel);
        wordSelector.progressText = Make<Text>("Progress", gamePanel);
        wordSelector.letterDefaultColor = white;
        wordSelector.letterCorrectColor = green;

        // WordSelector and HintWord reference each other through wordSelector.hintWord and
        // hintWord.wordSelector.
        HintWord hintWord = Make<HintWord>("HintWord", gamePanel);
        wordSelector.hintWord = hintWord;
        hintWord.screenManager = sm;
        hintWord.wordSelector = wordSelector;
        hintWord.letterPrefab = letter.gameObject;
        hintWord.letterColor = white;
        hintWord.coinText = Make<Text>("Coin", gamePanel);
        hintWord.showHintPanelButton = Make("ShowHintPanelButton", gamePanel);
        // This Arrow sits under ShowHintPanelButton, so it does not clash with the home screen's
        // Arrow, which has another parent.
        hintWord.hintPanelArrow = Make("Arrow", hintWord.showHintPanelButton);
        hintWord.showShopPanelButton = Make("ShowShopPanelButton", gamePanel);
        hintWord.adButton = Make("AdButton", gamePanel);
        hintWord.hintPanel = Make("HintPanel", gamePanel);
        hintWord.showLetterButton = Make("ShowLetterButton", hintWord.hintPanel);
        // Each hint button has its own child named Coin, and the game panel has a third; all three
        // differ by their parents in the path.
        hintWord.hintLetterCoinText = Make<Text>("Coin", hintWord.showLetterButton);
        hintWord.showWordButton = Make("ShowWordButton", hintWord.hintPanel);
        hintWord.hintWordCoinText = Make<Text>("Coin", hintWord.showWordButton);

        // FinishPanel is a sibling of GamePanel directly under GameScreen, so it is not affected
        // when GamePanel is hidden.
        FinishPanel finishPanel = Make<FinishPanel>("FinishPanel", gameScreen);
        sm.finishPanel = finishPanel;
        sm.finishPanelGO = finishPanel.gameObject;
        wordSelector.finishPanel = finishPanel;
        finishPanel.screenManager = sm;
        finishPanel.wordSelector = wordSelector;
        finishPanel.logo = Make("Logo", finishPanel.gameObject);
        finishPanel.timeText = Make<Text>("Time", finishPanel.gameObject);
        finishPanel.coreWordsText = Make<Text>("CoreWords", finishPanel.gameObject);
        finishPanel.additionalWordsLablelGO = Make("AdditionalWordsLabel", finishPanel.gameObject);
        finishPanel.additionalWordsText = Make<Text>("AdditionalWords", finishPanel.gameObject);
        finishPanel.coinPanel = Make("CoinPanel", finishPanel.gameObject);
        finishPanel.coinPlusText = Make<Text>("CoinPlus", finishPanel.coinPanel);
        finishPanel.xnButton = Make("XnButton", finishPanel.gameObject);
        // The multiplier button starts hidden, and so do all of its children.
        finishPanel.xnButton.SetActive(false);
        finishPanel.nextButton = Make("NextButton", finishPanel.gameObject);
        // ScreenManager reaches the Next button directly, besides through finishPanel.
        sm.finishPanelNextButtonGO = finishPanel.nextButton;

        // FinishPackPanel gets no screenManager reference, unlike FinishPanel.
        FinishPackPanel finishPackPanel = Make<FinishPackPanel>("FinishPackPanel", gameScreen);
        sm.finishPackPanel = finishPackPanel;
        sm.finishPackPanelGO = finishPackPanel.gameObject;
        finishPackPanel.wordSelector = wordSelector;
        finishPackPanel.diamondPanel = Make("DiamondPanel", finishPackPanel.gameObject);
        finishPackPanel.diamondPlusText = Make<Text>("DiamondPlus", finishPackPanel.diamondPanel);
        finishPackPanel.xnButton = Make("XnButton", finishPackPanel.gameObject);
        // The multiplier button starts hidden here too.
        finishPackPanel.xnButton.SetActive(false);
        finishPackPanel.nextButton = Make("NextButton", finishPackPanel.gameObject);

        sm.rateDialog = Make<RateDialog>("RateDialog", gameScreen);
        sm.rateDialog.screenManager = sm;
        sm.rateDialogGO = sm.rateDialog.gameObject;
        // Program ignores the returned ScreenManager; the scene is reached through EngineLoop's
        // root objects instead.
        return sm;
    }

    /// <summary>A pack card: title, description, progress, price and progress bar.</summary>
    private static PackItem MakePackItem(GameObject parent, PackItem.PackItemType type)
    {
        // Every card is named PackItem whatever its type, so cards are told apart only by their
        // parents or by index in a path.
        PackItem packItem = Make<PackItem>("PackItem", parent);
        packItem.packItemType = type;
        packItem.titleText = Make<Text>("Title", packItem.gameObject);
        packItem.descriptionText = Make<Text>("Description", packItem.gameObject);
        packItem.progressText = Make<Text>("Progress", packItem.gameObject);
        packItem.priceText = Make<Text>("Price", packItem.gameObject);
        packItem.progressImage = Make<Image>("ProgressBar", packItem.gameObject);
        // The label strings and colours are the same for both card types.
        packItem.priceLabelString = "Diamonds: ";
        packItem.numberOfLevelsLabelString = "Levels: ";
        packItem.progressLabelString = "Done %: ";
        packItem.progressDefaultColor = grey;
        packItem.progressCompleteColor = green;
        return packItem;
    }

    private static GameObject Make(string name, GameObject parent)
    {
        GameObject gameObject = new GameObject(name);
        // With worldPositionStays false, the new object keeps its local position, rotation and
        // scale rather than being moved to hold its world placement.
        gameObject.transform.SetParent(parent.transform, false);
        return gameObject;
    }

    private static T Make<T>(string name, GameObject parent) where T : Component, new()
    {
        // The component is added to a new child named after it, never to the parent itself.
        return Make(name, parent).AddComponent<T>();
    }
}
