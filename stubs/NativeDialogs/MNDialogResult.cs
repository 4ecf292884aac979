// Stands in for Mobile Native Popups' MNDialogResult (global namespace; the plug-in is not here): the button that
// closed a native dialog, or CLOSED when it was closed without one.
public enum MNDialogResult
{
    YES,
    NO,
    CLOSED
}
