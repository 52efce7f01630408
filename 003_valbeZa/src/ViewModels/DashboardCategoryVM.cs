/*
 * Copies a dashboard category into a read-only view item and turns its sparkline values into
 * points in an 80 by 22 drawing box. Points run evenly from x 0 to 80, and y is inverted so the
 * largest value sits at the top.
 */
using calraFen.Statistics;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace valbeZa.ViewModels {
    public class DashboardCategoryVM {
        public Guid Id { get; }
        public string Name { get; }
        public decimal Amount { get; }
        public decimal Share { get; }
        public LiveChartsCore.Drawing.LvcColor Color { get; }
        public PointCollection SparklinePoints { get; }

        public DashboardCategoryVM(DashboardCategory category) {
            this.Id = category.Id;
            this.Name = category.Name;
            this.Amount = category.Amount;
            this.Share = category.Share;
            this.Color = category.Color;
            PointCollection points = new PointCollection();
            List<decimal> vals = category.SparklineValues;
            if (vals != null && vals.Count > 0) {
                // max starts at 0, so when no value is positive every point lies on the baseline y
                // = 22. For values [5, 10, 0], max is 10, giving x of 0, 40 and 80 and y of 11, 0
                // and 22.
                decimal max = 0m;
                foreach(decimal v in vals) if (v > max) max = v;
                int count = vals.Count;
                for (int i=0; i<count; i++) {
                    // A single value has no width to spread over and is placed at x = 0.
                    double x = count > 1 ? ((double)i / (count - 1)) * 80.0 : 0.0;
                    double y = max > 0m ? 22.0 - (double)(vals[i] / max) * 22.0 : 22.0;
                    points.Add(new Point(x, y));
                }
            }
            this.SparklinePoints = points;
        }
    }
}
