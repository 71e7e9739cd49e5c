using System.Linq;
using UnityEngine.UI;

public static class Misc
{
    /// <summary>
    /// The toggle of the group that is on, or null when none is.
    /// </summary>
    public static Toggle GetActiveToggleFromGroup(ToggleGroup group)
    {
        return group.ActiveToggles().FirstOrDefault();
    }
}
