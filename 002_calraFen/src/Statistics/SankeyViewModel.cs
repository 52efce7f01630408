namespace calraFen.Statistics
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Builds the Sankey source data and chart title, and reloads whenever the base filters or this
    /// model's own settings change.
    /// </summary>
    public class SankeyViewModel : StatisticConfig
    {
        private readonly IDataService _dataService;
        private bralevoStatistics datas;
        public SankeyViewModel(BaseGraphViewModel _baseViewModel, IDataService dataService)
        {
            BaseViewModel = _baseViewModel;
            _dataService = dataService;

            LoadData();
            BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }

        private void BaseViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoadData();
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // LoadData assigns these two itself. Reacting to them would make it reload again after
            // every load.
            if (e.PropertyName != nameof(SankeyDatas) && e.PropertyName != nameof(Datas))
            {
                LoadData();
            }
        }

        private readonly BaseGraphViewModel BaseViewModel;

        private List<SankeyBaseData> sankeyDatas;
        private int minimumAmount = 1000;

        protected override async void LoadData()
        {
            if (!IsEnabled)
                return;

            var accounts = BaseViewModel.GetSelectedAccounts();

            // With every account selected, null is passed so the service skips the per-row account
            // check.
            if (accounts.Count == Global.dataStorage.Accounts.Count)
            {
                accounts = null;
            }

            var sankeyDatas = await _dataService.GetDataAsync(MinimumAmount,
                                                          BaseViewModel.GetFrom(),
                                                          BaseViewModel.GetTo(),
                                                          accounts,
                                                          BaseViewModel.GetIgnoredTags());

            SankeyDatas = new System.Collections.ObjectModel.ObservableCollection<SankeyBaseData>(sankeyDatas);

            Datas = new bralevoStatistics
            {
                ChartTitle = string.Format(
                calraFen.Properties.Resources.ReportFinanzfluss,
                BaseViewModel.GetFrom().ToString("y"),
                BaseViewModel.GetTo().ToString("y")),
                VisibleChart = DiagramControlType.Sankey,
            };
        }

        /// <summary>
        /// Gets the chart settings (title, diagram type) used by the Sankey-Graph.
        /// </summary>
        public bralevoStatistics Datas { get => datas; private set { if (Equals(value, datas)) return; datas = value; OnPropertyChanged(); } }

        /// <summary>
        /// Source-data the <see cref="Datas"/> are based on
        /// </summary>
        public IReadOnlyList<SankeyBaseData> SankeyDatas { get => sankeyDatas; private set { if (Equals(value, sankeyDatas)) return; sankeyDatas = value == null ? null : [.. value]; OnPropertyChanged(); } }

        /// <summary>
        /// Categories whose total stays below this amount are merged into the "Kleiner" node.
        /// Setting it raises PropertyChanged, which reloads the data.
        /// </summary>
        public int MinimumAmount { get => minimumAmount; set { if (Equals(value, minimumAmount)) return; minimumAmount = value; OnPropertyChanged(); } }
    }

    /// <summary>
    /// Strings with From-To-Weight can be used in SankeyDiagramns (Input for Sankey-Class)
    /// </summary>
    public class SankeyBaseData
    {
        public string From;
        public string To;
        public double Weight;
        public string ColorGroup;

        public SankeyBaseData(string from, string to, double weight, string colorGroup = null)
        {
            From = from;
            To = to;
            Weight = weight;
            this.ColorGroup = colorGroup;
        }
    }

    public class GroupSum
    {
        public required string FirstLevel { get; set; }  // Lowest object
        public required string SecondLevel { get; set; }       // Intermediate object
        public decimal TotalAmount { get; set; }  // Total amount for the group
    }


    public class SankeyDataService : IDataService
    {
        /// <summary>
        /// Appending this invisible character makes a distinct node whose label looks unchanged.
        /// Tiered adds one and TieredSecondLevel adds two, so each "Einnahmen" variant stays
        /// separate.
        /// </summary>
        public const char LevelMark = '\u200B';  // Zero-width Space

        private int minimumAmount;

        /// <summary>
        /// The entry selection for the Auswerten diagram click target.
        /// For income nodes the predecessor counts (or Einnahmen for the total bar), otherwise the node itself.
        /// </summary>
        public static EntrySelection SelectionFor(string node, bool fedByIncome,
            System.DateTime fromDate, System.DateTime toDate,
            System.Collections.Generic.IReadOnlyCollection<System.Guid> accounts, List<string> ignoredTags)
        {
            // Node labels carry the Keine Kategorie text; a null category means no category at all.
            static string Category(string name) => name == "Keine Kategorie" ? "" : name;

            // "Kleiner" merges many categories, so no single entry selection matches it.
            if (string.IsNullOrEmpty(node) || node == "Kleiner")
                return null;

            var filters = new EntrySelection
            {
                From = fromDate,
                To = toDate,
                Accounts = accounts,
                IgnoredTags = ignoredTags ?? [],
            };

            // This is checked before the markers are trimmed, so a first-level node "Einnahmen"
            // plus a marker is not taken for the total inflow.
            if (node == "Einnahmen")
                return filters with { Sign = EntrySign.Income };  // total inflow

            node = node.TrimEnd(LevelMark);  // tier markers only distinguish duplicate labels

            // Income nodes get a '+' prefix when they are built. It is removed here to recover the
            // category name.
            if (node.StartsWith('+'))
                return filters with { Sign = EntrySign.Income, Kind = EntrySelectionKind.CategoryName, Text = Category(node[1..]) };

            // A node that is not fed by income sits in the second layer and is fed by a
            // first-level node.
            if (!fedByIncome)
                return filters with { Sign = EntrySign.Expense, Kind = EntrySelectionKind.SecondLevelCategory, Text = node };  // sub-category

            return filters with { Sign = EntrySign.Expense, Kind = EntrySelectionKind.FirstLevelCategory, Text = Category(node) };  // first-level category
        }

        public async System.Threading.Tasks.Task<IEnumerable<SankeyBaseData>> GetDataAsync(int _minimumAmount, System.DateTime fromDate, System.DateTime toDate, Dictionary<System.Guid, string> accounts, List<string> ignoredTags)
        {
            // Kept in a field because ConsolidateObjects reads it.
            minimumAmount = _minimumAmount;

            // Aggregate all Categories (needed to find out, which ones are still to small)
            var aggregatedData = Global.dataStorage.Entries
              .Where(row => row.RowState != System.Data.DataRowState.Deleted &&
                            row.Value > 0 &&
                            row.Type != "u" &&
                            row.Date >= fromDate &&
                            row.Date < toDate.AddDays(1) &&
                            (accounts == null || accounts.ContainsKey(row.AccountID)) &&
                            !row.ContainsIgnoredTag(ignoredTags))
              .GroupBy(row => row.CategoryFullName)
              .Select(g => new { Category = string.IsNullOrEmpty(g.Key) ? "Keine Kategorie" : g.Key, TotalAmount = g.Sum(r => (double)r.Value) });

            // Income categories below the threshold collapse into one "Kleiner" group. For
            // example, with 1000, totals of 300 and 500 become Kleiner 800 with Items 2.
            var aggregatedTotalData = aggregatedData
              .GroupBy(g => g.TotalAmount < minimumAmount ? "Kleiner" : g.Category)  // Value to small
              .Select(g => new
              {
                  Category = g.Key,
                  TotalAmount = g.Sum(x => x.TotalAmount),
                  Items = g.Count()
              })
              .ToList();

            // Diese Sammlung wird an den SankeyPlot gegeben (Quelle, Ziel, Breite)
            var resultCollection = new List<SankeyBaseData>();

            // Anfangsknoten, alle Einnahmekategorien
            double overAllIns = 0.0;
            // The '+' prefix keeps an income category apart from an expense node with the same
            // name.
            foreach (var item in aggregatedTotalData)
            {
                overAllIns += item.TotalAmount;
                // Link zwischen Einnahmekategorie -> Einnahmen
                SankeyBaseData sankeyCat = new("+" + item.Category, "Einnahmen", item.TotalAmount);
                resultCollection.Add(sankeyCat);
            }

            // New Section for dual-layer categories
            IEnumerable<GroupSum> objectsWithSum;
            IEnumerable<GroupSum> secondLevelSum;

            // Only negative values count here, and they are summed as absolute amounts so link
            // weights stay positive. toDate.AddDays(1) with < includes every time on toDate.
            objectsWithSum = Global.dataStorage.Entries
                    .Where(row => row.RowState != System.Data.DataRowState.Deleted &&
                                  row.Value < 0 &&
                                  row.Type != "u" &&
                                  row.Date >= fromDate &&
                                  row.Date < toDate.AddDays(1) &&
                    (accounts == null || accounts.ContainsKey(row.AccountID)) &&
                                  !row.ContainsIgnoredTag(ignoredTags))
                    .GroupBy(row => new { FirstLevel = row.GetSecondLevelCategoriyName(), 
                                          SecondLevel = row.GetFirstLevelCategoriyName() })
                    .Select(g => new GroupSum
                    {
                        FirstLevel = string.IsNullOrEmpty(g.Key.FirstLevel) ? "Keine Kategorie" : g.Key.FirstLevel,
                        SecondLevel = g.Key.SecondLevel,
                        TotalAmount = g.Sum(r => System.Math.Abs(r.Value)) // Sum all TotalAmounts for this group
                    });

            // Groups below the threshold become one "Kleiner" node with an empty second level, so
            // they get no second-layer link.
            secondLevelSum = ConsolidateObjects(objectsWithSum);

            // Nodes whose name matches the Einnahmen label, or that share a name with a first-level
            // node, get a marker suffix so the Sankey diagram keeps them apart.
            HashSet<string> firstLevelNames = secondLevelSum.Select(item => item.FirstLevel).ToHashSet();

            // Without the marker, a second-level name equal to a first-level name would join the
            // two nodes and create a loop.
            string TieredSecondLevel(string name) =>
                name == "Einnahmen" || firstLevelNames.Contains(name) ? name + LevelMark + LevelMark : name;

            // Alle Firstlevel holen und Einnahmen auf 2.Level legen
            double totalExpenses = 0.0;
            foreach (var item in secondLevelSum)
            {
                var firstName = Tiered(item.FirstLevel);

                // Link zwischen Einnahmen -> 1. Schicht von Knoten
                SankeyBaseData sankeyCat = new("Einnahmen", firstName, (double)item.TotalAmount, firstName);
                resultCollection.Add(sankeyCat);

                totalExpenses += (double)item.TotalAmount;

                // Link zwischen 1. Schicht von Knoten -> 2. Schicht
                if (!string.IsNullOrEmpty(item.SecondLevel))
                {
                    SankeyBaseData sankeyCatFolded = new(firstName, TieredSecondLevel(item.SecondLevel), (double)item.TotalAmount, firstName);
                    resultCollection.Add(sankeyCatFolded);
                }
            }

            var sb = new System.Text.StringBuilder();
            foreach (var item in resultCollection)
            {
                sb.AppendLine($"{item.From} [{item.Weight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)}] {item.To}");
            }
            var sd = sb.ToString();

            // FindSwappedPairs throws on the first conflict itself. It runs on the links in build
            // order, before the sort.
            if (FindSwappedPairs(resultCollection))
            {
                throw new System.Exception("Es gibt Kategorien die sowohl auf der Einnamen als auch der Ausgabenseite vorkommen.");
            }

            // Sort by weight to prevent overlapping segments (optional)
            resultCollection.Sort((a, b) => b.Weight.CompareTo(a.Weight)); // Largest to smallest

            return resultCollection;
        }


        /// <summary>
        /// Returns at most one "Kleiner" entry first, and only if anything is below minimumAmount,
        /// followed by the remaining groups in their input order. Empty input gives an empty list.
        /// </summary>
        private IEnumerable<GroupSum> ConsolidateObjects(IEnumerable<GroupSum> objects)
        {
            // Filter objects with TotalAmount less than the minimum amount
            var objectsBelow1000 = objects
                .Where(x => x.TotalAmount < minimumAmount)
                .GroupBy(x => "Kleiner") // Group all under "Kleiner"
                .Select(g => new GroupSum
                {
                    FirstLevel = "Kleiner",
                    SecondLevel = "",
                    TotalAmount = g.Sum(x => x.TotalAmount) // Sum up the TotalAmount
                })
                .ToList();

            // Filter objects with TotalAmount greater than or equal to the minimum amount
            var objectsAbove1000 = objects
                .Where(x => x.TotalAmount >= minimumAmount)
                .ToList();

            // Combine both lists
            return objectsBelow1000.Concat(objectsAbove1000).ToList();
        }

        /// <summary>
        /// Compares each link only with earlier ones. After A-B it rejects B-A, and it rejects a
        /// link touching a node that already has a self-loop. It returns false when nothing
        /// matches.
        /// </summary>
        static bool FindSwappedPairs(List<SankeyBaseData> pairs)
        {
            var found = new HashSet<string>();  // Reverse From-To

            foreach (var item in pairs)
            {
                var currentPair = $"{item.From}-{item.To}";
                var swappedPair = $"{item.To}-{item.From}";   // arecursive reference would be produced.
                var selfRefPair = $"{item.To}-{item.To}";     // arecursive reference would be produced.
                var cyclRefPair = $"{item.From}-{item.From}"; // arecursive reference would be produced.

                if (found.Contains(swappedPair))
                {
                    throw new System.Exception($"{swappedPair} gibt es schon in der Kategorienliste.");
                }
                if (found.Contains(selfRefPair))
                {
                    throw new System.Exception($"{selfRefPair} gibt es schon in der Kategorienliste.");
                }
                if (found.Contains(cyclRefPair))
                {
                    throw new System.Exception($"{cyclRefPair} gibt es schon in der Kategorienliste.");
                }

                found.Add(currentPair);
            }

            return false; // No swapped pairs found
        }

        /// <summary>
        /// Marks a first-level node whose name matches the Einnahmen label, so the diagram keeps
        /// it apart from the Einnahmen node. The marker is stripped again wherever the node is used
        /// to look up data.
        /// </summary>
        internal static string Tiered(string name) =>
            name == "Einnahmen" ? name + LevelMark : name;
    }
}
