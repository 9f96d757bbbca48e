/*
 * Draws a content host whose fill and border follow an outline with the top-left and bottom-right
 * corners cut diagonally. When pulsing is on, it also strokes the same outline three times with
 * translucent copies of the accent brush, and their width and opacity swell and fade with a
 * private animated progress value. Loading the panel, or changing the pulse settings while it is
 * loaded, restarts a repeating 0-to-1 animation of that value, and unloading removes it. Clipping
 * the content to the cut shape is rebuilt on its own path, when the size or the clip setting
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GalriRix;

/// <summary>Content container with a cut-corner outline and an optional pulsing accent glow.</summary>
public sealed class FieldTerminalPanel : System.Windows.Controls.ContentControl
{
    public static readonly DependencyProperty PanelBackgroundProperty =
        DependencyProperty.Register(nameof(PanelBackground), typeof(Brush), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PanelBorderBrushProperty =
        DependencyProperty.Register(nameof(PanelBorderBrush), typeof(Brush), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty AccentBrushProperty =
        DependencyProperty.Register(nameof(AccentBrush), typeof(Brush), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// Must be non-negative and finite. Both drawing and clipping clamp it further, so a large
    /// value only produces the largest cut that fits.
    /// </summary>
    public static readonly DependencyProperty CornerCutProperty =
        DependencyProperty.Register(nameof(CornerCut), typeof(double), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(8d, FrameworkPropertyMetadataOptions.AffectsRender), IsNonNegativeFinite);
    public static readonly DependencyProperty PanelBorderThicknessProperty =
        DependencyProperty.Register(nameof(PanelBorderThickness), typeof(double), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender), IsNonNegativeFinite);
    /// <summary>
    /// OnRender uses this only as a gate: a value of zero turns off the accent strokes, and the
    /// stroke sizes do not depend on it.
    /// </summary>
    public static readonly DependencyProperty AccentLengthProperty =
        DependencyProperty.Register(nameof(AccentLength), typeof(double), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(34d, FrameworkPropertyMetadataOptions.AffectsRender), IsNonNegativeFinite);
    /// <summary>
    /// This and PulseDuration restart the animation through a callback instead of AffectsRender.
    /// Repainting comes from changes to PulseProgress.
    /// </summary>
    public static readonly DependencyProperty IsPulseEnabledProperty =
        DependencyProperty.Register(nameof(IsPulseEnabled), typeof(bool), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(false, OnPulseSettingChanged));
    /// <summary>
    /// Seconds for one 0-to-1 sweep of PulseProgress. The validator rejects zero, so
    /// TimeSpan.FromSeconds always gets a positive length.
    /// </summary>
    public static readonly DependencyProperty PulseDurationProperty =
        DependencyProperty.Register(nameof(PulseDuration), typeof(double), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(2.4, OnPulseSettingChanged), IsPositiveFinite);
    public static readonly DependencyProperty ClipContentToOutlineProperty =
        DependencyProperty.Register(nameof(ClipContentToOutline), typeof(bool), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(false, OnClipContentToOutlineChanged));
    /// <summary>
    /// Animated from 0 to 1 while pulsing. Because it is AffectsRender, every animation tick
    /// triggers OnRender.
    /// </summary>
    private static readonly DependencyProperty PulseProgressProperty =
        DependencyProperty.Register(nameof(PulseProgress), typeof(double), typeof(FieldTerminalPanel),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// Ties the animation to the visual tree, so a detached panel holds no running clock.
    /// </summary>
    public FieldTerminalPanel()
    {
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }
    public Brush PanelBackground
    {
        get => (Brush)GetValue(PanelBackgroundProperty);
        set => SetValue(PanelBackgroundProperty, value);
    }
    public Brush PanelBorderBrush
    {
        get => (Brush)GetValue(PanelBorderBrushProperty);
        set => SetValue(PanelBorderBrushProperty, value);
    }
    public Brush AccentBrush
    {
        get => (Brush)GetValue(AccentBrushProperty);
        set => SetValue(AccentBrushProperty, value);
    }
    public double CornerCut
    {
        get => (double)GetValue(CornerCutProperty);
        set => SetValue(CornerCutProperty, value);
    }
    public double PanelBorderThickness
    {
        get => (double)GetValue(PanelBorderThicknessProperty);
        set => SetValue(PanelBorderThicknessProperty, value);
    }
    public double AccentLength
    {
        get => (double)GetValue(AccentLengthProperty);
        set => SetValue(AccentLengthProperty, value);
    }
    public bool IsPulseEnabled
    {
        get => (bool)GetValue(IsPulseEnabledProperty);
        set => SetValue(IsPulseEnabledProperty, value);
    }
    public double PulseDuration
    {
        get => (double)GetValue(PulseDurationProperty);
        set => SetValue(PulseDurationProperty, value);
    }
    public bool ClipContentToOutline
    {
        get => (bool)GetValue(ClipContentToOutlineProperty);
        set => SetValue(ClipContentToOutlineProperty, value);
    }
    private double PulseProgress
    {
        get => (double)GetValue(PulseProgressProperty);
        set => SetValue(PulseProgressProperty, value);
    }
    /// <summary>
    /// The stroke is centred on the outline, so the points are inset by half the border width to
    /// keep the stroke inside the bounds. For example, with a 200×100 panel and a border of 1:
    /// inset 0.5, right 199.5, bottom 99.5, maxCut min(199, 99)/2 = 49.5, so the default cut of 8
    /// is kept.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        double width = ActualWidth;
        double height = ActualHeight;
        if (width <= 0d || height <= 0d) return;
        // Capping the border at half the smaller side keeps the inset from passing the centre of
        // the panel.
        double borderWidth = Math.Min(PanelBorderThickness, Math.Min(width, height) / 2d);
        double inset = borderWidth / 2d;
        double right = Math.Max(inset, width - inset);
        double bottom = Math.Max(inset, height - inset);
        // Each cut takes its length from both adjacent sides. Limiting it to half the inner span
        // keeps the two diagonal edges from meeting or crossing.
        double maxCut = Math.Max(0d, Math.Min(right - inset, bottom - inset) / 2d);
        double cut = Math.Min(CornerCut, maxCut);
        // The points run clockwise from the end of the top-left cut: square top-right, cut
        // bottom-right, square bottom-left, then back up to the top-left cut.
        Point[] outline =
        {
            new(inset + cut, inset),
            new(right, inset),
            new(right, bottom - cut),
            new(right - cut, bottom),
            new(inset, bottom),
            new(inset, inset + cut)
        };
        var geometry = new StreamGeometry();
        using (StreamGeometryContext contextGeometry = geometry.Open())
        {
            contextGeometry.BeginFigure(outline[0], isFilled: true, isClosed: true);
            for (int index = 1; index < outline.Length; index++) contextGeometry.LineTo(outline[index], isStroked: true, isSmoothJoin: false);
        }
        // Freezing makes the geometry immutable, which lets WPF skip change tracking when it is
        // drawn several times.
        geometry.Freeze();
        // A null pen draws the fill only. This happens when the border thickness is zero or there
        // is no border brush.
        Pen borderPen = borderWidth > 0d && PanelBorderBrush != null ? new Pen(PanelBorderBrush, borderWidth) : null;
        drawingContext.DrawGeometry(PanelBackground, borderPen, geometry);
        // The accent is skipped when pulsing is off, there is no brush, the length is zero, or the
        // panel is no wider than the cut plus 4.
        if (!IsPulseEnabled || AccentBrush == null || AccentLength <= 0d || width <= cut + 4d) return;
        // sin(progress·π) goes 0→1→0 over each cycle, so progress 0.5 gives a pulse of 1. Both
        // ends are 0, so the jump from 1 back to 0 at the cycle restart does not show.
        double pulse = Math.Sin(Math.Clamp(PulseProgress, 0d, 1d) * Math.PI);
        // The layers are drawn widest and faintest first. At a pulse of 1 with a border of 1: glow
        // width max(3, 7) = 7 at opacity 0.185, halo 4 at 0.36, core 1.65 at 0.94.
        Brush glowBrush = CreateOpacityBrush(AccentBrush, 0.025 + (pulse * 0.16));
        Brush haloBrush = CreateOpacityBrush(AccentBrush, 0.08 + (pulse * 0.28));
        Brush coreBrush = CreateOpacityBrush(AccentBrush, 0.22 + (pulse * 0.72));
        drawingContext.DrawGeometry(null, new Pen(glowBrush, Math.Max(3d, borderWidth + 2d + (pulse * 4d))), geometry);
        drawingContext.DrawGeometry(null, new Pen(haloBrush, Math.Max(2d, borderWidth + 1d + (pulse * 2d))), geometry);
        drawingContext.DrawGeometry(null, new Pen(coreBrush, Math.Max(1.15, borderWidth + (pulse * 0.65))), geometry);
    }
    /// <summary>
    /// The clip shape is sized to the control, so it must be rebuilt whenever the rendered size
    /// changes.
    /// </summary>
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        UpdateContentClip();
    }
    /// <summary>
    /// Clones the brush so the caller's brush, which may be shared, is left unchanged. The brush's
    /// own opacity is multiplied, so an accent that is already half transparent stays
    /// proportionally fainter.
    /// </summary>
    private static Brush CreateOpacityBrush(Brush source, double opacity)
    {
        Brush brush = source.CloneCurrentValue();
        brush.Opacity *= Math.Clamp(opacity, 0d, 1d);
        if (brush.CanFreeze) brush.Freeze();
        return brush;
    }
    /// <summary>
    /// Changes made before loading are picked up by OnLoaded, so only a loaded panel restarts its
    /// animation here.
    /// </summary>
    private static void OnPulseSettingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is FieldTerminalPanel panel && panel.IsLoaded) panel.UpdatePulseAnimation();
    }
    private static void OnClipContentToOutlineChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is FieldTerminalPanel panel) panel.UpdateContentClip();
    }
    /// <summary>
    /// The clip uses the full bounds with no border inset, and clamps the cut to half the smaller
    /// side. It can therefore differ slightly from the drawn outline. With zero size, the empty
    /// geometry hides all content, and turning the setting off removes the clip.
    /// </summary>
    private void UpdateContentClip()
    {
        if (!ClipContentToOutline)
        {
            Clip = null;
            return;
        }
        double width = ActualWidth;
        double height = ActualHeight;
        if (width <= 0d || height <= 0d)
        {
            Clip = Geometry.Empty;
            return;
        }
        double cut = Math.Min(CornerCut, Math.Min(width, height) / 2d);
        var geometry = new StreamGeometry();
        using (StreamGeometryContext context = geometry.Open())
        {
            context.BeginFigure(new Point(cut, 0d), isFilled: true, isClosed: true);
            context.LineTo(new Point(width, 0d), isStroked: true, isSmoothJoin: false);
            context.LineTo(new Point(width, height - cut), isStroked: true, isSmoothJoin: false);
            context.LineTo(new Point(width - cut, height), isStroked: true, isSmoothJoin: false);
            context.LineTo(new Point(0d, height), isStroked: true, isSmoothJoin: false);
            context.LineTo(new Point(0d, cut), isStroked: true, isSmoothJoin: false);
        }
        geometry.Freeze();
        Clip = geometry;
    }
    private void OnLoaded(object sender, RoutedEventArgs e) => UpdatePulseAnimation();
    /// <summary>
    /// Removing the animation stops its clock, and PulseProgress falls back to its base value.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        BeginAnimation(PulseProgressProperty, null);
    }
    /// <summary>
    /// Clearing first means a new duration restarts the sweep from 0. When pulsing is disabled, the
    /// progress is left at 0 so the next enable begins from rest.
    /// </summary>
    private void UpdatePulseAnimation()
    {
        BeginAnimation(PulseProgressProperty, null);
        if (!IsPulseEnabled)
        {
            PulseProgress = 0d;
            return;
        }
        var animation = new DoubleAnimation(0d, 1d, TimeSpan.FromSeconds(PulseDuration))
        {
            RepeatBehavior = RepeatBehavior.Forever
        };
        // SnapshotAndReplace discards any animation still attached to the property.
        BeginAnimation(PulseProgressProperty, animation, HandoffBehavior.SnapshotAndReplace);
    }
    /// <summary>
    /// WPF validation callbacks: a value that fails makes SetValue throw an ArgumentException
    /// instead of storing NaN, an infinity or a negative number.
    /// </summary>
    private static bool IsNonNegativeFinite(object value)
    {
        return value is double number && !double.IsNaN(number) && !double.IsInfinity(number) && number >= 0d;
    }
    private static bool IsPositiveFinite(object value)
    {
        return value is double number && !double.IsNaN(number) && !double.IsInfinity(number) && number > 0d;
    }
}
