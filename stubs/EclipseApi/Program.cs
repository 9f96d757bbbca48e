// A plain in-memory stand-in of the Eclipse game server's UI API for the overlay's tests and local runs, not the real server.
EclipseApi.EclipseApiStub.Build(args).Run();
