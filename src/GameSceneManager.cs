/*
 * Keeps the three serialized screens in a dictionary keyed by SceneType, with a stack of types for
 * navigation; the top of the stack is the current screen. Pushing dismisses the current screen and
 * shows the new one, and popping does the reverse. Escape closes the top popup first, otherwise it
 * pops a screen, and popping from the last screen quits. InitGameSceneManager must run before any
 * other member, because the stack and dictionary are created there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameSceneManager : Singleton<GameSceneManager>{
    public delegate void OnPressBackWhileDisableTouch();

    [SerializeField] private BaseScene titleScene;
    [SerializeField] private BaseScene stageSelectScene;
    [SerializeField] private BaseScene inGameScene;

    private Dictionary<SceneType, BaseScene> sceneDic;

    private Stack<SceneType> sceneStack;

    /// <summary>
    /// PopScene invokes this in place of navigating while disableTouch is true.
    /// </summary>
    public OnPressBackWhileDisableTouch disableDeletage;

    public bool isTransition
    {
        get;
        private set;
    }

    public bool disableTouch
    {
        get;
        set;
    }

    /// <summary>
    /// Stack.Peek throws InvalidOperationException on an empty stack, so this is only valid after
    /// init has pushed the title screen.
    /// </summary>
    public SceneType currSceneType
    {
        get
        {
            return sceneStack.Peek();
        }
    }

    
    public void InitGameSceneManager(){
        // The dictionary doubles as an initialised flag, so repeated calls only reset the touch
        // and transition flags.
        if(sceneDic == null){
            InitScenes();
        }

        disableTouch = false;
        isTransition = false;
    }

    private void InitScenes(){

        sceneStack = new Stack<SceneType>();
        sceneDic = new Dictionary<SceneType, BaseScene>();

        sceneDic.Add(SceneType.TitleScene, titleScene);
        sceneDic.Add(SceneType.StageSelectScene, stageSelectScene);
        sceneDic.Add(SceneType.InGameScene, inGameScene);
        
        // Every screen gets PreInit before the first push, so the title screen's ShowWill runs on
        // a prepared scene.
        foreach(KeyValuePair<SceneType, BaseScene> item in sceneDic){
            item.Value.PreInit();
        }

        PushScene(SceneType.TitleScene);
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            if(Singleton<PopupManager>.Instance.popupStack.Count > 0){
                Singleton<PopupManager>.Instance.PopHidePopup();
                return;
            }
            // Escape returns here before reaching PopScene while touch is disabled, so
            // disableDeletage is only reached when PopScene is called from elsewhere.
            if(disableTouch){
                return;
            }

            PopScene();            
        }
    }
    
    public void PushScene(SceneType newSceneType){
        if(isTransition){
            return;
        }
        
        BaseScene newScene = sceneDic[newSceneType];
        // On the very first push the stack is empty, so the new screen is shown without dismissing
        // anything.
        if(sceneStack.Count > 0){
            ChangeScene(sceneDic[sceneStack.Peek()], newScene, true);
        }
        else{
            newScene.ShowWill();
            newScene.ShowDone();
        }
        
        sceneStack.Push(newSceneType);
    }

    public void PopScene(){
        if(isTransition){
            return;
        }

        // With only one screen left the app quits rather than emptying the stack, so currSceneType
        // always has a top.
        if(sceneStack.Count == 1){
            Application.Quit();
            return;
        }

        if(disableTouch){
            disableDeletage();
            return;
        }

        BaseScene currScene = sceneDic[sceneStack.Pop()];
        BaseScene newScene = sceneDic[sceneStack.Peek()];

        ChangeScene(currScene, newScene, false);
    }

    /// <summary>
    /// All four callbacks run synchronously in this order. isTransition is only true during this
    /// call, so it blocks push or pop calls made from inside these callbacks.
    /// </summary>
    private void ChangeScene(BaseScene currScene, BaseScene newScene, bool isPush){
        isTransition = true;

        currScene.DimissWill();
        newScene.ShowWill();
        currScene.DismissDone();
        newScene.ShowDone();
        isTransition = false;
    }

    public void OnPressedCoinArea(){
        if(Singleton<TutorialManager>.Instance.isTutorial)
            return;

        Singleton<PopupManager>.Instance.ShowShopPopup(ShopType.Common);
    }

    public CoinArea GetCurrSceneCoinArea(){
        return sceneDic[sceneStack.Peek()].coinArea;
    }
}
