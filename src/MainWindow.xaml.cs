/*
 * Binds the main view model and restores the saved window bounds unless safe mode is on, saving
 * them again when the window closes. The view model is started once the window has loaded and
 * disposed once it has closed. Three preview buttons each try to build a preview request, then
 * open a preview window or show the reason in a message box.
 */
using System.Windows;
using System.Windows.Controls;
using GalriRix.Models;
using GalriRix.Services;
using GalriRix.ViewModels;

namespace GalriRix;

public partial class MainWindow : Window
{
    private readonly MainViewModel _viewModel;
    private readonly WindowLayoutStore _layoutStore = new();

    public MainWindow(MainViewModel viewModel, bool safeMode)
    {
        InitializeComponent();
        DataContext = _viewModel = viewModel;
        // Safe mode skips the stored layout entirely and leaves the XAML defaults in place.
        if (!safeMode && _layoutStore.Load() is { } layout)
        {
            // Manual placement is needed so the restored Left and Top are used instead of the XAML
            // startup location.
            WindowStartupLocation = WindowStartupLocation.Manual;
            (Left, Top, Width, Height) = (layout.Left, layout.Top, layout.Width, layout.Height);
            // Maximizing after the bounds are set lets a later restore return to the saved size.
            if (layout.Maximized) WindowState = WindowState.Maximized;
        }
        viewModel.SessionReset += (_, _) => Tabs.SelectedItem = PairingTab;
        Loaded += async (_, _) => await viewModel.InitializeAsync();
        // RestoreBounds holds the normal-state bounds even while maximized, so the saved size is
        // not the screen size.
        Closing += (_, _) => _layoutStore.Save(new WindowLayout(
            RestoreBounds.Left, RestoreBounds.Top, RestoreBounds.Width, RestoreBounds.Height, WindowState == WindowState.Maximized));
        Closed += (_, _) => viewModel.Dispose();
    }

    private async void TabsSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged bubbles up from nested selectors, so only the tab control's own change
        // toward the admin tab triggers the admin load.
        if (e.OriginalSource == Tabs && Tabs.SelectedItem == AdminTab) await _viewModel.EnsureAdminLoadedAsync();
    }

    private void PreviewSkinClick(object sender, RoutedEventArgs e) =>
        ShowPreview(_viewModel.TryCreateSelectedSkinPreview(out var request, out var error), request, error);

    /// <summary>
    /// The clicked element's DataContext is the listing bound to its row; any other type makes the
    /// cast throw.
    /// </summary>
    private void PreviewListingClick(object sender, RoutedEventArgs e) =>
        ShowPreview(DinosaurPreviewCatalog.TryCreate((MarketplaceListing)((FrameworkElement)sender).DataContext, out var request, out var error), request, error);

    private void PreviewSlotClick(object sender, RoutedEventArgs e) =>
        ShowPreview(DinosaurPreviewCatalog.TryCreate((StorageSlot)((FrameworkElement)sender).DataContext, out var request, out var error), request, error);

    private void ShowPreview(bool created, DinosaurPreviewRequest request, string error)
    {
        if (created) new DinosaurPreviewWindow(request) { Owner = this }.Show();
        else MessageBox.Show(this, error, "3D preview");
    }
}
