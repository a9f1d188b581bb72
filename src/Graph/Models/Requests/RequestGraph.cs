/*
 * A graph request with no properties; an empty instance is the whole request.
 */
namespace SMModels.Graph.Requests
{
    public class RequestGraph
    {
    }
}
