/*
 * An enum of three message kinds: Default, RateMe and YESNO.
 */
namespace WelbeVel.Menus
{
    public enum MessageType
    {
        Default,
        RateMe,
        YESNO
    }
}
