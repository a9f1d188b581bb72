/*
 * Checks that a null graph request gets the 400 alert, and that an empty RequestGraph gets a
 * response whose Alert is null.
 */
using SMApi.Config;
using SMModels.Graph.Requests;
using Xunit;

namespace SMApi.Tests
{
    public class GraphTests
    {
        [Fact]
        public void GetGraphDictionaryRejectsNullAndAnswersARequest()
        {
            Assert.Equal("400", Graph.Methods.Graph.GetGraphDictionary(null, Server.Dev).Alert.Code);
            Assert.Null(Graph.Methods.Graph.GetGraphDictionary(new RequestGraph(), Server.Dev).Alert);
        }
    }
}
