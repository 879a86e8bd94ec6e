/*
 * Enumerations classifying notifications by kind and by severity; Announcement and Info are 0 and
 * therefore the defaults.
 */
namespace EVRALIX.EE.Notifications
{
    public enum NotificationType
    {
        Announcement,
        Feature,
        Release,
        Hotfix,
        KnownIssue,
        Article,
        Webinar,
        Promo,
    }

    public enum NotificationSeverity
    {
        Info,
        Important,
        Critical,
    }
}
