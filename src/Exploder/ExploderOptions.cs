/*
 * Defines two option enums, one for deactivation and one for fade-out, each defaulting to None.
 */
namespace Exploder
{
    public enum DeactivateOptions
    {
        None,
        DeactivateOutsideOfCamera,
        DeactivateTimeout
    }

    public enum FadeoutOptions
    {
        None,
        Fadeout,
        ScaleDown
    }
}
