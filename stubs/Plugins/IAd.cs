// Stand-in for the iAd plugin (namespace iAd). iADAds.cs only imports the namespace; a C#
// namespace exists only through a type, so this empty one carries it.
namespace iAd
{
    public static class iAdPlugin { }
}
