/*
 * A button that needs two clicks when a non-blank confirmation text is set. The first click shows
 * that text in place of the normal content and starts a countdown, and a second click before the
 * countdown ends raises the real click. The countdown ending, the button being disabled, or the
 * button being unloaded cancels the pending state. Content is recomputed from the pending flag,
 * the normal content and the confirmation text whenever any of them changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using App.Resources;

namespace GalriRix;
public sealed class InlineConfirmButton : Button
{
    private readonly DispatcherTimer confirmationTimer;
    /// <summary>
    /// The key stays private, so only SetConfirmationPending can change the flag. Its callback
    /// swaps the shown content.
    /// </summary>
    private static readonly DependencyPropertyKey IsConfirmationPendingPropertyKey = DependencyProperty.RegisterReadOnly(
        StringTable.Text6(), typeof(bool), typeof(InlineConfirmButton),
        new FrameworkPropertyMetadata(false, OnContentSettingChanged));
    public static readonly DependencyProperty IsConfirmationPendingProperty = IsConfirmationPendingPropertyKey.DependencyProperty;

    public static readonly DependencyProperty NormalContentProperty = DependencyProperty.Register(
        StringTable.Text7(), typeof(object), typeof(InlineConfirmButton),
        new FrameworkPropertyMetadata(null, OnContentSettingChanged));

    public static readonly DependencyProperty ConfirmationTextProperty = DependencyProperty.Register(
        StringTable.Text8(), typeof(string), typeof(InlineConfirmButton),
        new FrameworkPropertyMetadata(StringTable.Text9(), OnContentSettingChanged));

    /// <summary>
    /// Has no change callback, so a new timeout applies the next time confirmation becomes pending.
    /// </summary>
    public static readonly DependencyProperty ConfirmationTimeoutProperty = DependencyProperty.Register(
        StringTable.Text10(), typeof(System.TimeSpan), typeof(InlineConfirmButton),
        new FrameworkPropertyMetadata(System.TimeSpan.FromSeconds(5)));

    public InlineConfirmButton()
    {
        // At this point the timeout is still its default. SetConfirmationPending sets the interval
        // again before each start.
        confirmationTimer = new DispatcherTimer(DispatcherPriority.Input)
        {
            Interval = ConfirmationTimeout
        };
        confirmationTimer.Tick += OnTimerTick;
        IsEnabledChanged += OnIsEnabledChanged;
        Unloaded += OnUnloaded;
        // Change callbacks do not fire for default values, so the initial Content is set
        // explicitly here.
        UpdateContent();
    }

    public object NormalContent
    {
        get => GetValue(NormalContentProperty);
        set => SetValue(NormalContentProperty, value);
    }

    public string ConfirmationText
    {
        get => (string)GetValue(ConfirmationTextProperty);
        set => SetValue(ConfirmationTextProperty, value);
    }

    public System.TimeSpan ConfirmationTimeout
    {
        get => (System.TimeSpan)GetValue(ConfirmationTimeoutProperty);
        set => SetValue(ConfirmationTimeoutProperty, value);
    }

    public bool IsConfirmationPending => (bool)GetValue(IsConfirmationPendingProperty);

    /// <summary>
    /// A blank confirmation text turns confirmation off, and every click passes straight through.
    /// </summary>
    protected override void OnClick()
    {
        if (string.IsNullOrWhiteSpace(ConfirmationText))
        {
            base.OnClick();
            return;
        }

        if (!IsConfirmationPending)
        {
            SetConfirmationPending(true);
            return;
        }

        SetConfirmationPending(false);
        base.OnClick();
    }

    private static void OnContentSettingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is InlineConfirmButton button)
            button.UpdateContent();
    }

    /// <summary>
    /// Stopping first means a repeated pending state restarts the countdown from full. A zero or
    /// negative timeout falls back to 5 seconds.
    /// </summary>
    private void SetConfirmationPending(bool pending)
    {
        confirmationTimer.Stop();
        SetValue(IsConfirmationPendingPropertyKey, pending);
        if (pending)
        {
            System.TimeSpan timeout = ConfirmationTimeout <= System.TimeSpan.Zero
                ? System.TimeSpan.FromSeconds(5)
                : ConfirmationTimeout;
            confirmationTimer.Interval = timeout;
            confirmationTimer.Start();
        }
    }

    /// <summary>
    /// SetCurrentValue changes Content without replacing a binding or style value that set it.
    /// </summary>
    private void UpdateContent()
    {
        SetCurrentValue(
            ContentProperty,
            IsConfirmationPending ? ConfirmationText : NormalContent);
    }

    private void OnTimerTick(object sender, System.EventArgs e)
    {
        SetConfirmationPending(false);
    }

    /// <summary>
    /// Only a change to disabled cancels a pending confirmation. Re-enabling does nothing.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        object newValue = e.NewValue;
        if (newValue is bool isEnabled && !isEnabled)
            SetConfirmationPending(false);
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        SetConfirmationPending(false);
    }
}
