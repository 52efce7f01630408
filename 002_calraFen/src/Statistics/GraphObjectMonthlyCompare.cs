/*
 * For the object selected in the vehicle view model, charts either its usage or its costs per step
 * of the selected range, scaled to a 30-day rate, with a running average line. Each step is
 * bracketed by the nearest meter readings before and after it, falling back to readings inside the
 * step. The reading difference and the entry amounts between those two dates are then turned into
 * per-30-day figures.
 */
namespace calraFen.Statistics
{
    using System;

    class GraphObjectMonthlyCompare : Graph
    {
        private readonly Data.ObjectsRow mObject;

        private readonly bool mIsCosts;

        public GraphObjectMonthlyCompare(BaseGraphViewModel BaseGraphViewModel, VehicleViewModel VehicleViewModel, bool isCosts)
            : base(BaseGraphViewModel)
        {
            mObject = VehicleViewModel.GetSelectedObject();
            mIsCosts = isCosts;
        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics();

            if (mObject != null)
            {
                // For costs the Y axis gets no unit; for usage it shows the object's unit.
                bralevoStatistics.YTitle = mIsCosts ? "" : mObject.Unit;
                bralevoStatistics.ChartTitle = string.Format("{2} von {0} bis {1}", mFrom.ToString("y"), mTo.ToString("y"), mIsCosts ? Properties.Resources.ReportAvgCosts : Properties.Resources.ReportAvgPerformance);

                var verbrauch = new Series(SeriesType.Bar) { Name = mIsCosts ? Properties.Resources.Costs : string.Format(Properties.Resources.ReportsPerformanceIn, bralevoStatistics.YTitle), Color = Yellow };
                var avg = new Series(SeriesType.Line) { Name = Properties.Resources.Avg, Color = LineRed };

                // Every query is limited to this object's entries, plus the account filter when
                // one is set.
                var query = string.Format(" AND {0}='{1}'", Global.dataStorage.Entries.ObjectIDColumn.ColumnName, mObject.ID.ToString());

                if (mAccountSelect != null)
                    query += " AND (" + mAccountSelect + ")";

                decimal sum_gesamt = 0;
                var dataCount = 0;
                for (var iStep = mFrom; iStep <= mTo; iStep = iStep.AddMonths(mIntervall))
                {
                    dataCount++;
                    var dateQSelect = string.Format("{0} >= #" + iStep.ToString("yyyy/MM/01") + "# AND {0} < #" + iStep.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                    // rows1 is sorted descending, so its first row is the highest positive reading
                    // dated before the step. rows2 is sorted ascending, so its first row is the
                    // lowest reading from the next step on.
                    var select1 = string.Format("{0} < #" + iStep.ToString("yyyy/MM/01") + "#" + query + " AND {1} > 0", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName);
                    var rows1 = (Data.EntriesRow[])Global.dataStorage.Entries.Select(select1, string.Format("{0} DESC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                    var select2 = string.Format("{0} >= #" + iStep.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#" + query + " AND {1} > 0", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName);
                    var rows2 = (Data.EntriesRow[])Global.dataStorage.Entries.Select(select2, string.Format("{0} ASC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));

                    // When there is no reading before the step, the lowest reading inside the step
                    // serves as the start; when there is none after it, the highest reading inside
                    // serves as the end.
                    if (rows1.Length == 0)
                        rows1 = (Data.EntriesRow[])Global.dataStorage.Entries.Select(dateQSelect + query + string.Format(" AND {0} > 0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} ASC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                    if (rows2.Length == 0)
                        rows2 = (Data.EntriesRow[])Global.dataStorage.Entries.Select(dateQSelect + query + string.Format(" AND {0} > 0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} DESC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));

                    decimal value;
                    decimal persentValue;
                    // Both bounds are needed; otherwise the step plots 0 for both usage and costs.
                    if (rows1.Length != 0 && rows2.Length != 0)
                    {
                        // Sums entry amounts with a positive reading from the start reading's date
                        // up to, but excluding, the end reading's date.
                        var wert = GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("Sum({0})", Global.dataStorage.Entries.ValueColumn.ColumnName),
                                string.Format("{0} >= #" + rows1[0].Date.ToString("yyyy/MM/dd") + "# AND {0} < #" + rows2[0].Date.ToString("yyyy/MM/dd") + "#" + query + " AND {1} > 0", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));

                        var zeit = rows2[0].Date.Subtract(rows1[0].Date);

                        // Example: readings of 10000 and 11500 thirty days apart, with amounts
                        // totalling -90, give a usage of 1500 and a cost of 90 per 30 days.
                        if (zeit.Days > 0)
                        {
                            var uVerb = GetDecimalValue(rows2[0].ObjectValue) - GetDecimalValue(rows1[0].ObjectValue);
                            uVerb /= zeit.Days;
                            uVerb *= 30;

                            wert /= zeit.Days;
                            wert = Math.Abs(wert * 30);

                            value = uVerb;
                        }
                        else
                        {
                            // When both readings fall on the same day, usage is 0 while the cost
                            // keeps the raw sum, neither scaled nor made positive.
                            value = 0;
                        }

                        persentValue = wert;
                    }
                    else
                    {
                        value = 0;
                        persentValue = 0;
                    }

                    // Only the chosen figure is plotted and averaged; avg is the mean over all
                    // steps so far.
                    if (mIsCosts)
                    {
                        verbrauch.Add(iStep, persentValue);
                        sum_gesamt += persentValue;    // Sum
                        avg.Add(iStep, sum_gesamt / dataCount);   // Average
                    }
                    else
                    {
                        verbrauch.Add(iStep, value);
                        sum_gesamt += value;    // Sum
                        avg.Add(iStep, sum_gesamt / dataCount);   // Average
                    }

                    bralevoStatistics.Labels.Add(GetDateString(iStep));
                }

                bralevoStatistics.Series.Add(verbrauch);
                bralevoStatistics.Series.Add(avg);
            }
            else
            {
                bralevoStatistics.ChartTitle = Properties.Resources.ReportsNoAuto;
            }

            return bralevoStatistics;
        }
    }
}
