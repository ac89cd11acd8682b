/*
 * Collects static helpers for a Unity game loader: disk-space checks, log-level and cache-clearing
 * policy, encrypted text file IO, and system popups. Write failures caused by an IOException lead
 * to an out-of-space popup whose buttons both quit the app. Text written by WriteFileAsText is
 * DES-encrypted, so ReadAsText is its matching reader. Every confirm dialog goes through
 * PopupWindowSystemConfirm, which shows at most one at a time.
 */
using System;
using UnityEngine;
using Common;


public static class GLUtils
{
    #region difines
    /// <summary>
    /// Threshold in megabytes, compared against the result of ConvertToMb.
    /// </summary>
    private const float MinFreeSpace = 210f;

    public delegate void OnComplete();

    private static int _logLevel = 0;
    private static int _cacheLevel = 0;
    private static Action _pendingAction;
    private static Action _pendingFallbackAction;
    #endregion

    static MessageBox.PopupClosed _popupClosedCallback;
    static MessageBox.PopupClosed _popupClosedFallback;
    /// <summary>
    /// Prefabs are loaded from Resources when the class is first used, and are instantiated fresh
    /// for each popup.
    /// </summary>
    static GameObject PPopupInfo = Resources.Load("GameLoader/PopupInfo") as GameObject;
    static GameObject PPopupSystemConfirm = Resources.Load("GameLoader/PopupSystemConfirm") as GameObject;


    #region static func
    /// <summary>
    /// Divides in float by 1048576 and rounds to two decimals, so 220200960 bytes gives 210.0.
    /// </summary>
    public static double ConvertToMb(long bytes)
    {
        return Math.Round(bytes / (1024.0f * 1024.0f), 2);
    }

    public static bool IsSpaceEnough
    {
        get
        {
            // Caching.spaceFree is in bytes; the comparison is strict, so exactly 210.0 MB counts
            // as not enough.
            var freeSpaceInMb = ConvertToMb(Caching.spaceFree);
            return freeSpaceInMb > MinFreeSpace;
        }
    }
    #endregion

    #region properties
    public static int LogLevel
    {
        get { return _logLevel; }
        // Level 0 logs everything, 1 drops plain logs, and any other value, negatives included,
        // keeps errors only.
        set
        {
            _logLevel = value;
            switch (_logLevel)
            {
                case 0:
                    GameLog.Mode = GameLog.LogType.Error | GameLog.LogType.Warning | GameLog.LogType.Log;
                    break;
                case 1:
                    GameLog.Mode = GameLog.LogType.Error | GameLog.LogType.Warning;
                    break;
                default:
                    GameLog.Mode = GameLog.LogType.Error;
                    break;
            }
        }
    }

    /// <summary>
    /// Stays null until CacheLevel is assigned, because only its setter fills this in.
    /// </summary>
    public static Action ClearCache
    {
        get;
        private set;
    }

    public static void ForceClearCache()
    {
        // Clears Unity's asset-bundle cache first, then recursively removes both local cache
        // folders.
        Caching.CleanCache();
        DeleteDirectory(GlobalData.UnityCacheRoot);
        DeleteDirectory(GlobalData.BundleLocalRoot);
    }

    public static int CacheLevel
    {
        get { return _cacheLevel; }
        set
        {
            _cacheLevel = value;
            switch (_cacheLevel)
            {

                // Level 0 does the full wipe, 1 clears only Unity's cache, and anything else makes
                // ClearCache a no-op.
                case 0:
                    ClearCache = ForceClearCache;
                    break;
                case 1:
                    ClearCache = (() =>
                    {
                        Caching.CleanCache();
                    });
                    break;
                default:
                    ClearCache = (() =>
                    {

                    });
                    break;
            }
        }
    }


    #endregion

    #region IO
    public static string ReadAsText(string dst)
    {
        // Backslashes are normalized so Windows-style paths work on every platform.
        string fullPath = dst.Replace('\\', '/');
        try
        {
            string text = System.IO.File.ReadAllText(fullPath, System.Text.Encoding.UTF8);
            text = Common.EncryptUtils.DecryptDES(text);
            return text;
        }
        catch (Exception)
        {
            GameLog.LogError(string.Format("GL: Fail to read file from {0}", fullPath));
            return null;
        }
    }

    public static void WriteFile(string dst, byte[] bytes)
    {
        string fullPath = dst.Replace('\\', '/');
        // The path must contain a separator; with none, LastIndexOf returns -1 and Substring
        // throws outside the try.
        string directory = fullPath.Substring(0, fullPath.LastIndexOf('/'));
        try
        {
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            System.IO.File.WriteAllBytes(fullPath, bytes);
        }
        catch (System.IO.IOException)
        {
            PopupNoEnoughSpaceError();
            GameLog.LogError("No Enough Space");
        }
        catch (Exception)
        {
            GameLog.LogError(string.Format("GL: Fail to write file to {0}", fullPath));
        }
    }

    public static void DeleteDirectory(string root)
    {
        // Logs the attempt even when the folder is absent; a missing folder is a silent no-op.
        GameLog.LogWarning(string.Format("GL: Try delete {0}", root));
        if (System.IO.Directory.Exists(root))
        {
            System.IO.Directory.Delete(root, true);
            GameLog.Log(string.Format("GL: Delete {0}", root));
        }
    }

    public static void WriteFileAsText(string dst, byte[] bytes)
    {
        // Surrounding whitespace is trimmed before the text is encrypted and written.
        string text = System.Text.Encoding.UTF8.GetString(bytes).Trim();
        WriteFileAsText(dst, text);
    }
    public static void WriteFileAsText(string dst, string content)
    {
        string fullPath = dst.Replace('\\', '/');
        string directory = fullPath.Substring(0, fullPath.LastIndexOf('/'));
        try
        {
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            // Encrypted before writing so ReadAsText can decrypt it; unlike WriteFile, both catch
            // blocks rethrow after logging.
            content = Common.EncryptUtils.EncryptDES(content);
            System.IO.File.WriteAllText(fullPath, content, System.Text.Encoding.UTF8);
        }
        catch (System.IO.IOException)
        {
            PopupNoEnoughSpaceError();

            GameLog.LogError("No Enough Space");
            throw;
        }
        catch (Exception)
        {
            GameLog.LogError(string.Format("Fail to write file to dst={0}", fullPath));
            throw;
        }
    }

    #endregion
    #region popup window
    public static void PopupMessage(string msg)
    {
        // Existing info popups are removed first so only one is ever on screen.
        PopupInfo.RemoveAll();
        GameObject go = UnityEngine.Object.Instantiate(PPopupInfo) as GameObject;
        PopupInfo pop = go.GetComponent<PopupInfo>();
        pop.MsgLabel.text = msg;
        pop.Display();
    }

    public static void PopupNoEnoughSpaceWarning(ConnectivityHelper.OnContinue succeed)
    {
        PopupWindowSystemConfirm(delegate(MessageBox.ButtonType button)
        {
            // The dialog is disposed before the callback runs, and the callback runs only for the
            // OK button.
            PopupSystemConfirm.Dispose();
            if (button == MessageBox.ButtonType.OK && succeed != null)
            {
                succeed();
            }
        }, "系统空间不足, 继续游戏可能会出现未知问题.", "去清理", "忽略");
    }

    private static void PopupNoEnoughSpaceError()
    {
        PopupWindowSystemConfirm(delegate(MessageBox.ButtonType button)
        {
            // Quits no matter which button is pressed.
            Application.Quit();
        }, "系统空间不足, 请清理后再回来吧~", "去清理", "退出");
    }

    public static void PopupQuit(MessageBox.PopupClosed callback, string msg = null)
    {
        PopupWindowSystemConfirm(callback, msg);
    }

    public static void PopupLoggedoutMessage()
    {
        PopupWindowSystemConfirm(delegate(MessageBox.ButtonType button)
        {
            // Restarts no matter which button is pressed.
            AndroidUtil.Instance.RestartApp(0);
        }, "注销成功, 请重启游戏并登录.", "退出", "重启");
    }

    public static void PopupWindowSystemConfirm(MessageBox.PopupClosed callback, string msg = null, string confirmBtn = null, string cancelBtn = null)
    {
        // When a confirm popup already exists or interaction is off, nothing is shown and the
        // callback is never invoked.
        if (PopupSystemConfirm.Instance != null || !GlobalData.AllowInteractive)
        {
            return;
        }

        GameObject go = UnityEngine.Object.Instantiate(PPopupSystemConfirm) as GameObject;
        PopupSystemConfirm pop = go.GetComponent<PopupSystemConfirm>();

        // Null or empty texts leave the prefab's default labels in place.
        if (!string.IsNullOrEmpty(msg))
        {
            pop.Message.text = msg;
        }

        if (!string.IsNullOrEmpty(confirmBtn))
        {
            pop.ConfirmButton.text = confirmBtn;
        }

        if (!string.IsNullOrEmpty(cancelBtn))
        {
            pop.CancelButton.text = cancelBtn;
        }

        pop.Callback = callback;
        pop.Display();
    }
    #endregion
}
