using System;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace GalriRix.ViewModels;

public enum NotificationKind
{
    Info,
    Success,
    Warning,
    Error,
    Progress
}
