/*
 * Runs the startup and session flow as a state machine: initialise, check for updates, first-run
 * check, online status, saved login, and then the login or main window. GameStep sets CurrentState
 * and at once runs that state's one-time Step method. The GameLoop coroutine waits 2 s and then
 * calls the state's Update method every 0.2 s. Several transitions happen inside callbacks given
 * to SDK and interface calls, which call GameStep again. The online and logout flags in the shared
 * MGlobalData decide the branches, and the main window is left by polling LogoutStates.
 */
using UnityEngine;
using System;
using System.Collections;
using GameCenterSDK;

public enum GameStates
{
    STATE_NONE,
    STATE_INIT,             //初始化数据
    STATE_CHECKFORUPDATES,  //检查更新
    STATE_FIRSTRUN,         //首次运行
    STATE_ONLINESTATUS,     //在线状态
    STATE_READLOGININFO,    //读取登陆信息
    STATE_LOGINWINDOW,      //登陆界面
    STATE_MAINWINDOW,       //主界面
    STATE_END,              //结束
}

/// <summary>
/// 全局 控制流程
/// </summary>
public class MGlobalController : MSingletonBehaviour<MGlobalController>
{
    static GameStates _CurrentState = GameStates.STATE_NONE;

    //当前状态
    public static GameStates CurrentState
    {
        get { return _CurrentState; }
        set { _CurrentState = value; }
    }



    WaitForSeconds m_StartWait;
    float mClickTime;
    readonly float m_StartDelay = 0.2f;

    /// <summary>
    /// Keeps the component only when it is the instance already stored in mInstance, which
    /// CreateInstance sets before activation; any other copy destroys this component.
    /// </summary>
    void Awake()
    {
        // 若当前组件是重复组件
        if (this != MSingletonBehaviour<MGlobalController>.mInstance)
        {
            // 则移除
            Destroy(this);
            return;
        }

        // 过场景不移除
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The loop is started before the first step, but its first tick waits 2 s, so StepInitData has
    /// already run synchronously by then.
    /// </summary>
    void Start()
    {
        m_StartWait = new WaitForSeconds(m_StartDelay);
        StartCoroutine(GameLoop());
        GameStep(GameStates.STATE_INIT);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            Debug.Log("CurrentState:" + CurrentState);
        }
    }

    void OnApplicationQuit()
    {

    }

    bool IsRepeatedlyClick()
    {
        bool result = false;
        float interval = Time.realtimeSinceStartup - mClickTime;
        mClickTime = Time.realtimeSinceStartup;
        if (interval > 0.5f)
        {
            result = true;
        }
        return result;
    }

    IEnumerator GameLoop()
    {
        yield return new WaitForSeconds(2.0f);

        while (true)
        {
            // The same WaitForSeconds object is reused on every pass, giving one poll of the
            // current state every 0.2 s.
            yield return m_StartWait;
            switch (CurrentState)
            {
                case GameStates.STATE_NONE:
                    break;
                case GameStates.STATE_INIT:
                    UpdateInitData();
                    break;
                case GameStates.STATE_CHECKFORUPDATES:
                    UpdateCheckForUpdates();
                    break;
                case GameStates.STATE_FIRSTRUN:
                    UpdateFirstRun();
                    break;
                case GameStates.STATE_ONLINESTATUS:
                    UpdateOnLineStatus();
                    break;
                case GameStates.STATE_READLOGININFO:
                    UpdateReadLoginInfo();
                    break;
                case GameStates.STATE_LOGINWINDOW:
                    UpdateLoginWindow();
                    break;
                case GameStates.STATE_MAINWINDOW:
                    UpdateMainWindow();
                    break;
                case GameStates.STATE_END:
                    break;
                default:
                    // An unknown state throws inside the coroutine, which ends the coroutine, so
                    // no further Update methods are polled.
                    throw new ArgumentOutOfRangeException(CurrentState.ToString());
            }
        }
    }

    /// <summary>
    /// GameStep
    /// </summary>
    /// <param name="state"></param>
    void GameStep(GameStates state)
    {
        // CurrentState is set before the Step method runs, so when a Step calls GameStep again,
        // the later state is the one left in place.
        CurrentState = state;

        switch (CurrentState)
        {
            case GameStates.STATE_NONE:
                break;
            case GameStates.STATE_INIT:
                StepInitData();
                break;
            case GameStates.STATE_CHECKFORUPDATES:
                StepCheckForUpdates();
                break;
            case GameStates.STATE_FIRSTRUN:
                StepFirstRun();
                break;
            case GameStates.STATE_ONLINESTATUS:
                StepOnLineStatus();
                break;
            case GameStates.STATE_READLOGININFO:
                StepReadLoginInfo();
                break;
            case GameStates.STATE_LOGINWINDOW:
                StepLoginWindow();
                break;
            case GameStates.STATE_MAINWINDOW:
                StepMainWindow();
                break;
            case GameStates.STATE_END:
                break;

            default:
                throw new ArgumentOutOfRangeException(CurrentState.ToString());
        }
    }

    /// <summary>
    /// ExecuteStep
    /// </summary>
    /// <param name="state"></param>
    public static void ExecuteStep(GameStates state)
    {
        // Lets other code move the flow; it does nothing while no controller instance exists.
        if (null != MSingletonBehaviour<MGlobalController>.mInstance)
        {
            MSingletonBehaviour<MGlobalController>.mInstance.GameStep(state);
        }
    }

    //初始化数据
    void StepInitData()
    {
        // 初始化消息等待控制
        MessageWaiting.Init(new Vector3(0F, -220F, 0F));
        MInterfaceDefault.mInstance.InitInterface((mInitDone) => {
            if (mInitDone)
            {
                GameStep(GameStates.STATE_CHECKFORUPDATES);
            }
            else
            {
                MessageTips.Init("初始化失败！", new Vector3(0F, 0F, 0F), true, 3.0f);
                // STATE_END has no work in either switch, so after a failed init the flow stops
                // here.
                GameStep(GameStates.STATE_END);
            }
        });
    }
    void UpdateInitData()
    {

    }

    //检查更新
    void StepCheckForUpdates()
    {
        Action<string> act_CheckUpdate = (mError) => {
            if (mError == null)
            {
                GameStep(GameStates.STATE_FIRSTRUN);
            }
            else
            {
                // Any non-null error is treated as an available update. The state stays
                // CHECKFORUPDATES while the dialog waits; then OK starts the update and Cancel
                // quits.
                MessageDialog.Show("检测到有新版本，是否确定升级?", "", 0, MessageDialogEnum.Style.OkAndCancel, OnResult_UpdateApp);
            }
        };
        MCallSDKFunction.getInstance().Call_CheckUpdate(act_CheckUpdate);
    }
    void UpdateCheckForUpdates()
    {

    }

    //首次运行
    void StepFirstRun()
    {
        // When CheckFirstStartup is true, the flow goes straight to the login window and skips the
        // online check and the saved login.
        if (!MInterfaceDefault.mInstance.CheckFirstStartup())
        {
            GameStep(GameStates.STATE_ONLINESTATUS);
        }
        else
        {
            GameStep(GameStates.STATE_LOGINWINDOW);
        }
    }

    void UpdateFirstRun()
    {

    }

    //在线状态
    void StepOnLineStatus()
    {
        if (!MGlobalDefine.getInstance().MGameData.IsOnlineStatus)
        {
            if (MGlobalDefine.getInstance().MGameData.LogoutStates != 0)
            {
                //1 返回至登陆界面 
                switch (MGlobalDefine.getInstance().MGameData.LogoutStates)
                {
                    case 1:
                        // Only the value 1 has a target here. Any other nonzero value is just
                        // cleared below, and the state remains ONLINESTATUS, where
                        // UpdateOnLineStatus only logs.
                        GameStep(GameStates.STATE_LOGINWINDOW);
                        break;
                }
                MGlobalDefine.getInstance().MGameData.LogoutStates = 0;
            }
            else
            {
                GameStep(GameStates.STATE_READLOGININFO);
            }
        }
        else
        {
            GameStep(GameStates.STATE_MAINWINDOW);
        }
        // Hide runs after the chosen step has already started, since GameStep runs its Step method
        // synchronously.
        MessageWaiting.Hide();
    }
    void UpdateOnLineStatus()
    {
        Debug.Log("Update : UpdateOnLineStatus");
    }

    //读取登陆信息
    void StepReadLoginInfo()
    {
        // When ExecuteReadLoginInfo returns false, nothing changes: the state stays READLOGININFO,
        // whose Update method is empty, until something calls ExecuteStep.
        if (MInterfaceDefault.mInstance.ExecuteReadLoginInfo())
        {
            // Rememb 0 sends the player to the login window. Any other value logs in again with
            // the stored name and password, which ends in the main window on success and in the
            // login window on any error.
            if (MCallSDKData.getInstance().PlayerInfo.Rememb == 0)
            {
                GameStep(GameStates.STATE_LOGINWINDOW);
            }
            else
            {
                Action<string> act_Login_Handler = (mError) => {
                    if (mError == null)
                    {
                        GameStep(GameStates.STATE_MAINWINDOW);
                    }
                    else
                    {
                        GameStep(GameStates.STATE_LOGINWINDOW);
                    }
                };

                MInterfaceCommon.mInstance.Execute_LoginHandler(MCallSDKData.getInstance().PlayerInfo.LoginName,
                    MCallSDKData.getInstance().PlayerInfo.LoginPwd, act_Login_Handler);
            }
        }
    }

    void UpdateReadLoginInfo()
    {

    }

    //登陆界面
    void StepLoginWindow()
    {
        MessageWaiting.Hide();
        MLoginManager.Init();
    }

    void UpdateLoginWindow()
    {

    }

    //主界面
    void StepMainWindow()
    {
        MMainManager.Init();
    }

    void UpdateMainWindow()
    {
        // Polled every 0.2 s while in the main window. A pending logout marks the session offline
        // and re-enters ONLINESTATUS, which handles the value and resets it; for example,
        // LogoutStates 1 leads to the login window with LogoutStates back at 0.
        if (MGlobalDefine.getInstance().MGameData.LogoutStates != 0)
        {
            MGlobalDefine.getInstance().MGameData.IsOnlineStatus = false;
            GameStep(GameStates.STATE_ONLINESTATUS);
        }
    }

    private void OnResult_UpdateApp(MessageDialogEnum.Result result)
    {
        if (result == MessageDialogEnum.Result.Ok)
        {
            MCallSDKFunction.getInstance().Call_ExecuteUpdate();
        }
        else
        {
            Application.Quit();
        }
    }
}
