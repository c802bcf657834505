// Stand-in for Easy Touch Controls' ETCInput: a button is down while the host holds it.
using System.Collections.Generic;

public static class ETCInput {
    internal static readonly HashSet<string> buttons = new HashSet<string>();

    public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

    // The host's side: hold or let go of a button.
    public static void SetButton(string buttonName, bool down) {
        if (down) buttons.Add(buttonName);
        else buttons.Remove(buttonName);
    }
}
