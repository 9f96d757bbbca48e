/*
 * Starts the stub Eclipse API in-process and drives the overlay's view models against it.
 * LinkAsync asks the server for a pairing code. PairAsync gives that code to a new view model and
 * runs its pair command to the end. SendAsync makes raw requests with the saved player token.
 * DisposeAsync disposes every view model made through NewViewModel before the server and scope go.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Windows.Input;
using EclipseApi;
using GalriRix.Services;
using GalriRix.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace EclipseOverlay.Tests;

// Hosts the stand-in API on 127.0.0.1 with a free port, and points the overlay's settings folder and client at it.
public sealed class StandIn : IAsyncDisposable
{
    private readonly WebApplication _app;
    private readonly List<MainViewModel> _viewModels = [];

    private StandIn(WebApplication app, string baseUrl)
    {
        _app = app;
        BaseUrl = baseUrl;
        Scope = new SettingsScope(baseUrl);
        State = app.Services.GetRequiredService<StubState>();
    }

    public string BaseUrl { get; }

    public SettingsScope Scope { get; }

    public StubState State { get; }

    public HttpClient Http { get; } = new();

    public static async Task<StandIn> StartAsync()
    {
        // Port 0 lets the OS pick a free port; app.Urls holds the address actually bound only
        // after StartAsync, so the instance is built once the app is running.
        var app = EclipseApiStub.Build(["--urls", "http://127.0.0.1:0"], new StubOptions());
        await app.StartAsync();
        return new StandIn(app, app.Urls.First());
    }

    public async Task<(string SteamId, string Code)> LinkAsync(object player)
    {
        using var response = await Http.PostAsJsonAsync(BaseUrl + "/game/link", player);
        var body = await response.Content.ReadFromJsonAsync<JsonElement>();
        // GetProperty throws if the reply lacks steamId or code, so such a reply fails the test
        // here.
        return (body.GetProperty("steamId").GetString()!, body.GetProperty("code").GetString()!);
    }

    // A request as the paired player, with the token the overlay saved (or another one).
    public Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, string? token = null) =>
        Http.SendAsync(new HttpRequestMessage(method, BaseUrl + path) { Headers = { { "X-Player-Token", token ?? new SessionStore().Load() } } });

    public MainViewModel NewViewModel()
    {
        var viewModel = new MainViewModel();
        _viewModels.Add(viewModel);
        return viewModel;
    }

    public async Task<MainViewModel> PairAsync(object player)
    {
        var viewModel = NewViewModel();
        viewModel.PairingCode = (await LinkAsync(player)).Code;
        await viewModel.PairCommand.RunAsync();
        // The status message becomes the assertion message, so a failed pairing shows the
        // overlay's own explanation.
        Assert.True(viewModel.IsPaired, viewModel.StatusMessage);
        return viewModel;
    }

    public async ValueTask DisposeAsync()
    {
        // View models are disposed while the server and settings scope they were paired against
        // still exist; the scope is released last.
        _viewModels.ForEach(viewModel => viewModel.Dispose());
        Http.Dispose();
        await _app.DisposeAsync();
        Scope.Dispose();
    }
}

public static class CommandRunner
{
    // Commands are async void: a SynchronizationContext hears when the method starts and when it ends.
    public static async Task RunAsync(this ICommand command, object? parameter = null)
    {
        var tracker = new Tracker();
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(tracker);
        try
        {
            command.Execute(parameter);
        }
        finally
        {
            // Restoring right after Execute is enough, because the async void method captured the
            // tracker as it started.
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        // A command that never starts an async operation leaves Idle unset, so this wait ends in a
        // TimeoutException after 60 seconds.
        await tracker.Idle.Task.WaitAsync(TimeSpan.FromSeconds(60));
    }

    private sealed class Tracker : SynchronizationContext
    {
        private int _pending;

        public TaskCompletionSource Idle { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public override void OperationStarted() => Interlocked.Increment(ref _pending);

        public override void OperationCompleted()
        {
            if (Interlocked.Decrement(ref _pending) == 0)
            {
                Idle.TrySetResult();
            }
        }
    }
}
