// Stands in for Mobile Native Popups' MobileNativeDialog (global namespace; the plug-in is not here): a native dialog
// with a yes and a no button, shown at once (see MNPopup); OnComplete gets the answer.
using System;

public class MobileNativeDialog : MNPopup
{
    public Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message, string yes, string no)
        : base(title, message)
    {
        Show("[yes: " + yes + "] [no: " + no + "]");
    }

    protected override void Complete(MNDialogResult result)
    {
        if (OnComplete != null)
        {
            OnComplete(result);
        }
    }
}
