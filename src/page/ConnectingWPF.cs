/*
 * A WPF user control for the connecting screen that shows two status text lines, a host icon, a
 * dimmer overlay and two buttons, with its look bound to the shared theme view model set as its
 * data context. Callers push progress text through StringAnimation, which swaps each changed line
 * with a short fade out and fade in, and they switch the host icon or the dimmer as needed. Either
 * button raises ConnectingWpfEvent with a register or cancel result and then disables both
 * buttons, so further clicks report nothing while they stay disabled.
 */
namespace RemoteplayUI.page
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for ConnectingWPF.xaml
    /// </summary>
    public partial class ConnectingWPF : UserControl {
        private const int ConnectingWpfEventButtonNum = 200;

        /// <summary>
        /// イベントデリゲートを生成
        /// </summary>
        public event ConnectingWpfEventHandler ConnectingWpfEvent;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConnectingWPF()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it adjusts the fonts and layout of the
            // controls that call creates.
            LocaleChecker.AdjustFontAndLayoutForWindowsControls(this);
            // data context
            this.DataContext = ThemeTable.Singleton().getInstanceOfViewModelTheme();

            // Both lines start empty, so the first StringAnimation call sees any non-empty text as
            // a change and fades it in.
            ProgressInfoTextBlock.Text = "";
            ConnectInfoTextBlock.Text = "";
            // Button labels come from the localized resource strings rather than from the markup.
            CancelButton.Content = RpUIres.A11U0007;
            RegisterButton.Content = RpUIres.A11U0084;
        }

        /// <summary>
        /// 接続アニメーション開始
        /// </summary>
        public void ConnectingStart()
        {
            DoubleAnimation move = new DoubleAnimation();
            move.From = 55;
            move.To = 4;
            move.Duration = TimeSpan.FromMilliseconds(300);

            // テキストをリセット
            this.ProgressInfoTextBlock.Text = "";
            // With both lines empty again, the next StringAnimation call treats any non-empty text
            // as new and fades it in.
            this.ConnectInfoTextBlock.Text = "";
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        public void CloseScreen()
        {
            //移動アニメーション指定
            DoubleAnimation move = new DoubleAnimation();
            move.From = 55;
            move.To = 4;
            move.Duration = TimeSpan.FromMilliseconds(300);
        }

        /// <summary>
        /// 設定用：ターゲットアイコンの変更
        /// </summary>
        public void UpdateHostIcon(bool isTargetPs4)
        {
            // Picks one of the two host images from the current theme on each call, so the icon
            // only follows a theme change when this is called again.
            HostImage.Source = isTargetPs4 ? ThemeTable.Singleton().getInstanceOfViewModelTheme().HostPS4Image : ThemeTable.Singleton().getInstanceOfViewModelTheme().HostPS5Image;
        }

        /// <summary>
        /// ディマーの表示、非表示
        /// </summary>
        public void SetBackgroundDimmerVisibility(bool isVisible)
        {
            // Hidden, not Collapsed, keeps the dimmer's layout space while it is not drawn.
            DimmerView.Visibility = (isVisible) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Updates each status line only when its text differs, so repeated calls with the same
        /// strings leave the lines untouched. A changed line fades from opacity 1 to 0 over 13 ms,
        /// and only when that fade completes is the new text set and a 13 ms fade back to 1
        /// started. Example: ProgStr "A" over a blank line fades the progress line out, sets "A",
        /// then fades it in.
        /// </summary>
        public void StringAnimation(string ProgStr, string ConnectInfoStr)
        {
            if (this.ProgressInfoTextBlock.Text != ProgStr)
            {
                DoubleAnimation AnimationOp1 = new DoubleAnimation();
                AnimationOp1.From = 1;
                AnimationOp1.To = 0;
                AnimationOp1.Duration = TimeSpan.FromMilliseconds(13);

                // The target string is captured for the Completed handler, which sets the text
                // only after the fade out has ended, so old and new text never show at full
                // opacity together.
                string ProgressTmp = ProgStr;
                AnimationOp1.Completed += delegate (object sender, EventArgs e) {
                    DoubleAnimation AnimationOp2 = new DoubleAnimation();
                    AnimationOp2.From = 0;
                    AnimationOp2.To = 1;
                    AnimationOp2.Duration = TimeSpan.FromMilliseconds(13);
                    this.ProgressInfoTextBlock.Text = ProgressTmp;
                    this.ProgressInfoTextBlock.BeginAnimation(TextBlock.OpacityProperty, AnimationOp2);
                };
                // Starting a new opacity animation on the same property replaces any fade still
                // running on this line.
                this.ProgressInfoTextBlock.BeginAnimation(TextBlock.OpacityProperty, AnimationOp1);
            }

            if (this.ConnectInfoTextBlock.Text != ConnectInfoStr)
            {
                DoubleAnimation AnimationOp1 = new DoubleAnimation();
                AnimationOp1.From = 1;
                AnimationOp1.To = 0;
                AnimationOp1.Duration = TimeSpan.FromMilliseconds(13);

                string ConnectInfoTmp = ConnectInfoStr;
                AnimationOp1.Completed += delegate (object sender, EventArgs e) {
                    DoubleAnimation AnimationOp2 = new DoubleAnimation();
                    AnimationOp2.From = 0;
                    AnimationOp2.To = 1;
                    AnimationOp2.Duration = TimeSpan.FromMilliseconds(13);
                    this.ConnectInfoTextBlock.Text = ConnectInfoTmp;
                    this.ConnectInfoTextBlock.BeginAnimation(TextBlock.OpacityProperty, AnimationOp2);
                };
                this.ConnectInfoTextBlock.BeginAnimation(TextBlock.OpacityProperty, AnimationOp1);
            }
        }

        /// <summary>
        /// 設定時、添付のドットイメージが無効になるのでここで更新
        /// </summary>
        public void UpdateDotImage()
        {
            // Reassigns the dot image from the current theme and forces a layout pass so the new
            // source is measured at once.
            DotImageLeft.Source = ThemeTable.Singleton().getInstanceOfViewModelTheme().ConnectingDotImage;
            DotImageLeft.UpdateLayout();
        }

        /// <summary>
        /// 再開ボタンが押された時
        /// </summary>
        private void Button_Click_Restart(object sender, System.Windows.RoutedEventArgs e)
        {
            // イベントオブジェクトを生成
            ConnectingWpfEventArgs _event = new ConnectingWpfEventArgs();

            // 処理結果を格納
            _event.result = CONNECTING_WPF_EVENT.CONNECTING_WPF_EVENT_REGISTER;

            // イベントの発火
            ConnectingWpfEvent(sender, _event);

            // The buttons are disabled after the event is raised, so a handler that enables them
            // during the event has that undone here.
            RegisterButton.IsEnabled = false;
            CancelButton.IsEnabled = false;
        }

        /// <summary>
        /// キャンセルボタンが押された時
        /// </summary>
        private void Button_Click_Cancel(object sender, System.Windows.RoutedEventArgs e)
        {
            // イベントオブジェクトを生成
            ConnectingWpfEventArgs _event = new ConnectingWpfEventArgs();

            // 処理結果を格納
            _event.result = CONNECTING_WPF_EVENT.CONNECTING_WPF_EVENT_CANCEL;

            // イベントの発火
            ConnectingWpfEvent(sender, _event);

            // Same order as the register handler: event first, then both buttons disabled so no
            // further click reports a second result.
            RegisterButton.IsEnabled = false;
            CancelButton.IsEnabled = false;
        }
    }
}
