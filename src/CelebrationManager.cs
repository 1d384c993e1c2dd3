/*
 * Static, mutable table from each CelebrationAnim value to its animator state name; indexing it
 * with a value that is not listed throws KeyNotFoundException.
 */
using System.Collections.Generic;

/// <summary>
/// Animator state played for each celebration.
/// </summary>
public static class CelebrationManager
{
    public static Dictionary<CelebrationAnim, string> m_Celebrations = new Dictionary<CelebrationAnim, string>()
    {
        { CelebrationAnim.Dance, "Dance" },
        { CelebrationAnim.Flex, "Flex" },
        { CelebrationAnim.Spike, "Spike" },
        { CelebrationAnim.Backflip, "Backflip" },
        { CelebrationAnim.Salute, "Salute" }
    };
}
