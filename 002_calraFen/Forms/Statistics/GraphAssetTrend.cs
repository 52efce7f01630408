namespace calraFen.Statistics
{
    /// <summary>
    /// The capital chart: the balance of the selected accounts over the period, by the settings of
    /// the capital statistic.
    /// </summary>
    internal class GraphAssetTrend : Graph
    {
        private readonly BaseGraphViewModel baseGraphViewModel;
        private readonly CapitalViewModel capitalViewModel;

        public GraphAssetTrend(BaseGraphViewModel baseGraphViewModel, CapitalViewModel capitalViewModel)
            : base(baseGraphViewModel)
        {
            this.baseGraphViewModel = baseGraphViewModel;
            this.capitalViewModel = capitalViewModel;
        }

        public override bralevoStatistics Create()
        {
            return new CapitalDataService().GetDataAsync(capitalViewModel.Transfers, capitalViewModel.DiffAccounts, mIntervall,
                mAccountSelect, baseGraphViewModel.GetSelectedAccounts(), baseGraphViewModel.GetFrom(), baseGraphViewModel.GetTo(),
                mIgnoreTags).GetAwaiter().GetResult();
        }
    }
}
