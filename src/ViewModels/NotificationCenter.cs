/*
 * Keeps a bindable list of notifications. A keyed message replaces the earlier one with the same
 * key in place. Errors, warnings and progress stay until dismissed, while other kinds disappear
 * after five seconds unless persistence is passed explicitly. Timed removals are posted to the
 * synchronization context captured at construction and stop once the center is disposed.
 */
using System.Collections.ObjectModel;

namespace GalriRix.ViewModels;

public sealed class NotificationItem
{
    public string Message { get; init; } = string.Empty;
    public NotificationKind Kind { get; init; }
    public string? Key { get; init; }
}

public sealed class NotificationCenter : IDisposable
{
    private static readonly TimeSpan DisplayTime = TimeSpan.FromSeconds(5);
    /// <summary>
    /// Captured when the center is constructed; it is null when no context is current, and then
    /// removals run on the timer's thread.
    /// </summary>
    private readonly SynchronizationContext? _context = SynchronizationContext.Current;
    private readonly CancellationTokenSource _cancellation = new();

    public NotificationCenter() => DismissCommand = new AsyncRelayCommand(parameter =>
    {
        if (parameter is NotificationItem item) Remove(item);
        return Task.CompletedTask;
    });

    public ObservableCollection<NotificationItem> Items { get; } = [];
    public AsyncRelayCommand DismissCommand { get; }

    public void Publish(string message, NotificationKind kind, bool? persistent, string? operationKey)
    {
        var item = new NotificationItem { Message = message, Kind = kind, Key = operationKey };
        lock (Items)
        {
            // A null key always appends. A match is replaced at the same index, so its position in
            // the list is kept.
            var older = operationKey is null ? null : Items.FirstOrDefault(entry => entry.Key == operationKey);
            if (older is null) Items.Add(item);
            else Items[Items.IndexOf(older)] = item;
        }
        // An explicit value wins; null falls back to the kind. An Info message with null is
        // removed after five seconds, and an Error message with false is removed too.
        if (persistent ?? kind is NotificationKind.Error or NotificationKind.Warning or NotificationKind.Progress) return;
        _ = RemoveLaterAsync(item, _cancellation.Token);
    }

    public void Dispose() => _cancellation.Cancel();

    private async Task RemoveLaterAsync(NotificationItem item, CancellationToken cancellationToken)
    {
        // SuppressThrowing makes a cancelled delay complete quietly, so the check below is what
        // stops the removal.
        await Task.Delay(DisplayTime, cancellationToken).ConfigureAwait(ConfigureAwaitOptions.SuppressThrowing);
        if (cancellationToken.IsCancellationRequested) return;
        if (_context is null) Remove(item);
        else _context.Post(_ => Remove(item), null);
    }

    private void Remove(NotificationItem item)
    {
        // A replaced item is no longer in the list, so an older timer cannot remove its successor.
        lock (Items) Items.Remove(item);
    }
}
