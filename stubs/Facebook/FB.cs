// Stand-in for the Facebook SDK (Facebook.Unity): not the package. TournamentManager imports the
// namespace and calls nothing in it, so it holds one empty class.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
