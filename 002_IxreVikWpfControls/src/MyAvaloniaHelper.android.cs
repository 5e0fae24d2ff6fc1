/*
 * Android implementation of helpers shared across the UI. InitExceptionHandler plugs logging
 * handlers into Avalonia, ReactiveUI and the Android runtime; each handler logs the exception and
 * stores the latest one as a timestamped string in Preferences under its own fixed key. The host
 * must assign the static TopLevel and MainActivity before the clipboard, restart,
 * notification-permission and battery calls, which use them directly. Permission helpers go
 * through the Maui Permissions API and turn any failure into false. The two storage request
 * routines split on API level and target SDK 30, and can block the calling thread until access is
 * granted. The rest covers message box shortcuts, Preferences access, executables in app storage,
 * process exit and restart, and display and power queries.
 */
using TorteRa;
using IxreVik.Common;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;
using ReactiveUI;
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Java.Lang;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using MyDispatchPriority = Avalonia.Threading.DispatcherPriority;
using Android.App.Job;
using Android.Content.PM;
using Android.Telephony;
using Java.Util;
using Avalonia.Controls.Notifications;
using String = System.String;
using Exception = System.Exception;
using AndroidX.AppCompat.App;
using Environment = System.Environment;


#nullable disable


namespace IxreVik.WpfControls;

public static partial class MyAvaloniaHelper
{
    private static LogWrapper _log = MyLogManager.GetLogger(typeof(MyAvaloniaHelper).FullName, true);

    /// <summary>
    /// Call once at startup. A second call adds AndroidEnvironment_UnhandledExceptionRaiser to the
    /// Android event again, so each unhandled exception would then be logged twice.
    /// </summary>
    public static void InitExceptionHandler()
    {
        Avalonia.Interactivity.Interactive.MyCatchAction = Interactive_MyCatchAction;
        
        
        Avalonia.Threading.DispatcherOperation.MyExceptionHandler = DispatcherOperation_MyExceptionHandler;
        
        // 设置ReactiveCommand ExceptionHandler.
        RxApp.DefaultExceptionHandler = new MyRxAppExceptionHandler();
        
        
        Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
    }

    /// <summary>
    /// Preferences keeps one value per key, so each call replaces the previous message under that
    /// key. Write failures are logged and never reach the caller.
    /// </summary>
    public static void LogErrToPreferences(string key, string msg)
    {
        try
        {
            Preferences.Set(key, msg);
        }
        catch(Exception ex)
        {
            _log.Error(ex.Message,ex);
        }
    }

    /// <summary>
    /// Runs the action and swallows any exception after logging it and saving it under a fixed
    /// Preferences key. The inner try keeps a failure in that logging from leaving the catch block.
    /// </summary>
    private static void Interactive_MyCatchAction(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            try
            {
                _log.Error("Interactive_MyCatchAction Ex:\n" + ex.Message, ex); 
                string key = "Interactive_MyCatchAction_Ex";
                // The full exception text, stack trace included, is stored after a local-time
                // timestamp formatted with the current culture.
                LogErrToPreferences(key, $"{DateTime.Now.ToString()}: {ex}");       
            }
            catch (Exception ex2)
            {
                _log.Fatal("Interactive_MyCatchAction Error: "+ ex2.Message); 
            }   
        }            
    }

    /// <summary>
    /// Same pattern as Interactive_MyCatchAction for a plain Action, with its own Preferences key.
    /// </summary>
    private static void DispatcherOperation_MySafeCallBack1(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            try
            {
                _log.Error("DispatcherOperation_MySafeCallBack1 Ex:\n" + ex.Message, ex); 
                string key = "DispatcherOperation_MySafeCallBack1_Ex";
                LogErrToPreferences(key, $"{DateTime.Now.ToString()}: {ex}");       
            }
            catch (Exception ex2)
            {
                _log.Fatal("DispatcherOperation_MySafeCallBack1 Error: "+ ex2.Message); 
            }   
        }            
    }

    /// <summary>
    /// Variant for a SendOrPostCallback, invoked with its state argument, stored under its own key.
    /// </summary>
    private static void DispatcherOperation_MySafeCallBack2(System.Threading.SendOrPostCallback action, object args)
    {
        try
        {
            action(args);
        }
        catch (Exception ex)
        {
            try
            {
                _log.Error("DispatcherOperation_MySafeCallBack2 Ex:\n" + ex.Message, ex);
                string key = "DispatcherOperation_MySafeCallBack2_Ex";
                LogErrToPreferences(key, $"{DateTime.Now.ToString()}: {ex}");          
            }
            catch (Exception ex2)
            {
                _log.Fatal("DispatcherOperation_MySafeCallBack2 Error: "+ ex2.Message); 
            }   
        }
    }

    /// <summary>
    /// Only records the exception it receives; it neither runs nor rethrows anything.
    /// </summary>
    private static void DispatcherOperation_MyExceptionHandler(Exception ex)
    {
        try
        {
            _log.Error("DispatcherOperation_MyExceptionHandler Ex:\n" + ex.Message, ex);
            string key = "DispatcherOperation_MyExceptionHandler_Ex";
            LogErrToPreferences(key, $"{DateTime.Now.ToString()}: {ex}");       
        }
        catch (Exception ex2)
        {
            _log.Fatal("DispatcherOperation_MyExceptionHandler Error: "+ ex2.Message); 
        }            
    }

    /// <summary>
    /// e.Handled is left untouched, so the Android runtime goes on with its default handling after
    /// the exception has been recorded.
    /// </summary>
    private static void AndroidEnvironment_UnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e)
    {
        try
        {
            _log.Error($"AndroidEnvironment_UnhandledExceptionRaiser Ex: {e.Exception}");
            string key = "AndroidEnvironment_UnhandledExceptionRaiser_Ex";
            LogErrToPreferences(key, $"{DateTime.Now.ToString()}: {e.Exception}");        
        }
        catch (Exception ex2)
        {
            _log.Fatal("AndroidEnvironment_UnhandledExceptionRaiser Error: "+ ex2.Message); 
        }   
    }

    /// <summary>
    /// Failures, including an unassigned TopLevel, are logged and swallowed, so the caller cannot
    /// tell whether the copy happened.
    /// </summary>
    public static async Task CopyToClipboard(string text)
    {
        try
        {
            await TopLevel.Clipboard.SetTextAsync(text);
        }
        catch (Exception ex)
        {
            _log.Error(ex.ToString(), ex);
        }
    }
    
    /// <summary>
    /// Returns null when reading fails, including when TopLevel is unassigned.
    /// </summary>
    public static async Task<string> PastFromClipboard()
    {
        try
        {
            return await TopLevel.Clipboard.GetTextAsync();
        }
        catch (Exception ex)
        {
            _log.Error(ex.ToString(), ex);
            return null;
        }
    }
    
    /// <summary>
    /// These shortcuts show an OK-only box with a fixed caption and matching icon color, and
    /// discard the result.
    /// </summary>
    public static async Task ShowErrorBox(string message)
    {
        await MessageBoxEx.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static async Task ShowErrorBox(Window owner, string message)
    {
        await MessageBoxEx.Show(owner, message, "Error",  MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static async Task ShowWarningBox(string message)
    {
        await MessageBoxEx.Show(message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    public static async Task ShowWarningBox(Window owner, string message)
    {
        await MessageBoxEx.Show(owner, message, "Warning",  MessageBoxButton.OK, MessageBoxImage.Warning);
    }
    
    public static async Task ShowInformationBox(string message)
    {
        await MessageBoxEx.Show(message, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
    }
    
    public static async Task ShowInformationBox(Window owner, string message)
    {
        await MessageBoxEx.Show(owner, message, "Information",  MessageBoxButton.OK, MessageBoxImage.Information);
    }

    public static void SetValueToPreferences(string valueName, string valueObject)
    {
        Preferences.Set(valueName, valueObject);
    }

    /// <summary>
    /// A stored value with the prefix below loses it: "System.String:abc" is returned as "abc".
    /// Other values, and a null default, come back unchanged.
    /// </summary>
    public static string GetValueFromPreferences(string valueName, string defaultValue = null)
    {
        string msg = Preferences.Get(valueName, defaultValue);
        if (msg != null && msg.StartsWith("System.String:"))
        {
            msg = msg.Substring("System.String:".Length);
        }

        return msg;
    }

    /// <summary>
    /// Must be set by the host before any clipboard call or GetTopLevelSize.
    /// </summary>
    public static TopLevel TopLevel { get; set; }

    /// <summary>
    /// Used by RestartApp, RequestPostNotificationsPermissionAsync and
    /// RequestIgnoreBatteryOptimizationsAsync, none of which check it for null.
    /// </summary>
    public static AppCompatActivity MainActivity;


    static Avalonia.Size GetTopLevelSize()
    {
        var bounds = TopLevel.Bounds;
        return new Avalonia.Size(bounds.Width, bounds.Height);
    }
    
    
    /// <summary>
    /// Only the first four bytes are read. A shorter file leaves the rest of the buffer zero, so
    /// the result is false, while a missing or unreadable file throws to the caller.
    /// </summary>
    public static bool IsFileExecutable(string filePath)
    {
        byte[] buffer = new byte[4];
        using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
            fs.Read(buffer, 0, 4);
        }
        return IsElfFile(buffer);
    }

    private static bool IsElfFile(byte[] buffer)
    {
        // 检查ELF文件的魔数
        return buffer[0] == 0x7F && buffer[1] == 'E' && buffer[2] == 'L' && buffer[3] == 'F';
    }

    /// <summary>
    /// A plain string prefix test against the LocalApplicationData folder, as returned by
    /// GetLocalFolderPath.
    /// </summary>
    public static bool IsInternalStorage(string path)
    {
        // 获取当前程序的内部存储路径
        string internalStoragePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

        // 检查路径是否以内存路径开头
        return path.StartsWith(internalStoragePath);
    }

    /// <summary>
    /// Checks without prompting; any exception from the permission API yields false.
    /// </summary>
    public static async Task<bool> HasStoragePermissionAsync()
    {
        try
        {
            _log.Trace($"HasStoragePermissionAsync");
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            _log.Trace($"HasStoragePermissionAsync status={status}");
            return status == PermissionStatus.Granted;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }
    
    /// <summary>
    /// Prompts only when the current status is not Granted, and logs a denial before returning
    /// false.
    /// </summary>
    public static async Task<bool> RequestStoragePermissionAsync()
    {
        try
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            _log.Error("RequestStoragePermission 失败.");
            return false;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }
    
    public static async Task<bool> HasStoragePermissionWriteAsync()
    {
        try
        {
            _log.Trace($"HasStoragePermissionWriteAsync");
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            _log.Trace($"HasStoragePermissionWriteAsync status={status}");
            return status == PermissionStatus.Granted;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }
    
    public static async Task<bool> RequestStoragePermissionWriteAsync()
    {
        try
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            _log.Error("RequestStoragePermission 失败.");
            return false;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }
    

    public static async Task<bool> HasCameraPermissionAsync()
    {
        try
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            _log.Trace($"HasCameraPermissionAsync status={status}");
            return status == PermissionStatus.Granted;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }
    
    /// <summary>
    /// Same flow as the storage request, but a denial returns false without a log entry.
    /// </summary>
    public static async Task<bool> RequestCameraPermissionAsync()
    {
        try
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                {
                    return false;
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
            return false;
        }
    }


    public static async Task RequestStoragePermissionReadAndWriteSafelyBlock()
    {
        // 如果是Android10以下，请求权限.
        _log.Warn($"OS_SKD_Version={(int)Build.VERSION.SdkInt}, TargetSdkVersion={(int)global::Android.App.Application.Context.ApplicationInfo.TargetSdkVersion}");
        // Runs when the device is below API 30 or the app targets below 30. For example, API 33
        // with target 29 still takes this path. RequestManageAllFilesPermission handles exactly
        // the opposite case.
        if ((int) Build.VERSION.SdkInt < 30 || (int)global::Android.App.Application.Context.ApplicationInfo.TargetSdkVersion < 30)
        {
            bool gotStoragePermission = false;
            // The request must run on the UI thread. The loop after it blocks the calling thread
            // until permission is granted, by the prompt or later in the system settings.
            MyDispatcher.InvokeAndWait(async () =>
            {
                gotStoragePermission = await MyAvaloniaHelper.RequestStoragePermissionAsync();
            });

            // The wait ends once the request returned true or a later check reads Granted. There
            // is no timeout; Wait() holds the calling thread until then, polling every 100 ms.
            IxreVik.Common.TaskHelper.Run(async () =>
            {
                while ((!gotStoragePermission) && (!await HasStoragePermissionAsync()))
                {
                    await Task.Delay(100);
                }
            }).Wait();
            
            // Write access is requested only after the read wait has finished, with the same
            // blocking pattern.
            bool gotStoragePermissionWritePermission = false;
            MyDispatcher.InvokeAndWait(async () =>
            {
                gotStoragePermissionWritePermission = await MyAvaloniaHelper.RequestStoragePermissionWriteAsync();
            });

            IxreVik.Common.TaskHelper.Run(async () =>
            {
                while ((!gotStoragePermissionWritePermission) && (!await HasStoragePermissionWriteAsync()))
                {
                    await Task.Delay(100);
                }                    
            }).Wait();
        }
    }

    
    /// <summary>
    /// Kills the current process at once, so no code after this call runs and no cleanup handlers
    /// get a chance.
    /// </summary>
    public static void ExitApp()
    {
        Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
    }

    /// <summary>
    /// The launch intent for the app's own package is handed to the system before the activity
    /// finishes and the process is killed. MainActivity must be assigned first.
    /// </summary>
    public static void RestartApp()
    {
        var topLevel = TopLevel;
        var context = MainActivity;
        var pm = context.PackageManager;
        var i = pm.GetLaunchIntentForPackage(context.PackageName);
        //必须设置这两个属性，缺一不可哇（测试发现，在魅族手机上，缺少标记1的属性不行，在elish手机上则不用）。
        i.AddFlags(Android.Content.ActivityFlags.ClearTop); // 标记1
        i.AddFlags(Android.Content.ActivityFlags.NewTask); // 标记2
        context.Finish();
        context.StartActivity(i);
        
        ExitApp();
    }
    
    public static string GetAppVersion()
    {
        var version = AppInfo.Version;
        return $"{version.Major}.{version.Minor}.{version.Build}";
    }

    public static string GetLocalFolderPath()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
    }

    public static string GetExternalStoragePath()
    {
        return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
    }

    /// <summary>
    /// Copies into LocalApplicationData under the given name, creating subfolders that the name
    /// includes, and replaces any older copy. The source is opened first, so a missing source
    /// leaves an existing copy in place. The copy is marked executable for all users. An
    /// IOException, which includes file not found, returns null; other exceptions reach the caller.
    /// </summary>
    public static string CopyExecutableFromExternalStorage(string externalExecutablePath, string internalExecutableName)
    {
        try
        {
            string internalExecutablePath =
                System.IO.Path.Combine(GetLocalFolderPath(), internalExecutableName);

            using (FileStream sourceStream = new FileStream(externalExecutablePath, FileMode.Open, FileAccess.Read))
            {

                string directory = System.IO.Path.GetDirectoryName(internalExecutablePath);
                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }

                if (System.IO.File.Exists(internalExecutablePath))
                {
                    System.IO.File.Delete(internalExecutablePath);
                }

                using (FileStream dimStream = new FileStream(internalExecutablePath, FileMode.Create, FileAccess.Write))
                {
                    sourceStream.CopyTo(dimStream);
                }
            }

            // 使文件可执行
            {
                Java.IO.File file = new Java.IO.File(internalExecutablePath);
                file.SetExecutable(true, false);
            }

            return internalExecutablePath;
        }
        catch (System.IO.IOException ex)
        {
            _log.Error(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Converts pixels to device-independent units: a 1080 x 2400 display at density 2.75 gives
    /// about 392.7 x 872.7.
    /// </summary>
    public static Avalonia.Size GetTotalAvailableSize()
    {
        var displayInfo = DeviceDisplay.Current.MainDisplayInfo;
        double displayWidth = displayInfo.Width / displayInfo.Density;
        double displayHeight = displayInfo.Height / displayInfo.Density;
        return new Avalonia.Size(displayWidth, displayHeight);
    }

    
    
    /// <summary>
    /// Only changes whether the first app task appears in the recents list; errors, including an
    /// empty context, are logged.
    /// </summary>
    public static void HideOrSHowAppWindow(Android.Content.Context context, bool isHide)
    {
        try
        {
            var activityManager = (ActivityManager) context.GetSystemService(Context.ActivityService);
            var appTaskList = activityManager.AppTasks;
            if (appTaskList.Count > 0)
            {
                appTaskList[0].SetExcludeFromRecents(isHide);
            }  
        }
        catch (Exception e)
        {
            _log.Error(e.Message, e);            
        }
    }


    // Android11之后，需要的权限.
    public static async Task RequestManageAllFilesPermission(bool wait)
    {
        // The exact complement of the test in RequestStoragePermissionReadAndWriteSafelyBlock. The
        // settings screen opens only when all-files access is missing. With wait true, the calling
        // thread blocks with no timeout and polls every 100 ms until access is granted. Nothing is
        // awaited, so the method finishes before returning its Task.
        if ((int) Build.VERSION.SdkInt >= 30 && (int)global::Android.App.Application.Context.ApplicationInfo.TargetSdkVersion >= 30) {
            // Android 11 or above
            // Android 11 以上才有“所有文件”的访问权限。
            if (!Android.OS.Environment.IsExternalStorageManager)
            {
                Intent intent = new Android.Content.Intent("android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION");
                Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + Microsoft.Maui.ApplicationModel.AppInfo.Current.PackageName);
                intent.SetData(uri);
                Platform.CurrentActivity.StartActivity(intent);
            }
            if (wait)
            {
                TaskHelper.Run(async () =>
                {
                    while (!Android.OS.Environment.IsExternalStorageManager)
                    {
                        _log.Debug("wait RequestManageAllFilesPermission");
                        await Task.Delay(100);
                    }
                }).Wait();
            }
        } 
    }
    
    
    
    public static async Task RequestPostNotificationsPermissionAsync(Control nearby)
    {
        // Android 13 (API level 33) and above, request POST_NOTIFICATIONS permission
        if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Tiramisu)
        {
            // The request code is int.MaxValue and the answer goes to the activity's permission
            // callback. This method does not wait for the user's choice.
            if (MainActivity.CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                MainActivity.RequestPermissions(new[] { Android.Manifest.Permission.PostNotifications }, int.MaxValue);
            }
            else
            {
                await MyNotificationBox.Show("已经授予通知权限.", nearby);
            }
        }
        else
        {
            await MyNotificationBox.Show("当前版本无需请求此权限.", nearby);
        }
    }
    
    
    /// <summary>
    /// Opens the system prompt for exemption from battery optimization and returns at once. The
    /// user's choice is not observed here.
    /// </summary>
    public static async Task RequestIgnoreBatteryOptimizationsAsync(Control nearby)
    {
        PowerManager powerManager = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
        if (!powerManager.IsIgnoringBatteryOptimizations(global::Android.App.Application.Context.PackageName))
        {
            Intent intent = new Intent();
            intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
            intent.SetData(Android.Net.Uri.Parse("package:"+ global::Android.App.Application.Context.PackageName));
            var packageManager = Android.App.Application.Context.PackageManager;
            MainActivity.StartActivity(intent);
            
        }
        else
        {
            await MyNotificationBox.Show("已经忽略了电池优化", nearby);
        }
    }
    
    /// <summary>
    /// Sets the variable in both the .NET environment and the native process environment, replacing
    /// any existing value, so .NET and native code both read the new value.
    /// </summary>
    public static void SetEnvironmentVariable(string key, string value)
    {
        System.Environment.SetEnvironmentVariable(key, value);
        global::Android.Systems.Os.Setenv(key, value, true);        
    }

    public static bool IsScreenOn()
    {
        PowerManager powerManager = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
        // IsInteractive exists from API 20 (KitkatWatch); older devices use IsScreenOn instead.
        if ((int) Build.VERSION.SdkInt >= (int) BuildVersionCodes.KitkatWatch)
        {
            return powerManager.IsInteractive;
        }
        else
        {
            return powerManager.IsScreenOn;
        }
    }
}
