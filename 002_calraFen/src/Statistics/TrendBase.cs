/*
 * Abstract graph base whose constructor passes only the shared settings to Graph.
 */
namespace calraFen.Statistics
{
    abstract class GraphTrendBase : Graph
    {
        public GraphTrendBase(BaseGraphViewModel BaseGraphViewModel, TrendViewModel TrendViewModel)
            : base(BaseGraphViewModel)
        {
        }
    }
}
