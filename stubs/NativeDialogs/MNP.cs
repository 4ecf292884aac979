// Stands in for Mobile Native Popups' MNP (global namespace; the plug-in is not here): its static calls.
public static class MNP
{
    /// <summary>
    /// Closes the open dialog without an answer.
    /// </summary>
    public static void DismissDialog()
    {
        MNPopup.Dismiss();
    }
}
