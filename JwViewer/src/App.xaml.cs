/*
 * Prepares the application at startup: it checks whether it runs as a store install, fixes the
 * working folder and a per-launch temp folder path, reads language and document switches from the
 * command line, applies culture, settings and color theme, then opens the main window. The static
 * properties set here are read through App after OnStartup. GetTempPath creates the temp folder on
 * demand, and OnExit deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using ControlLibrary;

namespace JwViewer;
/// <summary>
/// App.xaml の相互作用ロジック
/// </summary>
public partial class App : Application {
    public const string ArgsURL = "jwviewer-args:";
    public const string AppIcon = "pack://application:,,,/Resources/JwViewer.ico";

    public static bool StoreApp { get; private set; } = false;

    /// <summary>
    /// Built from WorkPath, so it only points at the working folder once OnStartup has set
    /// WorkPath.
    /// </summary>
    public static string ModuleIcon {
        get { return Path.Combine(WorkPath, "ModuleIcon.ico");}
    }

    public static string ArgName { get; private set; } = string.Empty;
    public static string WorkPath { get; private set; } = string.Empty;
    static string TempPath = string.Empty;
    public static VersionInfo VerInfo { get; private set; } = new VersionInfo(Assembly.GetExecutingAssembly());

    protected override void OnStartup(StartupEventArgs e) {
        Win32API.SetProcessDpiAwarenessContext(-4);
        base.OnStartup(e);

        // 起動時のディレクトリを保存
        StoreApp = Libs.GetStoreLocal(Environment.GetCommandLineArgs()[0] , "21568A.M.Soft.JW", out string apath);
        WorkPath = AssemblyData.GetFilePath(Assembly.GetExecutingAssembly() , apath);
        // The millisecond timestamp keeps launches a second apart, or less, from sharing one temp
        // folder.
        TempPath = Path.Combine(WorkPath , $"{DateTime.Now:yyyyMMdd-HHmmss-fff}");

        string lang = string.Empty; // 言語の変更があるか？
        bool docfind = false; // 起動ファイル読み込みか？
        // arg gets the starting document from ArgumentSplit, and the loop below may replace it.
        var argList = Libs.ArgumentSplit(e.Args , ArgsURL , out string arg);

        // Matching is case-insensitive, and the last language switch wins. For "/doc a.jw /en",
        // arg becomes a.jw only if that file exists, and lang becomes en-US.
        foreach (string argstr in argList) {
            switch (argstr.ToLower()) {
                case "/doc": docfind = true; continue;
                case "/ja": lang = "ja-JP"; continue;
                case "/en": lang = "en-US"; continue;
            }

            // 起動ファイル名の置き換え
            if (docfind) {
                if (File.Exists(argstr)) { arg = argstr; }
                docfind = false;
            }
        }

        // 設定による言語の変更があったときリソースを再取得しシステムの言語を上書きする
        JwViewer.Properties.Resources.Culture = Lang.SetCultureInfo(lang);
        // アプリケーション設定データのエクスクルーシブモード
        JwViewer.Properties.Settings.Default.Exclusive(true);

        // Storeアプリでは初回起動時にアイコンを保存する
        if (StoreApp) { Libs.CopyModuleIcon(ModuleIcon, AppIcon, false); }

        // ユーザカラーを適応
        ColorTheme.DllHook(false, true);

        // 起動のためにファイル名を記憶
        ArgName = arg;
        var window = new MainWindow();
        window.Show();
    }

    /// <summary>
    /// The folder is recreated if it was deleted. If that fails, the exception is swallowed and the
    /// system temp path is returned instead.
    /// </summary>
    public static string GetTempPath() {
        try {
            // フォルダが削除されたら再作成する
            if (Directory.Exists(TempPath) == false)
                Directory.CreateDirectory(TempPath);

            return TempPath;

        } catch { }

        return Path.GetTempPath();

    }

    /// <summary>
    /// Releases the theme hook set in OnStartup, then deletes this launch's temp folder with its
    /// contents, ignoring errors so shutdown still goes on.
    /// </summary>
    protected override void OnExit(ExitEventArgs e) {
        ColorTheme.DllFree();

        // 起動ごとのテンポラリフォルダを削除する
        try {
            if (Directory.Exists(TempPath)) {
                Directory.Delete(TempPath , true);
            }
        } catch { }

        base.OnExit(e);
    }

    // バージョン情報ダイアログ
    public static void AboutDlg(nint hwnd) {
        // The product page link depends on StoreApp, and the title is rebuilt from the current
        // resource culture on each call.
        string url;
        url = StoreApp ? "https://blog.example/article/JwViewer.html" :
            "https://www.vector.co.jp/soft/winnt/business/se527968.html";

        VerInfo.Title = JwViewer.Properties.Resources.AppName + " Version " +
            VerInfo.VersionStr;
        VerInfo.VectorUrl = url;
        VerInfo.Copyright = "Copyright 2025-2026.";
        VerInfo.IconImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppIcon));
        new AboutDialog(VerInfo).Show3(hwnd);
    }
}
