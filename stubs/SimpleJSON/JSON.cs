// Stand-in for SimpleJSON's JSON class (SimpleJSON): JSON.Parse, the same reader as JSONNode.Parse.
namespace SimpleJSON
{
    /// <summary>Entry point for reading JSON text.</summary>
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
