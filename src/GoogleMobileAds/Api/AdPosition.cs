/*
 * Lists the two positions, Top and Bottom, that banner view creation accepts.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }
}
