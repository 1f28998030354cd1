/*
 * Sets up the phone application. The constructor attaches a global unhandled-exception handler,
 * runs component initialization, then builds the root PhoneApplicationFrame. The frame is not
 * shown right away: a one-shot Navigated handler makes it the RootVisual after the first page has
 * loaded, then unsubscribes itself. When a debugger is attached, unhandled exceptions and
 * navigation failures break into it, the frame-rate counter is shown and idle detection is turned
 * off. The lifecycle handlers are empty.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace ES
{
    public partial class App : Application
    {
        /// <summary>
        /// 與根框架之視覺相關聯之連絡人。
        /// </summary>
        /// <returns>
        /// 根框架之視覺。
        /// </returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// The exception handler is attached first, so it is already in place for everything that
        /// runs after it in this constructor. InitializePhoneApplication must run before anything
        /// uses RootFrame.
        /// </summary>
        public App()
        {
            // 全域處理未處理之例外狀況。
            UnhandledException += Application_UnhandledException;

            // 標準 Silverlight 初始化
            InitializeComponent();

            // 電話特定初始化
            InitializePhoneApplication();

            // 若已將 Silverlight 視覺化分析工具附加到偵錯工具中以
            // 協助偵錯有加速度支援的應用程式。
            if (Debugger.IsAttached)
            {
                // 顯示目前的畫面速率計數器
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // 防止螢幕鎖定 (不建議在正常執行時使用)，
                // 但卻可用於使用 UI 分析工具時。
                // 警告:禁止使用手機進入慢速狀態。
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // 於 Activation 編碼以執行之應用程式碼
        // 此碼不會執行 Deactivation
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 代碼要執行於應用程式啟動時 (例如從 Start 啟動應用程式) 
        // 有效啟動時不會執行此代碼
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 代碼要執行於應用程式被 Deactivation。 例如，使用者使用 [回上一頁] 
        // 離開應用程式。
        // 不會執行應用程式關閉時。
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 程式碼為執行應用程式關閉時 (例如當使用者按下[返回上一頁]
		// 離開應用程式)
        // 編碼不會執行發生時應用程式被 Deactivation
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // 代碼要執行於航行無效時
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Without a debugger this handler does nothing, and the failure is not marked as
            // handled.
            if (Debugger.IsAttached)
            {
                // 導覽已失敗，進入偵錯工具
                Debugger.Break();
            }
        }

        // Application 未處理之一般例外狀況處理常式。
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so outside a debugger the exception is left to the
            // platform's default handling.
            if (Debugger.IsAttached)
            {
                // 例外狀況已發生。
                Debugger.Break();
            }
        }

        #region Phone application初始化

        // 避免雙重初始化
        private bool phoneApplicationInitialized = false;

        // 請勿在此方法中新增任何其他代碼
        private void InitializePhoneApplication()
        {
            // The flag makes repeated calls do nothing, so a second frame is never created and the
            // handlers are never attached twice.
            if (phoneApplicationInitialized)
                return;

            // 建立框架但先不將它設定為 RootVisual；允許啟始螢幕保持作用中
            RootFrame = new PhoneApplicationFrame();
            // Waiting for Navigated keeps the frame off screen until the first page has loaded.
            // CompleteInitializePhoneApplication removes this subscription after its single run.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 處理導覽錯誤
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 確定不再重新初始化
            phoneApplicationInitialized = true;
        }

        // 請勿在此方法中新增任何其他代碼
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 設定視覺化根目錄讓應用程式準備好呈現
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 已設定 RootVisual，因此此處理常式現在可以移除
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
