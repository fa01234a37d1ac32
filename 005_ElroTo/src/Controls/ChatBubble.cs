/*
 * A WPF content control for a chat message that moves between Focused and Unfocused visual states
 * as focus comes and goes, keeps two pointer values opposite each other, and drops its background
 * while taller than a fixed height. Setting SpeechPointerOnTop updates SpeechPointerOnBottom
 * through a change callback. Each resize decides whether to park the background brush in a cached
 * field or put it back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Windows.Media;

namespace Cyvotra.Controls
{
    //
    // Summary:
    //     This control implements a chat bubble are ready for icon and chat status in background.
    [TemplateVisualState(Name = FocusedStateName)]
    [TemplateVisualState(Name = UnfocusedStateName)]
    public class ChatBubble : ContentControl
    {
        /// <summary>
        /// Only this property has a change callback, so setting SpeechPointerOnBottom directly
        /// leaves SpeechPointerOnTop unchanged.
        /// </summary>
        public static readonly DependencyProperty SpeechPointerOnTopProperty = DependencyProperty.Register("SpeechPointerOnTop", typeof(double), typeof(ChatBubble), new PropertyMetadata(0d, SpeechPointerOnTopPropertyChanged));
        public static readonly DependencyProperty SpeechPointerOnBottomProperty = DependencyProperty.Register("SpeechPointerOnBottom", typeof(double), typeof(ChatBubble), new PropertyMetadata(1d));
        protected const string FocusedStateName = "Focused";
        protected const string UnfocusedStateName = "Unfocused";

        /// <summary>
        /// The max chat message height eligible for the icon and chat status background.
        /// </summary>
        private const double MaxHeightEligibleForBackground = 2000;

        /// <summary>
        /// Holds the brush removed when the bubble grew past the height limit, so it can be
        /// restored once the height falls back within it.
        /// </summary>
        private Brush backgroundBrushCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatBubble"/> class.
        /// </summary>
        public ChatBubble()
        {
            DefaultStyleKey = typeof(ChatBubble);
            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;
            this.SizeChanged += ChatBubble_SizeChanged;
        }

        public double SpeechPointerOnTop
        {
            get { return (double)GetValue(SpeechPointerOnTopProperty); }
            set { SetValue(SpeechPointerOnTopProperty, value); }
        }

        public double SpeechPointerOnBottom
        {
            get { return (double)GetValue(SpeechPointerOnBottomProperty); }
            set { SetValue(SpeechPointerOnBottomProperty, value); }
        }

        private static void SpeechPointerOnTopPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var bubble = sender as ChatBubble;
            if (bubble == null)
            {
                return;
            }
            // Only an exact 0 gives SpeechPointerOnBottom 1; any other value, such as 0.5 or 1,
            // gives 0.
            if (bubble.SpeechPointerOnTop == 0)
            {
                bubble.SpeechPointerOnBottom = 1;
            }
            else
            {
                bubble.SpeechPointerOnBottom = 0;
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, UnfocusedStateName, true);
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, FocusedStateName, true);
        }

        private void ChatBubble_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var size = e.NewSize;
            if (size.Height > MaxHeightEligibleForBackground)
            {
                // A null background is not copied, so further resizes above the limit, when the
                // background is already gone, keep the cached brush.
                if (this.Background != null)
                {
                    this.backgroundBrushCache = this.Background;
                }
                this.Background = null;
            }
            else if (this.Background == null)
            {
                if (e.NewSize.Height <= MaxHeightEligibleForBackground)
                {
                    // For example, a height change from 2500 to 1800 puts the cached brush back; a
                    // background cleared while within the limit is also replaced by the cache on
                    // the next resize.
                    this.Background = backgroundBrushCache;
                    this.UpdateLayout();
                }
            }
        }
    }
}
