/*
 * Two-state lock flag with explicit values 1 and 2, so its default, 0, is unnamed.
 */
namespace ElroNor
{
    public enum BatchStatus
    {
        Locked = 1,
        Unlocked = 2
    }
}
