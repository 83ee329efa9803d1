// Builds the game's scene in code, as the Unity editor's scene file would hold it: the objects,
// their serialized fields, the button and toggle bindings and the animation clips. Templates
// (Unity's prefabs) sit under an inactive "Prefabs" object outside the canvas.
using System;
using System.Reflection;
using System.Text.Json;
using DG.Tweening;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using GarmeRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Objects are wired through Set, which writes fields by name via reflection, so a field
    /// renamed in a game class makes Build throw an ArgumentException naming the class and field
    /// instead of leaving it unset.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>Returns the scene's root, still inactive: activating it wakes Main.</summary>
        public static GameObject Build()
        {
            GameObject root = Obj("Scene", null);
            // The root stays inactive while everything is added, so no component under it wakes
            // before all its fields and bindings are in place.
            root.SetActive(false);
            Obj("NotificationTest", root).AddComponent<NotificationTest>();
            Obj("Main", root).AddComponent<Main>();
            Transform prefabs = Obj("Prefabs", root).transform;
            // The template holder is inactive and sits outside the canvas; GameHost walks only
            // active objects under Canvas, so templates never count as visible or tappable.
            prefabs.gameObject.SetActive(false);
            // Canvas children are created in this order; GameHost sorts siblings by rounded
            // position with a stable sort, so children at the same spot keep this order in the
            // screen print.
            GameObject canvas = Obj("Canvas", root);
            canvas.AddComponent<Canvas>();

            // The scene manager comes first because both coin areas bind their taps to its
            // OnPressedCoinArea.
            GameSceneManager sceneMgr = Obj("GameSceneManager", root).AddComponent<GameSceneManager>();
            TitleScene title = BuildTitle(canvas.transform);
            StageSelectScene stageSelect = Obj("StageSelectScene", canvas).AddComponent<StageSelectScene>();
            InGameScene inGame = Obj("InGameScene", canvas).AddComponent<InGameScene>();
            GameObject tutorial = Obj("TutorialRoot", canvas);
            Transform popupRoot = Obj("PopupRoot", canvas).transform;
            Transform front = Obj("FrontRoot", canvas).transform;
            // The interstitial is built directly under the canvas, after the other roots, and is
            // handed to CrossPromotionManager further down.
            CrossIntersitial intersitial = BuildIntersitial(canvas.transform);

            BuildStageSelect(stageSelect, prefabs, front, sceneMgr);
            SolvingArea solving;
            // The in-game builder hands back the solving area and the banner, which the item popup
            // and the cross-promotion manager need later.
            CrossBanner banner = BuildInGame(inGame, prefabs, front, sceneMgr, out solving);
            Set(sceneMgr, "titleScene", title, "stageSelectScene", stageSelect, "inGameScene", inGame);
            // The three rewarded-video Watch buttons come back from the popups so AdManager can
            // switch them together.
            Button[] videoButtons = BuildPopups(popupRoot, prefabs, solving);

            // IncludeFields lets the JSON fill public fields as well as properties; the one parsed
            // object feeds GlobalValue and the review manager's store links below.
            Const constData = JsonSerializer.Deserialize<Const>(Resources.Load<TextAsset>("ConstData").text, new JsonSerializerOptions { IncludeFields = true });
            Obj("GlobalValue", root).AddComponent<GlobalValue>().Set("constDataAsset", constData);
            Obj("QuizDataManager", root).AddComponent<QuizDataManager>().quizTextAsset = Resources.Load<TextAsset>("QuizData");
            Obj("PlayerDataManager", root).AddComponent<PlayerDataManager>();
            Obj("CountryManager", root).AddComponent<CountryManager>();
            Obj("AnalyticsManager", root).AddComponent<AnalyticsManager>();
            GameObject iap = Obj("InAppPurchaser", root);
            InAppPurchaser purchaser = iap.AddComponent<InAppPurchaser>();
            purchaser.consumableProductsID = new[] { "mo_coin1", "mo_coin2", "mo_coin3", "mo_coin4", "mo_coin5" };
            // An empty array, not null, for the non-consumable ids.
            purchaser.nonConsumableProductsID = new string[0];
            purchaser.buyListenerGameObj = iap.AddComponent<IAPReciever>();
            AdManager ads = Obj("AdManager", root).AddComponent<AdManager>();
            // AdManager adds this many hours to the current time after each watched video to set
            // the cool-down end.
            ads.adCoolTimeHour = 1;
            ads.rewardedVideoButtons = videoButtons;
            CrossPromotionManager cross = Obj("CrossPromotionManager", root).AddComponent<CrossPromotionManager>();
            cross.crossBanner = banner;
            cross.crossIntersitial = intersitial;
            NativeReviewManager review = Obj("NativeReviewManager", root).AddComponent<NativeReviewManager>();
            review.email = "support@example.com";
            review.andLink = constData.andLink;
            review.iosLink = constData.iosLink;
            PopupManager popups = Obj("PopupManager", root).AddComponent<PopupManager>();
            // The dimming template is kept under Prefabs and handed to PopupManager together with
            // its fade and popup animation times.
            Image dimming = Add<Image>(Obj("Dimming", prefabs), "color", Color.black);
            Stretch(dimming.gameObject);
            Bind(dimming.gameObject, dimming.gameObject.AddComponent<Dimming>().OnPressedDimming);
            Set(popups, "popupRoot", popupRoot, "dimmingPrefab", dimming, "dimmingFadeTime", 0.2f, "popupAnimationTime", 0.2f);
            // Each popup, inactive ones included, goes into the PopupManager field named after its
            // type with a lowercase first letter, e.g. CreditPopup into creditPopup; a popup type
            // without such a field makes Set throw.
            foreach (BasePopup popup in popupRoot.GetComponentsInChildren<BasePopup>(true))
                Set(popups, char.ToLower(popup.GetType().Name[0]) + popup.GetType().Name.Substring(1), popup);
            GameObject sound = Obj("SoundManager", root);
            // Arguments run left to right, so the first AudioSource added becomes bgmSource and
            // the second effSource.
            Set(sound.AddComponent<SoundManager>(), "bgmSource", sound.AddComponent<AudioSource>(), "effSource", sound.AddComponent<AudioSource>());
            // GetComponent returns the first AudioSource, the music one, so only music loops;
            // GameHost.Screen reads the same source for its BGM state.
            sound.GetComponent<AudioSource>().loop = true;
            BuildTutorial(tutorial, Obj("TutorialManager", root).AddComponent<TutorialManager>());
            return root;
        }

        /// <summary>
        /// Builds the title screen under the canvas and returns its TitleScene with the animators,
        /// tweener and sound toggle already set.
        /// </summary>
        private static TitleScene BuildTitle(Transform canvas)
        {
            GameObject go = Obj("TitleScene", canvas);
            TitleScene title = go.AddComponent<TitleScene>();
            Animator titleAni = go.AddComponent<Animator>();
            titleAni.AddClip("TitleAnimation", 1.5f, 1.5f, "OnPlayButtonIdle");
            // Positions are local and decide reading order in GameHost: Start at y -300 lists
            // before the two buttons at y -800, and of those CreditButton at x -350 comes before
            // SoundToggle at x 350.
            Animator logo = Obj("Logo", go, 0, 500).AddComponent<Animator>();
            Add<Image>(logo.gameObject);
            logo.AddClip("MoMoLogoAnimation", 1f);
            logo.AddClip("None", 0f);
            GameObject play = Obj("Start", go, 0, -300);
            Bind(play, title.OnPressedStartButton);
            // The tweener drives the View child, not the Start object that takes the tap.
            StartButtonTweener tweener = Add<StartButtonTweener>(play, "buttonViewTrs", Add<Image>(Obj("View", play)).transform);
            Bind(Label("CreditButton", go, "Credit", -350, -800), title.OnPressedCreditButton);
            // The toggle lives on a labelled object, so it can be tapped by its text "Sound".
            Toggle toggle = Add<Toggle>(Label("SoundToggle", go, "Sound", 350, -800));
            toggle.onValueChanged.AddListener(title.OnChangedSoundToggle);
            Set(title, "titleAnimator", titleAni, "momoAnimator", logo, "playButtonAni", tweener, "soundToggle", toggle);
            return title;
        }

        private static void BuildStageSelect(StageSelectScene scene, Transform prefabs, Transform front, GameSceneManager sceneMgr)
        {
            GameObject go = scene.gameObject;
            Bind(Label("BackButton", go, "Back", -450, 880), scene.OnPressedBack);
            // Each scene builds its own coin area; both share the FrontRoot and scene manager
            // passed in.
            scene.coinArea = BuildCoinArea(go, prefabs, front, sceneMgr);
            StageScrollView scroll = Obj("StageScrollView", go, 0, -50).AddComponent<StageScrollView>();
            ScrollRect rect = Obj("ScrollRect", scroll.gameObject).AddComponent<ScrollRect>();
            Size(rect.gameObject, 900, 1500);
            // The stage cell is a template under Prefabs, handed to the grid as cellPrefab below.
            GameObject cell = Obj("StageCell", prefabs);
            Size(cell, 800, 200);
            StageButton stageButton = cell.AddComponent<StageButton>();
            Bind(cell, stageButton.OnPressedStageButton);
            GameObject views = Obj("Views", cell);
            // Blank sprites carry names, so GameHost's screen print shows a cell's mark as
            // <mark_clear> or <mark_lock> instead of a generic image tag.
            Set(stageButton, "background", Add<Image>(views), "stageText", Label("StageText", views, "").GetComponent<Text>(),
                "markImage", Add<Image>(Obj("Mark", views, 300, 0)), "markSprites", new[] { Blank("mark_clear"), Blank("mark_lock") });
            scroll.viewBeforeStageCells = 1;
            Set(scene, "stageScrollView", scroll);
            scroll.gridParams = new GridParams { cellPrefab = (RectTransform)cell.transform, scrollRect = rect, content = (RectTransform)Obj("Content", rect.gameObject).transform, contentSpacing = 20 };
        }

        /// <summary>
        /// Builds the in-game screen top to bottom: header, quiz board template, answer and example
        /// fields, bottom buttons and result area, then wires them into InGameController.
        /// </summary>
        private static CrossBanner BuildInGame(InGameScene scene, Transform prefabs, Transform front, GameSceneManager sceneMgr, out SolvingArea solving)
        {
            GameObject go = scene.gameObject;
            InGameController controller = Obj("InGameController", go).AddComponent<InGameController>();
            Set(scene, "ingameController", controller);
            Bind(Label("BackButton", go, "Back", -450, 880), scene.OnPressedBack);
            Text title = Label("Title", go, "", 0, 880).GetComponent<Text>();
            scene.coinArea = BuildCoinArea(go, prefabs, front, sceneMgr);
            Bind(Label("Bug", go, "Bug", 0, 780), controller.Bug);

            QuizArea quiz = Obj("QuizArea", go, 0, 350).AddComponent<QuizArea>();
            GameObject board = Obj("FourImageBoard", prefabs);
            QuizImage[] images = new QuizImage[4];
            for (int i = 0; i < 4; i++)
            {
                // Four images in a 2 by 2 grid: i=0 at (-250, 250), 1 at (250, 250), 2 at (-250,
                // -250), 3 at (250, -250), so QuizImage1 and QuizImage2 read as the top row.
                GameObject img = Obj("QuizImage" + (i + 1), board, i % 2 == 0 ? -250 : 250, i < 2 ? 250 : -250);
                images[i] = Add<QuizImage>(img, "sourceImg", Add<Image>(img));
                Bind(img, images[i].OnPressedQuizImage);
            }
            // Only the fourth image gets a hint cover, and only it has hintComponent set.
            GameObject cover = Obj("HintCover", images[3].gameObject);
            HintImage hint = cover.AddComponent<HintImage>();
            Bind(cover, hint.OnPressedHintButton);
            Animator icon = Obj("Icon", cover).AddComponent<Animator>();
            icon.AddClip("RotateIcon", 0.5f);
            Set(hint, "group", cover.AddComponent<CanvasGroup>(), "hintCover", Add<Image>(cover), "iconAni", icon, "costText", Label("Cost", cover, "").GetComponent<Text>());
            Set(images[3], "hintComponent", hint);
            // The board template keeps its four images both as children and in quizImages, in
            // creation order.
            Set(Add<FourImageBoard>(board, "scaleUp", 2f), "quizImages", images);
            Set(quiz, "fourImgBoardPrefab", board.GetComponent<FourImageBoard>());

            solving = Obj("SolvingArea", go).AddComponent<SolvingArea>();
            AnswerField answers = Obj("AnswerField", solving.gameObject, 0, -330).AddComponent<AnswerField>();
            // Answer blocks are 100 units square, example blocks 120; both templates live under
            // Prefabs.
            Set(answers, "blockTextPrefab", Block<AnswerBlock>("AnswerBlock", prefabs, 100), "blockMargin", 5f);
            ExampleField examples = Obj("ExampleField", solving.gameObject, 0, -620).AddComponent<ExampleField>();
            Set(examples, "blockTextPrefab", Block<ExampleBlock>("ExampleBlock", prefabs, 120), "oneLineCnt", 8, "blockMarginX", 10f, "blockMarginY", 10f);
            GameObject wrong = Obj("WrongEffect", solving.gameObject, 0, -330);
            Set(solving, "answerField", answers, "exampleField", examples, "wrongEffect", wrong.AddComponent<WrongEffect>());

            BottomArea bottom = Obj("BottomArea", go, 0, -880).AddComponent<BottomArea>();
            // The three bottom buttons sit at x -300, 0 and 300, so they read Free, Eraser, Hint,
            // the same order as the hintButtons array.
            GameObject ad = Label("AdButton", bottom.gameObject, "Free", -300, 0);
            Bind(ad, bottom.OnPressedAdButton);
            GameObject eraser = Label("EraserButton", bottom.gameObject, "Eraser", 0, 0);
            Bind(eraser, bottom.OnPressedEraserButton);
            GameObject hintButton = Label("HintButton", bottom.gameObject, "Hint", 300, 0);
            Bind(hintButton, bottom.OnPressedHintButton);
            Set(bottom, "adcostText", Label("AdCost", ad, "", 0, -60).GetComponent<Text>(), "hintButtonAniDelay", 2f,
                "hintButtons", new[] { ad.AddComponent<HintButton>(), eraser.AddComponent<HintButton>(), hintButton.AddComponent<HintButton>() });

            GameObject result = Obj("ResultArea", go);
            ResultArea resultArea = result.AddComponent<ResultArea>();
            Animator resultAni = result.AddComponent<Animator>();
            resultAni.AddClip("ResultAnimation", 1.5f, 0.5f, "OnStartCoinAnimation", 1f, "OnStartCrossBanner", 1.5f, "OnEndResultAnimation");
            GameObject next = Label("Next", result, "Next", 0, -400);
            Bind(next, resultArea.OnPressedNextButton);
            GameObject bannerGo = Obj("CrossBanner", result, 0, -1200);
            // The banner object is placed at y -1200, the same value as its hidePosY.
            CrossBanner banner = Add<CrossBanner>(bannerGo, "bgImg", Add<Image>(bannerGo), "iconImg", Add<Image>(Obj("AppIcon", bannerGo, -300, 0)), "hidePosY", -1200f, "showPosY", -800f);
            Bind(bannerGo, banner.OnPressedBanner);
            Set(resultArea, "resultAni", resultAni, "rewardText", Label("Reward", result, "", 0, 100).GetComponent<Text>(), "nextButton", next.GetComponent<Button>(),
                "coinIconTrs", Add<Image>(Obj("CoinIcon", result, 0, 200)).transform, "ps", Obj("Particle", result).AddComponent<ParticleSystem>(), "crossBanner", banner);
            // The controller receives every in-game area built above, so this call has to come
            // after all of them.
            Set(controller, "titleText", title, "quizArea", quiz, "solvingArea", solving, "bottomArea", bottom, "resultArea", resultArea);
            return banner;
        }

        private static CoinArea BuildCoinArea(GameObject scene, Transform prefabs, Transform front, GameSceneManager sceneMgr)
        {
            // Called once per scene, so each call makes its own Coin template under Prefabs for
            // that area's CoinAnimation.
            GameObject go = Obj("CoinArea", scene, 350, 880);
            Bind(go, sceneMgr.OnPressedCoinArea);
            GameObject coin = Obj("Coin", prefabs);
            Add<Image>(coin);
            CoinAnimation coinAni = Obj("CoinAnimation", go).AddComponent<CoinAnimation>();
            Set(coinAni, "coinPrefab", coin.transform, "coinCntByOneShot", 5);
            // The owning scene's transform goes into oriRoot and the shared FrontRoot into
            // frontTrs.
            return Add<CoinArea>(go, "coinText", Label("CoinText", go, "", 60, 0).GetComponent<Text>(), "oriRoot", scene.transform, "coinAni", coinAni,
                "iconTrs", Add<Image>(Obj("CoinIcon", go, -60, 0)).transform, "frontTrs", front);
        }

        private static T Block<T>(string name, Transform prefabs, float size) where T : BlockText
        {
            GameObject go = Obj(name, prefabs);
            Size(go, size, size);
            T block = go.AddComponent<T>();
            // T is generic, so the cast goes through object to reach each type's handler; a T
            // other than AnswerBlock is treated as ExampleBlock, and any other BlockText type
            // fails that cast.
            Button button = Bind(go, block is AnswerBlock ? (UnityAction)((AnswerBlock)(object)block).OnPressedAnswerBlock : ((ExampleBlock)(object)block).OnPressedExampleblock);
            GameObject text = Obj("Text", go);
            // The Image and button sit on the block itself, the Text and Shadow on its Text child.
            return Add(block, "image", go.AddComponent<Image>(), "blockText", Add<Text>(text), "blockShadow", text.AddComponent<Shadow>(), "button", button);
        }

        private static Button[] BuildPopups(Transform root, Transform prefabs, SolvingArea solving)
        {
            GameObject credit = Popup<CreditPopup>("CreditPopup", root);
            GameObject switcher = Label("SwitchPanels", credit, "Switch", 0, 500);
            switcher.AddComponent<Toggle>();
            // The Panel label is created inactive, so of the two labels only Menu shows at first.
            Set(switcher.AddComponent<SwitchPanels>(), "Menu", Label("Menu", credit, "Menu"), "Panel", Label("Panel", credit, "Panel", 0, -100, false));

            GameObject item = Popup<ItemPopup>("ItemPopup", root);
            ItemPopup itemPopup = item.GetComponent<ItemPopup>();
            Bind(Label("Buy", item, "Buy", 0, -300), itemPopup.OnPressedBuyButton);
            // Icon order is eraser, then hint.
            itemPopup.itemIcons = new[] { Blank("icon_eraser"), Blank("icon_hint") };
            Set(itemPopup, "itemIcon", Add<Image>(Obj("Icon", item, 0, 300)), "noticeText", Label("Notice", item, "", 0, 200).GetComponent<Text>(),
                "descText", Label("Desc", item, "", 0, 100).GetComponent<Text>(), "costText", Label("Cost", item, "", 0, -200).GetComponent<Text>(), "solvingAreaInstance", solving);

            GameObject free = Popup<FreeCoinPopup>("FreeCoinPopup", root);
            Set(free.GetComponent<FreeCoinPopup>(), "descText", Label("Desc", free, "", 0, 100).GetComponent<Text>());
            Button freeWatch = Bind(Label("Watch", free, "Watch", 0, -300), free.GetComponent<FreeCoinPopup>().OnPressedShowAdButton);

            GameObject shop = Popup<ShopPopup>("ShopPopup", root);
            GameObject adCell = Label("AdCell", shop, "Free coins", 0, 300);
            ShopAdCell shopAd = ShopCell<ShopAdCell>(adCell);
            Button shopWatch = Bind(adCell, shopAd.OnPressedAdButton);
            ShopCell[] coinCells = new ShopCell[5];
            // Five coin cells step down from y 150 by 150: 150, 0, -150, -300, -450, all below the
            // ad cell at 300.
            for (int i = 0; i < 5; i++)
            {
                GameObject cell = Obj("CoinCell" + (i + 1), shop, 0, 150 - i * 150);
                coinCells[i] = ShopCell<ShopCoinCell>(cell);
                Bind(cell, ((ShopCoinCell)coinCells[i]).OnPressedBuyCoinButton);
            }
            Set(shop.GetComponent<ShopPopup>(), "shopTitleText", Label("Title", shop, "", 0, 500).GetComponent<Text>(), "showAdCell", shopAd, "coinCells", coinCells);

            GameObject soon = Popup<ComingSoonPopup>("ComingSoonPopup", root);
            Bind(Label("Review", soon, "Review", 0, -300), soon.GetComponent<ComingSoonPopup>().OnPressedReviewButton);
            GameObject bonus = Popup<CoinBonusPopup>("CoinBonusPopup", root);
            Button bonusWatch = Bind(Label("Watch", bonus, "Watch", 0, -300), bonus.GetComponent<CoinBonusPopup>().OnPressedWatchButton);
            // Return order is FreeCoinPopup, shop ad cell, CoinBonusPopup; AdManager treats all
            // three alike.
            return new[] { freeWatch, shopWatch, bonusWatch };
        }

        private static GameObject Popup<T>(string name, Transform root) where T : BasePopup
        {
            GameObject go = Obj(name, root);
            // Every popup gets a Close label at (400, 600) bound to its OnPressedClose, so "tap
            // Close" hits whichever open popup comes first in reading order.
            Bind(Label("Close", go, "Close", 400, 600), go.AddComponent<T>().OnPressedClose);
            return go;
        }

        private static T ShopCell<T>(GameObject cell) where T : ShopCell
        {
            return Add<T>(cell, "productText", Label("Product", cell, "", -200, 0).GetComponent<Text>(), "priceText", Label("Price", cell, "", 200, 0).GetComponent<Text>());
        }

        private static void BuildTutorial(GameObject root, TutorialManager manager)
        {
            // The tutorial root starts hidden; its dimming is black at half alpha.
            root.SetActive(false);
            GameObject cursor = Obj("TutorialCursor", root);
            Add<Image>(cursor);
            GameObject panel = Obj("TutorialPannel", root);
            Set(root.AddComponent<TutorialRoot>(), "tutorialCursor", Add<TutorialCursor>(cursor, "loopAni", cursor.AddComponent<DOTweenAnimation>()),
                "tutorialPannel", Add<TutorialPannel>(panel, "pannelText", Label("Text", panel, "").GetComponent<Text>(), "canvasGroup", panel.AddComponent<CanvasGroup>()),
                "diming", Add<Image>(Obj("Diming", root), "color", new Color(0, 0, 0, 0.5f)));
            Set(manager, "tutoRoot", root.GetComponent<TutorialRoot>());
        }

        private static CrossIntersitial BuildIntersitial(Transform canvas)
        {
            GameObject go = Obj("CrossIntersitial", canvas);
            // The interstitial starts inactive; when shown, its stretched black Image covers the
            // canvas beneath its content, play and close images.
            go.SetActive(false);
            CrossIntersitial inter = go.AddComponent<CrossIntersitial>();
            Add<Image>(go, "color", Color.black);
            Stretch(go);
            Image content = Add<Image>(Obj("Content", go));
            Bind(content.gameObject, inter.OnPressedIntersitial);
            GameObject play = Obj("Play", go, 0, -400);
            GameObject close = Obj("CloseAd", go, 400, 700);
            Bind(close, inter.OnPressedCloseButton);
            Set(inter, "contentImg", content, "playImg", Add<Image>(play), "closeImg", Add<Image>(close), "playAni", play.AddComponent<DOTweenAnimation>());
            return inter;
        }

        // ---- helpers ----

        private static GameObject Obj(string name, object parent, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            // The parent may be a GameObject or a Transform; any other type throws
            // InvalidCastException, and null leaves the object at the top level. With
            // worldPositionStays false, the position set next is relative to the parent.
            if (parent != null)
                go.transform.SetParent(parent is GameObject ? ((GameObject)parent).transform : (Transform)parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        private static GameObject Label(string name, object parent, string text, float x = 0, float y = 0, bool active = true)
        {
            GameObject go = Obj(name, parent, x, y);
            go.AddComponent<Text>().text = text;
            // Passing active false creates the label hidden; it still exists under its parent.
            go.SetActive(active);
            return go;
        }

        private static void Size(GameObject go, float width, float height)
        {
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        }

        /// <summary>Anchors stretched to the parent: the object covers the screen and takes the taps beneath it.</summary>
        private static void Stretch(GameObject go)
        {
            ((RectTransform)go.transform).anchorMin = Vector2.zero;
            ((RectTransform)go.transform).anchorMax = Vector2.one;
        }

        private static Button Bind(GameObject go, UnityAction onClick)
        {
            // The MPButton is returned as a Button, the type that rewardedVideoButtons and the
            // scene fields take.
            MPButton button = go.AddComponent<MPButton>();
            button.onClick.AddListener(onClick);
            return button;
        }

        private static Sprite Blank(string name)
        {
            // The sprite is a 1 by 1 texture; its name is what Describe prints.
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
            sprite.name = name;
            return sprite;
        }

        private static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            return Add(go.AddComponent<T>(), fields);
        }

        private static T Add<T>(T component, params object[] fields)
        {
            Set(component, fields);
            return component;
        }

        /// <summary>Sets serialized fields by name, as the scene file does: pairs of name and value.</summary>
        public static void Set(this object target, params object[] fields)
        {
            // Only complete pairs are used: Set(x, "a", 1, "b") sets a and ignores the trailing
            // "b".
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                FieldInfo field = null;
                // Type.GetField does not return private fields declared on base classes, so the
                // search climbs the base types until one declares the name.
                for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
                    field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                    throw new ArgumentException(target.GetType().Name + " has no field " + fields[i]);
                // A value whose type does not fit the field makes SetValue throw
                // ArgumentException.
                field.SetValue(target, fields[i + 1]);
            }
        }
    }
}
