using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Physics.TerrainReaders
{
    public partial class CsvTerrainReader
    {
        /// <summary>
        /// One entry per row "Time,Z1,Z2,Z3,Z4", numbers in the invariant culture. The first row is
        /// a header and is skipped, as are blank rows.
        /// </summary>
        private static List<CsvEntry> ReadProfilePointsFromFile(string filepath)
        {
            List<CsvEntry> csvEntries = new List<CsvEntry>();
            foreach (string row in File.ReadLines(filepath).Skip(1))
            {
                if (string.IsNullOrWhiteSpace(row))
                {
                    continue;
                }

                float[] values = row.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                csvEntries.Add(new CsvEntry { Time = values[0], Z1 = values[1], Z2 = values[2], Z3 = values[3], Z4 = values[4] });
            }
            return csvEntries;
        }
    }
}
