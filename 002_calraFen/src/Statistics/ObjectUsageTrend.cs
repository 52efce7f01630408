/*
 * Plots the running consumption of the selected object over the chosen range, one point per entry
 * in date order. Each point is the cumulative amount divided by the distance from the lowest
 * positive reading, scaled by the object's factor.
 */
namespace calraFen.Statistics
{
    using System.Drawing;

    class GraphObjectUsageTrend : Graph
    {
        private readonly Data.ObjectsRow mObject;
        public GraphObjectUsageTrend(BaseGraphViewModel BaseGraphViewModel, VehicleViewModel VehicleViewModel)
            : base(BaseGraphViewModel)
        {
            mObject = VehicleViewModel.GetSelectedObject();

        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics();
            var faktor = 0m;
            if (mObject != null)
            {
                var ausgaben = new Series(SeriesType.Line) { Name = string.Format(Properties.Resources.ReportsConsumptionIn, mObject.UsageUnit), Color=new LiveChartsCore.Drawing.LvcColor(0, 0, 0) };
                bralevoStatistics.YTitle = mObject.UsageUnit;
                faktor = mObject.Factor;
                var selectString = string.Format("ObjectID='" + mObject.ID.ToString() + "' AND {0} >= #" + mFrom.ToString("yyyy/MM/01") + "# AND {0} < #" + mTo.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                if (mAccountSelect != null)
                {
                    selectString += " AND (" + mAccountSelect + ")";
                }

                // The lowest positive reading in the range is the zero point for distance.
                var startkm = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MIN({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), selectString + string.Format(" AND {0}>0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));
                var gefahreneKm = 0m;
                var km = 0m;

                foreach (Data.EntriesRow r in Global.dataStorage.Entries.Select(selectString, string.Format("{0} ASC", Global.dataStorage.Entries.DateColumn.ColumnName)))
                {
                    // Amounts accumulate from the first row on, including the row at the starting
                    // reading, which itself plots nothing because its distance is 0.
                    gefahreneKm += GetDecimalValue(r.ObjectAmount);
                    km = GetDecimalValue(r.ObjectValue) - startkm;
                    // Rows without a positive distance are skipped. Example: a start of 10000,
                    // then 40 at 10500 with factor 100, gives 40 / 500 * 100 = 8.
                    if (gefahreneKm > 0 && km > 0)
                        ausgaben.Add(r.Date, ((gefahreneKm / km)) * faktor);
                }
                bralevoStatistics.ChartTitle = string.Format(Properties.Resources.ReportsConsumptionTrend, mFrom.ToString("y"), mTo.ToString("y"));
                bralevoStatistics.Series.Add(ausgaben);
            }
            else
            {
                bralevoStatistics.ChartTitle = Properties.Resources.ReportsNoAuto;
            }
            return bralevoStatistics;
        }
    }
}
