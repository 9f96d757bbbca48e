/*
 * Shows the pattern texture for one preview request. Once loaded, it asks the asset cache to fetch
 * the request's remote assets and reports progress as text. It then shows the cached file for the
 * pattern URL, or an error message. Closing the window cancels the pending fetch.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix;

public partial class DinosaurPreviewWindow : Window
{
    private readonly CancellationTokenSource _cancellation = new();

    public DinosaurPreviewWindow(DinosaurPreviewRequest request)
    {
        InitializeComponent();
        RequestView.Content = request;
        Loaded += async (_, _) => await LoadPatternAsync(request);
        Closed += (_, _) => _cancellation.Cancel();
    }

    private async Task LoadPatternAsync(DinosaurPreviewRequest request)
    {
        try
        {
            // A Progress created on the UI thread posts each report back to that thread, so the
            // text can be set directly.
            var progress = new Progress<(int Completed, int Total)>(value => ProgressText.Text = $"Preview assets: {value.Completed} of {value.Total}");
            var assets = await new DinosaurPreviewAssetCache().EnsureAsync(request.RemoteAssetPaths, progress, _cancellation.Token);
            // The cache result maps each remote path to its local file, so the pattern appears
            // only when its URL was among the requested asset paths.
            if (assets.TryGetValue(request.PatternUrl, out var patternPath))
                PatternImage.Source = new BitmapImage(new Uri(patternPath));
            else
                ErrorText.Text = "The pattern texture is not in the preview cache.";
        }
        catch (Exception exception)
        {
            ErrorText.Text = exception.Message;
        }
    }
}
