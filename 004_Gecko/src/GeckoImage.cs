/*
 * Declares GeckoImage as an internal class, since it has no access modifier, and gives it no
 * members.
 */
namespace Gecko
{
    class GeckoImage
    {


    }
}
