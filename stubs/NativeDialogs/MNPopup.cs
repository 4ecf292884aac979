// Stands in for Mobile Native Popups' MNPopup (global namespace; the plug-in is not here), the base of its native
// dialogs. There is no screen: a new dialog is printed to the console and stays open (Pending; a newer one takes its
// place) until the static Answer closes it with a button, as the player's `dialog yes|no|close` does, or
// MNP.DismissDialog closes it without an answer.
using System;

public abstract class MNPopup
{
    public string title;
    public string message;

    protected MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    /// <summary>
    /// The dialog on screen, or null.
    /// </summary>
    public static MNPopup Pending { get; private set; }

    /// <summary>
    /// Closes the open dialog with the given button and calls its OnComplete; false when no dialog is open.
    /// </summary>
    public static bool Answer(MNDialogResult result)
    {
        MNPopup popup = Pending;
        if (popup == null)
        {
            return false;
        }
        Pending = null;
        popup.Complete(result);
        return true;
    }

    internal static void Dismiss()
    {
        Pending = null;
    }

    protected void Show(string buttons)
    {
        Pending = this;
        Console.WriteLine("[Native dialog] " + title + ": " + message + " " + buttons);
    }

    protected abstract void Complete(MNDialogResult result);
}
