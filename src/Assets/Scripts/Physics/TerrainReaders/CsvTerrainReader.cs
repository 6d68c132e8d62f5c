/*
 * Gives four terrain heights for any time. Time-stamped rows are held ordered by time, and the two
 * rows around the requested time are blended linearly. Times at or outside the data's range get
 * the first or last row unchanged. Readers are built only through InitFromFile, which reads the
 * rows and records the smallest and largest time.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Physics.TerrainReaders
{
    public partial class CsvTerrainReader : ITerrainReader
    {
        private class CsvEntry
        {
            public float Time { get; set; }
            public float Z1 { get; set; }
            public float Z2 { get; set; }
            public float Z3 { get; set; }
            public float Z4 { get; set; }
        }

        private class CsvEntryTimeComparer : IComparer<CsvEntry>
        {
            public int Compare(CsvEntry x, CsvEntry y)
            {
                // Rows are ordered by time alone, so the SortedSet keeps only one row for any
                // given time.
                return x.Time > y.Time ? 1 : x.Time < y.Time ? -1 : 0;
            }
        }

        private readonly SortedSet<CsvEntry> csvEntries;
        private readonly float minTime;
        private readonly float maxTime;

        private CsvTerrainReader(SortedSet<CsvEntry> csvEntries, float minTime, float maxTime)
        {
            this.csvEntries = csvEntries;
            this.minTime = minTime;
            this.maxTime = maxTime;
        }

        public static CsvTerrainReader InitFromFile(string filepath)
        {
            List<CsvEntry> csvEntries = ReadProfilePointsFromFile(filepath);
            // Min and Max throw InvalidOperationException when the file yields no rows.
            float minTime = csvEntries.Min(t => t.Time);
            float maxTime = csvEntries.Max(t => t.Time);
            CsvEntryTimeComparer comparer = new CsvEntryTimeComparer();
            return new CsvTerrainReader(new SortedSet<CsvEntry>(csvEntries, comparer), minTime, maxTime);
        }

        public float[] GetTerrainPoints(float time)
        {
            if (time <= minTime)
            {
                return EntryToArray(csvEntries.First());
            }

            if (time >= maxTime)
            {
                return EntryToArray(csvEntries.Last());
            }

            // A row at or before and a row after always exist because time lies strictly between
            // minTime and maxTime; at a row's own time that row is the first entry.
            CsvEntry firstEntry = csvEntries.Last(x => time - x.Time >= 0);
            CsvEntry secondEntry = csvEntries.First(x => x.Time - time > 0);
            return Interpolate(time, firstEntry, secondEntry);
        }

        private static float[] EntryToArray(CsvEntry entry)
        {
            return new[] { entry.Z1, entry.Z2, entry.Z3, entry.Z4 };
        }

        // Linear interpolation
        private static float[] Interpolate(float t, CsvEntry firstEntry, CsvEntry secondEntry)
        {
            // Each row is weighted by the other row's distance to t. With rows at times 2 and 4
            // and t = 2.5, alpha is 0.5 and beta 1.5, so the first row gets 0.75 and the second
            // 0.25. The sum is never zero because the second row lies strictly after t.
            float alpha = t - firstEntry.Time;
            float beta = secondEntry.Time - t;
            float alphaWeigth = alpha / (alpha + beta);
            float betaWeigth = beta / (beta + alpha);
            return new[]
            {
                firstEntry.Z1 * betaWeigth + secondEntry.Z1 * alphaWeigth,
                firstEntry.Z2 * betaWeigth + secondEntry.Z2 * alphaWeigth,
                firstEntry.Z3 * betaWeigth + secondEntry.Z3 * alphaWeigth,
                firstEntry.Z4 * betaWeigth + secondEntry.Z4 * alphaWeigth
            };
        }
    }
}
