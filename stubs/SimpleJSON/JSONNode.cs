// Stand-in for SimpleJSON: not the package. PlayerManager imports the namespace and calls nothing in
// it, so it holds one empty class.
namespace SimpleJSON
{
    public class JSONNode
    {
    }
}
