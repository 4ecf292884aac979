// Stands in for Mobile Native Popups' MobileNativeMessage (global namespace; the plug-in is not here): a native
// message with one button, shown at once (see MNPopup); any answer closes it and calls OnComplete.
using System;

public class MobileNativeMessage : MNPopup
{
    public Action OnComplete;

    public MobileNativeMessage(string title, string message, string ok)
        : base(title, message)
    {
        Show("[ok: " + ok + "]");
    }

    protected override void Complete(MNDialogResult result)
    {
        if (OnComplete != null)
        {
            OnComplete();
        }
    }
}
