/*
 * Boots the game: builds a persistent global object and a UI root with an orthographic camera and
 * stretch anchor, then runs Load as a coroutine once the game centre answers. Load goes strictly
 * in order, each step waiting on a local that its callback fills: server check, player, lua
 * bundle, lua message controller, common assets, task manager, payment, main page. A failure stops
 * the sequence at that step and nothing after it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Payment;
using RemoteService;
using TaskLib;
using TaskLib.Intercepts;
using TaskLib.Tasks;
using UnityEngine;

/// <summary>
/// The start: makes the persistent object and the UI root, connects to the game centre, loads the
/// player, the lua bundle and the task manager, initialises the payment type and shows the main page.
/// </summary>
public class GameLoader : MonoBehaviour
{
    private void Start()
    {
        GlobalData.GlobalGameObject = new GameObject("GlobalGameObject");
        // DontDestroyOnLoad keeps it across scene loads; Navigation and RemoteServiceManager
        // attach themselves to this object when first used.
        DontDestroyOnLoad(GlobalData.GlobalGameObject);

        var uiRoot = new GameObject("UIRoot");
        var uiCamera = new GameObject("Camera");
        uiCamera.AddComponent<Camera>().orthographic = true;
        uiCamera.transform.parent = uiRoot.transform;
        new GameObject("Anchor_Stretch").transform.parent = uiCamera.transform;
        DontDestroyOnLoad(uiRoot);
        Instantiate(Resources.Load("TouchEffect"));

        GameCenter.Connect(response => StartCoroutine(Load(response)));
    }

    private IEnumerator Load(GameCenterResponse response)
    {
        if (!response.IsServerAvailable)
        {
            // With no server the only way out is quitting, because the confirm button closes the
            // application.
            GLUtils.PopupWindowSystemConfirm(button => Application.Quit(), response.ServerErrorMsg, null, null);
            yield break;
        }
        GlobalData.ServerUrl = response.ServerUrl;

        RemoteServiceResponseResult playerResult = null;
        RemoteClient.Instance.LoadPlayer(result => playerResult = result);
        while (playerResult == null)
            yield return null;
        if (!playerResult.IsSuccess)
            yield break;

        var op = new BundleOperation();
        op.AddRequest("lua", false);
        BundleOperation lua = null;
        BundleManager.GetAssetbundleAsync(op, null, result => lua = result);
        while (lua == null)
            yield return null;
        if (!lua.CompleteWithoutError)
            yield break;
        // The lua request is the only one added to the operation, so its bundle sits at index 0.
        MonoLua.Init(lua.Bundles[0]);

        // The class name is set before AddComponent, which is where the new LuaBehaviour gets
        // created.
        LuaBehaviour.PresetLuaClassName = "MessageController";
        GlobalData.MessageController = new GameObject("MessageController");
        GlobalData.MessageController.AddComponent<LuaBehaviour>();
        GlobalData.MessageController.transform.parent = GlobalData.GlobalGameObject.transform;

        var commonLoaded = false;
        GLCommAsset.Load(() => commonLoaded = true);
        while (!commonLoaded)
            yield return null;

        // Task handlers are found by namespace, so every type under UI.TaskList.Handler registers
        // under its class name; taskInterceptEnable is added by hand.
        var types = typeof(SimpleTask).Assembly.GetTypes().Where(t => t.Namespace == "UI.TaskList.Handler")
                                      .ToDictionary(t => t.Name, t => t);
        types["taskInterceptEnable"] = typeof(TaskInterceptEnable);
        TaskManagerFactory.CreateManager(new TaskManagerConfig
                                         {
                                             TaskTransport = new TaskTransport(),
                                             TasksConfig = ConfigUtil.GetConfig<List<object>>("task/tasks").Cast<IDictionary>().ToList(),
                                             TaskProgress = GlobalData.Player.TaskProgress,
                                             RegisterTypeDict = types
                                         });

        PaymentGateway.Init(GlobalData.CurrentPaymentType);
        Navigation.Instance.DisplayMainPage();
    }
}
