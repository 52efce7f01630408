/*
 * Plots the per-entry cost of the selected object as a line over the chosen range, ordered by
 * date. Along the way, Create calls ObjektInfos, which fills three public text fields with the
 * consumption, the average cost and the highest reading for the same filter. These fields stay
 * null until Create runs with an object selected.
 */
namespace calraFen.Statistics
{
    using System.Drawing;

    class GraphObjectPriceTrend : Graph
    {
        private readonly Data.ObjectsRow mObject;
        /// <summary>
        /// These three fields are formatted with Global.NumberFormat by ObjektInfos.
        /// </summary>
        public string verbrauch;
        public string durschnittspreis;
        public string stand;

        public GraphObjectPriceTrend(BaseGraphViewModel BaseGraphViewModel,VehicleViewModel VehicleViewModel)
            : base(BaseGraphViewModel)
        {
            mObject = VehicleViewModel.GetSelectedObject();
        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics { ChartTitle = string.Format(Properties.Resources.ReportsPriceTrend, mFrom.ToString("y"), mTo.ToString("y")) };
            var ausgaben = new Series(SeriesType.Line) { Name = bralevoStatistics.YTitle, Color = new LiveChartsCore.Drawing.LvcColor(0, 0, 0) };
            if (mObject != null)
            {
                bralevoStatistics.YTitle = string.Format(Properties.Resources.ReportsPricePer, mObject.UsageUnit);

                // The range runs from the first of mFrom's month up to, but excluding, the first
                // of the month one interval past mTo.
                var selectString = string.Format("ObjectID='" + mObject.ID.ToString() + "' AND {0} >= #" + mFrom.ToString("yyyy/MM/01") + "# AND {0} < #" + mTo.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                if (mAccountSelect != null)
                {
                    selectString += " AND (" + mAccountSelect + ")";
                }

                ObjektInfos(selectString);
                foreach (Data.EntriesRow r in Global.dataStorage.Entries.Select(selectString, string.Format("{0} ASC", Global.dataStorage.Entries.DateColumn.ColumnName)))
                {
                    ausgaben.Add(r.Date, r.ObjectCost);
                }
                bralevoStatistics.Series.Add(ausgaben);
            }
            else
            {
                bralevoStatistics.ChartTitle = Properties.Resources.ReportsNoAuto;
            }
            return bralevoStatistics;
        }

        private void ObjektInfos(string expr)
        {
            // Only positive readings count toward the reading span, so entries without a reading
            // cannot pull the minimum down to 0.
            var verb = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MAX({0})-MIN({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), expr + string.Format(" AND {0}>0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));
            var strecke = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("SUM({0})", Global.dataStorage.Entries.ObjectAmountColumn.ColumnName), expr));
            decimal verbr;
            verbr = 0;
            // Both sums must be positive, which also rules out division by zero. The object's
            // Factor replaces the 100 whenever an object is set; for example, amounts of 60 over a
            // span of 1000 with Factor 100 give 6.
            if (strecke > 0 && verb > 0)
            {
                verbr = strecke * 100 / verb;

                if (mObject != null)
                    verbr = strecke * mObject.Factor / verb;
            }

            var avgpreis = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("AVG({0})", Global.dataStorage.Entries.ObjectCostColumn.ColumnName), expr));
            stand = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MAX({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), expr)).ToString(Global.NumberFormat);
            verbrauch = verbr.ToString(Global.NumberFormat);
            durschnittspreis = avgpreis.ToString(Global.NumberFormat);
        }
    }
}
