// Stand-in for the ad indicator plug-in (AdIndicators): the game only names its namespace.
namespace AdIndicators
{
}
