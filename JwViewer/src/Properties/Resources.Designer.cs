namespace JwViewer.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するため、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JwViewer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   EditViewer に類似した文字列を検索します。
        /// </summary>
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルが見つからないか、開いているかを確認してください。ファイル {0} の保存に失敗しました。 に類似した文字列を検索します。
        /// </summary>
        public static string E_FILE {
            get {
                return ResourceManager.GetString("E_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} ファイルにないデータを読み込みました。
        ///破損または非対応のJWWファイルのため、表示できない可能性があります。
        /// に類似した文字列を検索します。
        /// </summary>
        public static string E_READ {
            get {
                return ResourceManager.GetString("E_READ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SNAPファイルの保存に失敗しました。 に類似した文字列を検索します。
        /// </summary>
        public static string E_SAVE {
            get {
                return ResourceManager.GetString("E_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データの書き込みに失敗しました。
        ///非対応のJWWファイルのため、正常に動作しない可能性があります。 に類似した文字列を検索します。
        /// </summary>
        public static string E_WRITE {
            get {
                return ResourceManager.GetString("E_WRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル形式 {0} (*{1})|*{1} に類似した文字列を検索します。
        /// </summary>
        public static string F_Save {
            get {
                return ResourceManager.GetString("F_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   簡易形式 SNAP (*.snap)|*.snap に類似した文字列を検索します。
        /// </summary>
        public static string F_Save2 {
            get {
                return ResourceManager.GetString("F_Save2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (円弧線) に類似した文字列を検索します。
        /// </summary>
        public static string L_ARC {
            get {
                return ResourceManager.GetString("L_ARC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (図形) に類似した文字列を検索します。
        /// </summary>
        public static string L_BLOCK {
            get {
                return ResourceManager.GetString("L_BLOCK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (円) に類似した文字列を検索します。
        /// </summary>
        public static string L_CIRCLE {
            get {
                return ResourceManager.GetString("L_CIRCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (内外法線) に類似した文字列を検索します。
        /// </summary>
        public static string L_CURVE {
            get {
                return ResourceManager.GetString("L_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (寸法) に類似した文字列を検索します。
        /// </summary>
        public static string L_DIMEN {
            get {
                return ResourceManager.GetString("L_DIMEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (楕円) に類似した文字列を検索します。
        /// </summary>
        public static string L_ELLIPSE {
            get {
                return ResourceManager.GetString("L_ELLIPSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (楕円弧線) に類似した文字列を検索します。
        /// </summary>
        public static string L_ELLIPSEARC {
            get {
                return ResourceManager.GetString("L_ELLIPSEARC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (イメージ) に類似した文字列を検索します。
        /// </summary>
        public static string L_IMAGE {
            get {
                return ResourceManager.GetString("L_IMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (線) に類似した文字列を検索します。
        /// </summary>
        public static string L_LINE {
            get {
                return ResourceManager.GetString("L_LINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (イメージ・残骸) に類似した文字列を検索します。
        /// </summary>
        public static string L_NOIMAGE {
            get {
                return ResourceManager.GetString("L_NOIMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (点) に類似した文字列を検索します。
        /// </summary>
        public static string L_POINT {
            get {
                return ResourceManager.GetString("L_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (ベタ) に類似した文字列を検索します。
        /// </summary>
        public static string L_SOLID {
            get {
                return ResourceManager.GetString("L_SOLID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 点 (文字) に類似した文字列を検索します。
        /// </summary>
        public static string L_TEXT {
            get {
                return ResourceManager.GetString("L_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} に類似した文字列を検索します。
        /// </summary>
        public static string M_BackColor {
            get {
                return ResourceManager.GetString("M_BackColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ON に類似した文字列を検索します。
        /// </summary>
        public static string M_EmbedText {
            get {
                return ResourceManager.GetString("M_EmbedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   E に類似した文字列を検索します。
        /// </summary>
        public static string M_Error {
            get {
                return ResourceManager.GetString("M_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示 に類似した文字列を検索します。
        /// </summary>
        public static string M_HiddenText {
            get {
                return ResourceManager.GetString("M_HiddenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AREA 反映時は残骸もカウント済 に類似した文字列を検索します。
        /// </summary>
        public static string M_ImageCount {
            get {
                return ResourceManager.GetString("M_ImageCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   残骸は描画せず最後尾へ に類似した文字列を検索します。
        /// </summary>
        public static string M_ImageOrder {
            get {
                return ResourceManager.GetString("M_ImageOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   I に類似した文字列を検索します。
        /// </summary>
        public static string M_Info {
            get {
                return ResourceManager.GetString("M_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レイヤ設定 に類似した文字列を検索します。
        /// </summary>
        public static string M_LAYER {
            get {
                return ResourceManager.GetString("M_LAYER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルを開く に類似した文字列を検索します。
        /// </summary>
        public static string M_OPEN {
            get {
                return ResourceManager.GetString("M_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択 に類似した文字列を検索します。
        /// </summary>
        public static string M_Select {
            get {
                return ResourceManager.GetString("M_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   0件 に類似した文字列を検索します。
        /// </summary>
        public static string M_Select0 {
            get {
                return ResourceManager.GetString("M_Select0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   1件 に類似した文字列を検索します。
        /// </summary>
        public static string M_Select1 {
            get {
                return ResourceManager.GetString("M_Select1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   停止 に類似した文字列を検索します。
        /// </summary>
        public static string M_Stop {
            get {
                return ResourceManager.GetString("M_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   { 処理時間 = {0:F2}秒, ファイルサイズ = {1} K Byte, 合計データ数 = {2} } に類似した文字列を検索します。
        /// </summary>
        public static string M_TotalData {
            get {
                return ResourceManager.GetString("M_TotalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   トレースモード に類似した文字列を検索します。
        /// </summary>
        public static string M_TraceMode {
            get {
                return ResourceManager.GetString("M_TraceMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   UCODE製EXE互換モード に類似した文字列を検索します。
        ///※UCODE製EXEの表示結果の差異が縮まるモード。
        ///
        ///文字日付置換や隠し文字といったすべての
        ///文字列データに影響します。
        /// に類似した文字列を検索します。
        /// </summary>
        public static string M_UcodeText {
            get {
                return ResourceManager.GetString("M_UcodeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示履歴ビュー に類似した文字列を検索します。
        /// </summary>
        public static string M_ViewHistory {
            get {
                return ResourceManager.GetString("M_ViewHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   W に類似した文字列を検索します。
        /// </summary>
        public static string M_Warning {
            get {
                return ResourceManager.GetString("M_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   背景色 に類似した文字列を検索します。
        /// </summary>
        public static string T_BackColor {
            get {
                return ResourceManager.GetString("T_BackColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クリップボードにコピー に類似した文字列を検索します。
        /// </summary>
        public static string T_ClipData {
            get {
                return ResourceManager.GetString("T_ClipData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画像形式でクリップボードにコピー に類似した文字列を検索します。
        /// </summary>
        public static string T_ClipImage {
            get {
                return ResourceManager.GetString("T_ClipImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   隠し文字を表示  [Ctrl] + [ H ]キーでも表示切替可能。ショートカットが競合する場合は無効となります。
        /// </summary>
        public static string T_HiddenText {
            get {
                return ResourceManager.GetString("T_HiddenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大面積表示 に類似した文字列を検索します。
        /// </summary>
        public static string T_MaxZoom {
            get {
                return ResourceManager.GetString("T_MaxZoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルを開く に類似した文字列を検索します。
        /// </summary>
        public static string T_OpenFile {
            get {
                return ResourceManager.GetString("T_OpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択 に類似した文字列を検索します。
        /// </summary>
        public static string T_Select {
            get {
                return ResourceManager.GetString("T_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   停止 に類似した文字列を検索します。
        /// </summary>
        public static string T_Stop {
            get {
                return ResourceManager.GetString("T_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Undo / Redo に類似した文字列を検索します。
        /// </summary>
        public static string T_UndoRedo {
            get {
                return ResourceManager.GetString("T_UndoRedo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示履歴の記録 に類似した文字列を検索します。
        /// </summary>
        public static string T_ViewRec {
            get {
                return ResourceManager.GetString("T_ViewRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   解析待ち に類似した文字列を検索します。
        /// </summary>
        public static string T_Wait {
            get {
                return ResourceManager.GetString("T_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        public static byte[] template {
            get {
                object obj = ResourceManager.GetObject("template", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   高速描画して使ってください。
        ///上限を超えたので停止しました。 に類似した文字列を検索します。
        /// </summary>
        public static string W_BIGDATA {
            get {
                return ResourceManager.GetString("W_BIGDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルを開く前に停止しました。 に類似した文字列を検索します。
        /// </summary>
        public static string W_CANCEL {
            get {
                return ResourceManager.GetString("W_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   この図面は、{0}件の点データで構成されています。
        ///ファイルのサイズが大きい場合、処理に時間がかかります。 に類似した文字列を検索します。
        /// </summary>
        public static string W_DATA {
            get {
                return ResourceManager.GetString("W_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   解析処理を中止  [Ctrl] + [ H ]キーでも表示切替可能。ショートカットが競合する場合は無効となります。 に類似した文字列を検索します。
        /// </summary>
        public static string W_HiddenText {
            get {
                return ResourceManager.GetString("W_HiddenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   複数ファイルの表示はなるべく控えてください。 に類似した文字列を検索します。
        /// </summary>
        public static string W_MaxFile {
            get {
                return ResourceManager.GetString("W_MaxFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   解析中のため選択解除できません。 に類似した文字列を検索します。
        /// </summary>
        public static string W_MaxSelect {
            get {
                return ResourceManager.GetString("W_MaxSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ver8以降の非対応JWWファイルのため、
        ///正常に動作しない可能性があります。 に類似した文字列を検索します。
        /// </summary>
        public static string W_NEXTVer {
            get {
                return ResourceManager.GetString("W_NEXTVer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   JWWファイルに埋もれているイメージ（画像ではなく「残骸」）は
        ///表示しない設定にしています。
        ///
        ///大部分は余り使用されていませんが、
        ///使用されているにもかかわらず画像が表示されない可能性があります。
        /// に類似した文字列を検索します。
        /// </summary>
        public static string W_NoImage {
            get {
                return ResourceManager.GetString("W_NoImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   解除してください。 に類似した文字列を検索します。
        /// </summary>
        public static string W_Select {
            get {
                return ResourceManager.GetString("W_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   強制停止  左側の三角ボタンクリックで解析を再開可能。
        ///[Ctrl] + [ H ]キーでも表示切替可能。ショートカットが競合する場合は無効となります。 に類似した文字列を検索します。
        /// </summary>
        public static string W_STOP {
            get {
                return ResourceManager.GetString("W_STOP", resourceCulture);
            }
        }
    }
}
