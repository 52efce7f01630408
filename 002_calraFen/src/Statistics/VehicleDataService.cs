/*
 * Builds chart data for one tracked object from the shared Entries table, using DataTable filter
 * and Compute expressions. The monthly comparison walks the range in steps of mIntervall months.
 * It brackets each period with meter readings from before and after it, then scales the value and
 * cost differences to a 30-day rate and adds a running-average line. The price trend plots
 * per-entry ObjectCost and, through ObjektInfos, writes summary figures into the instance fields.
 * The usage trend plots cumulative amount per meter distance from the lowest reading, times the
 * object's Factor. A null object yields only a title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using calraFen.Properties;


namespace calraFen.Statistics
{
    public class VehicleDataService
    {
        /// <summary>
        /// These three text fields are written only by ObjektInfos, formatted with
        /// Global.NumberFormat: consumption, average price and highest reading.
        /// </summary>
        string verbrauch;
        string durschnittspreis;
        string stand;

        public async Task<bralevoStatistics> GetDataMonthlyCompareAsync(Data.ObjectsRow mObject, bool mIsCosts, int mIntervall, string _accountsSelect, DateTime fromDate, DateTime toDate, List<string> ignoredTags)
        {
            bralevoStatistics mReturn = new bralevoStatistics();
            if (mObject != null)
            {
                mReturn.YTitle = "";
                // Only the consumption chart gets a Y-axis title, the object's unit; the cost
                // chart keeps it empty.
                if (!mIsCosts) mReturn.YTitle = mObject.Unit;
                mReturn.ChartTitle = string.Format("{2} von {0} bis {1}", fromDate.ToString("y"), toDate.ToString("y"), mIsCosts ? Resources.ReportAvgCosts : Resources.ReportAvgPerformance);
                Series _sCol = new Series(SeriesType.Bar)
                {
                    Name = mIsCosts ? Resources.Costs : string.Format(Resources.ReportsPerformanceIn, mReturn.YTitle),
                    Color = Graph.Highlight
                };
                Series _sLine = new Series(SeriesType.Line)
                {
                    Name = Resources.Avg,
                    Color = Graph.ExpenseLine
                };
                // cSelect starts with " AND " so it can be appended to other filter expressions.
                // It limits rows to this object, and the caller's account expression is wrapped in
                // parentheses so any OR inside it can't bind across the preceding AND.
                string cSelect = string.Format(" AND {0}='{1}'", Global.dataStorage.Entries.ObjectIDColumn.ColumnName, mObject.ID.ToString());
                if (_accountsSelect != null)
                {
                    cSelect += " AND (" + _accountsSelect + ")";
                }
                string filter;
                {
                    DateTime _rDatum = fromDate;
                    decimal _value_diff;

                    Data.EntriesRow[] _eLast12Before, _eLast12After;
                    decimal _cost_sum = 0;
                    TimeSpan _zspan;
                    decimal verbrauch, cost;
                    // i counts every processed period, including those that get zero, and is the
                    // divisor for the running average.
                    int i = 0;
                    // Periods start at fromDate and advance by mIntervall months until the start
                    // passes toDate. mIntervall must be at least 1, otherwise _rDatum never moves.
                    while (_rDatum <= toDate)
                    {
                        i++;
                        // The period runs from the first of _rDatum's month up to, but excluding,
                        // the first of the month mIntervall later. With mIntervall 3 and a January
                        // start, it covers January through March.
                        filter = string.Format("{0} >= #" + _rDatum.ToString("yyyy/MM/01") + "# AND {0} < #" + _rDatum.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                        // Readings before the period are sorted by value descending, so element 0
                        // is the highest positive reading before the period start. Readings from
                        // the period end onward are sorted ascending, so element 0 is the lowest
                        // such reading.
                        _eLast12Before = (Data.EntriesRow[])Global.dataStorage.Entries.Select(string.Format("{0} < #" + _rDatum.ToString("yyyy/MM/01") + "#" + cSelect + " AND {1} > 0", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} DESC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                        _eLast12After = (Data.EntriesRow[])Global.dataStorage.Entries.Select(string.Format("{0} >= #" + _rDatum.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#" + cSelect + " AND {1} > 0", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} ASC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                        // When no reading precedes the period, the lowest positive reading inside
                        // it is used instead, so the first period can still be bracketed.
                        if (_eLast12Before.Length == 0)
                        {
                            _eLast12Before = (Data.EntriesRow[])Global.dataStorage.Entries.Select(filter + cSelect + string.Format(" AND {0} > 0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} ASC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                        }
                        // When no reading follows the period, the highest positive reading inside
                        // it is used, so the last period can still be bracketed.
                        if (_eLast12After.Length == 0)
                        {
                            _eLast12After = (Data.EntriesRow[])Global.dataStorage.Entries.Select(filter + cSelect + string.Format(" AND {0} > 0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), string.Format("{0} DESC", Global.dataStorage.Entries.ObjectValueColumn.ColumnName));
                        }

                        // Both brackets are needed; without either one the period gets zero
                        // consumption and zero cost.
                        if (_eLast12Before.Length != 0 && _eLast12After.Length != 0)
                        {
                            // Cost sums Value from the before-reading's date (inclusive) to the
                            // after-reading's date (exclusive), for this object's rows with a
                            // positive reading.
                            cost = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("Sum({0})", Global.dataStorage.Entries.ValueColumn.ColumnName),
                                string.Format("{0} >= #" + _eLast12Before[0].Date.ToString("yyyy/MM/dd") + "# AND {0} < #" + _eLast12After[0].Date.ToString("yyyy/MM/dd") + "#" + cSelect + " AND {1} > 0",
                                Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));

                            _zspan = _eLast12After[0].Date.Subtract(_eLast12Before[0].Date);

                            // A day span of zero or less sets consumption to 0, and cost then
                            // stays the raw unscaled sum.
                            if (_zspan.Days > 0)
                            {
                                // Example: readings of 1000 and 1600 taken 60 days apart give 600
                                // / 60 = 10 per day, times 30 = 300.
                                _value_diff = Graph.GetDecimalValue(_eLast12After[0].ObjectValue) - Graph.GetDecimalValue(_eLast12Before[0].ObjectValue);
                                _value_diff = _value_diff / _zspan.Days;
                                _value_diff = _value_diff * 30;

                                // Cost is scaled the same way: a sum of -120 over 60 days gives -2
                                // per day, -60 per 30 days, and Abs makes the bar 60.
                                cost = cost / _zspan.Days;
                                cost = Math.Abs(cost * 30);

                                verbrauch = _value_diff;

                            }
                            else
                                verbrauch = 0;
                        }
                        else
                        {
                            verbrauch = 0;
                            cost = 0;
                        }

                        // The line point is the mean of all bars so far. For bars of 60 and then
                        // 90, the line shows 60 and then 75.
                        if (mIsCosts)
                        {
                            _sCol.Add(_rDatum, cost);
                            _cost_sum += cost;
                            _sLine.Add(_rDatum, _cost_sum / i);
                        }
                        else
                        {
                            _sCol.Add(_rDatum, verbrauch);
                            _cost_sum += verbrauch;
                            _sLine.Add(_rDatum, _cost_sum / i);
                        }
                        _rDatum = _rDatum.AddMonths(mIntervall);
                    }
                }

                mReturn.Series.Add(_sCol);
                mReturn.Series.Add(_sLine);
            }
            else
            {
                // With no object, no series are added and only the title explains why.
                mReturn.ChartTitle = Resources.ReportsNoAuto;
            }
            return mReturn;

        }

        public async Task<bralevoStatistics> GetDataPriceTrendAsync(Data.ObjectsRow mObject, int mIntervall, string _accountsSelect, DateTime fromDate, DateTime toDate, List<string> ignoredTags)
        {
            bralevoStatistics mReturn = new bralevoStatistics
            {
                ChartTitle = string.Format(Resources.ReportsPriceTrend, fromDate.ToString("y"), toDate.ToString("y"))
            };
            Series _sCol = new Series(SeriesType.Line)
            {
                Color = Graph.Primary
            };
            if (mObject != null)
            {

                mReturn.YTitle = string.Format(Resources.ReportsPricePer, mObject.UsageUnit);
                _sCol.Name = mReturn.YTitle;
                // The range runs from the first day of fromDate's month up to the day after toDate
                // (exclusive), so entries dated on toDate are included.
                string mSelect = string.Format("ObjectID='" + mObject.ID.ToString() + "' AND {0} >= #" + fromDate.ToString("yyyy/MM/01") + "# AND {0} < #" + toDate.AddDays(1).ToString("yyyy/MM/dd") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                if (_accountsSelect != null)
                {
                    mSelect += " AND (" + _accountsSelect + ")";
                }
                // Fills the summary text fields from the same selection; the series below does not
                // use those values.
                ObjektInfos(mSelect, mObject);

                Data.EntriesRow[] eRows = (Data.EntriesRow[])Global.dataStorage.Entries.Select(mSelect, string.Format("{0} ASC", Global.dataStorage.Entries.DateColumn.ColumnName));

                // Adds one point per matching entry in date order, with ObjectCost as the y value.
                foreach (Data.EntriesRow eRow in eRows)
                    _sCol.Add(eRow.Date, eRow.ObjectCost);
                mReturn.Series.Add(_sCol);

            }
            else
            {
                mReturn.ChartTitle = Resources.ReportsNoAuto;
            }
            return mReturn;
        }

        private void ObjektInfos(string expr, Data.ObjectsRow mObject)
        {
            // The reading spread is the maximum minus the minimum positive reading in the
            // selection. Readings from 1000 to 1600 give 600.
            decimal objVerbrauch = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MAX({0})-MIN({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), expr + string.Format(" AND {0}>0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));
            decimal nowAmount = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("SUM({0})", Global.dataStorage.Entries.ObjectAmountColumn.ColumnName), expr));
            decimal nowVerbrauch;

            nowVerbrauch = 0;
            // Requiring both values to be positive avoids dividing by zero. The per-100 result is
            // replaced by the object's Factor whenever an object is passed. Example: amount 42,
            // spread 600 and Factor 100 give 7.
            if (nowAmount > 0 && objVerbrauch > 0)
            {
                nowVerbrauch = nowAmount * 100 / objVerbrauch;
                if (mObject != null)
                {
                    nowVerbrauch = nowAmount * mObject.Factor  / objVerbrauch;
                }
            }
            decimal durchschnittspreis = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("AVG({0})", Global.dataStorage.Entries.ObjectCostColumn.ColumnName), expr));
            // Stand is the highest reading in the selection.
            stand = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MAX({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), expr)).ToString(Global.NumberFormat);
            verbrauch = nowVerbrauch.ToString(Global.NumberFormat);
            durschnittspreis = durchschnittspreis.ToString(Global.NumberFormat);
        }

        public async Task<bralevoStatistics> GetDataUsageTrendAsync(Data.ObjectsRow mObject, int mIntervall, string _accountsSelect, DateTime fromDate, DateTime toDate, List<string> ignoredTags)
        {
            var mReturn = new bralevoStatistics();
            decimal mFaktor = 0;
            if (mObject != null)
            {
                Series _sCol = new Series(SeriesType.Line)
                {
                    Name = string.Format(Resources.ReportsConsumptionIn, mObject.UsageUnit),
                    Color = Graph.Primary
                };
                mReturn.YTitle = mObject.UsageUnit;
                mFaktor = mObject.Factor;
                string cSelect = string.Format("ObjectID='" + mObject.ID.ToString() + "' AND {0} >= #" + fromDate.ToString("yyyy/MM/01") + "# AND {0} < #" + toDate.AddDays(1).ToString("yyyy/MM/dd") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                if (_accountsSelect != null)
                {
                    cSelect += " AND (" + _accountsSelect + ")";
                }
                {
                    Data.EntriesRow[] eRows;
                    decimal amountSum;
                    decimal value_bezugsbeginn;
                    decimal verbrauch;

                    amountSum = 0;
                    // The baseline is the lowest positive reading in the range; consumption is
                    // measured against the distance from it.
                    decimal bezugsbeginn = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(string.Format("MIN({0})", Global.dataStorage.Entries.ObjectValueColumn.ColumnName), cSelect + string.Format(" AND {0}>0", Global.dataStorage.Entries.ObjectValueColumn.ColumnName)));
                    eRows = (Data.EntriesRow[])Global.dataStorage.Entries.Select(cSelect,
                        string.Format("{0} ASC", Global.dataStorage.Entries.DateColumn.ColumnName));
                    foreach (Data.EntriesRow eRow in eRows)
                    {
                        // Rows whose reading equals the baseline add no amount, so what was
                        // recorded at the starting reading doesn't count. Rows with a zero reading
                        // still add their amount.
                        if (Graph.GetDecimalValue(eRow.ObjectValue) != bezugsbeginn)
                            amountSum = amountSum + Graph.GetDecimalValue(eRow.ObjectAmount);
                        value_bezugsbeginn = Graph.GetDecimalValue(eRow.ObjectValue) - bezugsbeginn;
                        // Points are added only when the amount and the distance are both
                        // positive. Example with Factor 100 and baseline 1000: a reading of 1500
                        // with amount 40 gives 40 / 500 × 100 = 8. A next reading of 2000 with
                        // amount 35 gives 75 / 1000 × 100 = 7.5.
                        if (amountSum > 0 && value_bezugsbeginn > 0)
                        {
                            verbrauch = amountSum / value_bezugsbeginn * mFaktor;
                            _sCol.Add(eRow.Date, verbrauch);
                        }
                    }
                }
                mReturn.ChartTitle = string.Format(Resources.ReportsConsumptionTrend, fromDate.ToString("y"), toDate.ToString("y"));
                mReturn.Series.Add(_sCol);
            }
            else
            {
                mReturn.ChartTitle = Resources.ReportsNoAuto;
            }
            return mReturn;
        }
    }
}
