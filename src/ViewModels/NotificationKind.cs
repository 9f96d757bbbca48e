/*
 * Five kinds of notification, from plain information to errors and ongoing progress.
 */
namespace GalriRix.ViewModels;

public enum NotificationKind
{
    Info,
    Success,
    Warning,
    Error,
    Progress
}
