/*
 * Derives period-stamped storage names from an IDataStoringInfo and matches them against storages
 * that actually exist, either SqLite tables or JSON files. A name is the item name plus a year or
 * year_month suffix and, for JSON, a .json ending. The range helpers enumerate every such name
 * between two instants, and the lookup helpers intersect that list with the real names. The Puffer
 * helpers work the other way round, returning existing storages of the item whose names fall
 * outside the window of RingPufferSize intervals ending now. GetStorageNamesFromRange and its year
 * and month helpers are lazy iterators, so a from that is not before to throws only when the
 * result is enumerated.
 */
using Calsavex.DataStorage.Model.File;
using Calsavex.DataStorage.Model.Sql;
using Calsavex.DataStorage.Model.Specific.SqLite;

namespace Calsavex.DataStorage.Model.Common
{
    internal static class StorageHelper
    {
        private const string Delimiter = "_";

        /// <summary>
        /// Uses the local current time, so the name follows the machine's clock and time zone.
        /// </summary>
        public static string GetStorageItemName(IDataStoringInfo storageInfo)
        {
            return GetStorageItemName(storageInfo, DateTimeOffset.Now);
        }

        public static string GetStorageItemName(IDataStoringInfo storageInfo, DateTimeOffset dateTimeOffset)
        {
            return GetStorageItemName(storageInfo, dateTimeOffset.Year, dateTimeOffset.Month);
        }

        /// <summary>
        /// Returns the calendar bounds of the current period with zero offset. For Month in
        /// February 2024 this is Feb 1 00:00:00 to Feb 29 23:59:59, with the last day taken from
        /// DaysInMonth. For any other interval the range is just now to now plus one millisecond.
        /// </summary>
        public static (DateTimeOffset From, DateTimeOffset To) GetStorageRangeCurrentStorage(IDataStoringInfo storageInfo)
        {
            DateTimeOffset now = DateTimeOffset.Now;
            DateTimeOffset from = now;
            DateTimeOffset to = now.AddMilliseconds(1);

            int year = now.Year;
            int month = now.Month;

            if (storageInfo.Interval == StorageInterval.Year)
            {
                from = new DateTimeOffset(year, 1, 1, 0, 0, 0, TimeSpan.Zero);
                to = new DateTimeOffset(year, 12, 31, 23, 59, 59, TimeSpan.Zero);
            }

            if (storageInfo.Interval == StorageInterval.Month)
            {
                from = new DateTimeOffset(year, month, 1, 0, 0, 0, TimeSpan.Zero);
                to = new DateTimeOffset(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59, TimeSpan.Zero);
            }

            return (from, to);
        }

        /// <summary>
        /// Item Order, Month, FileJson, 2024 and 3 give Order_2024_03.json, while Year ignores the
        /// month and gives Order_2024.json. None adds no suffix, and SqLite adds no ending, so the
        /// bare name is compared with table names.
        /// </summary>
        public static string GetStorageItemName(IDataStoringInfo storageInfo, int year, int month)
        {
            string dateTimeEnding = string.Empty;
            string fileEnding = GetFileEnding(storageInfo);

            if (storageInfo.Interval == StorageInterval.Year)
            {
                dateTimeEnding = $"{Delimiter}{year}";
            }

            if (storageInfo.Interval == StorageInterval.Month)
            {
                dateTimeEnding = $"{Delimiter}{year}{Delimiter}{month.ToString("D2")}";
            }

            return $"{storageInfo.StorageItemName}{dateTimeEnding}{fileEnding}";
        }

        /// <summary>
        /// Keeps the order of the generated names, so results run oldest period first; only exact
        /// string matches count.
        /// </summary>
        public static IEnumerable<string> GetExistingStorageItemsByNameFromRange(IDataStoringInfo storageInfo, DateTimeOffset from, DateTimeOffset to)
        {
            HashSet<string> existingStorageNamesFromReality = GetStorageItems(storageInfo);
            IEnumerable<string> potentialStoragesNames = GetStorageNamesFromRange(storageInfo, from, to);
            List<string> result = new List<string>();

            foreach (var storageName in potentialStoragesNames)
            {
                if (existingStorageNamesFromReality.Contains(storageName))
                {
                    result.Add(storageName);
                }
            }

            return result;
        }

        /// <summary>
        /// Same intersection, but the real names come from the query handler's table list instead
        /// of from the storage type.
        /// </summary>
        public static IEnumerable<string> GetExistingDbItemsByNameFromRange<T>(IDataStoringInfo storageInfo, DbQueryHandler<T> query, DateTimeOffset from, DateTimeOffset to)
        {
            HashSet<string> existingStorageNamesFromReality = query.GetTableNamesSqLite().ToHashSet();
            IEnumerable<string> potentialStoragesNames = GetStorageNamesFromRange(storageInfo, from, to);
            List<string> result = new List<string>();

            foreach (var storageName in potentialStoragesNames)
            {
                if (existingStorageNamesFromReality.Contains(storageName))
                {
                    result.Add(storageName);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every existing table of this item whose period name falls outside the window from
        /// now minus RingPufferSize intervals up to now. Any of its names not produced for that
        /// window counts as outside.
        /// </summary>
        public static IEnumerable<string> GetExistingStorageItemsOutsidePuffer<T>(IDataStoringInfo storageInfo, DbQueryHandler<T> query)
        {
            DateTimeOffset now = DateTimeOffset.Now;
            // With Month and RingPufferSize 10 in March 2024 the window starts in May 2023, so the
            // 11 names from May 2023 to March 2024 count as inside. This item's tables for April
            // 2023 or earlier land in the result.
            DateTimeOffset from = GetStartTimeFromRingPufferConfig(storageInfo, now);

            HashSet<string> existingDbsFromReality = query.GetTableNamesSqLite().ToHashSet();
            HashSet<string> existingInRange = GetStorageNamesFromRange(storageInfo, from, now).ToHashSet();

            List<string> outsideOfRange = new List<string>();

            foreach (string existingDb in existingDbsFromReality)
            {
                // Every occurrence of TargetInfo and every backslash is removed before comparing,
                // but the unstripped entry is what gets returned.
                string ning = existingDb.Replace(storageInfo.TargetInfo, string.Empty).Replace(@"\", string.Empty).Trim();

                // IsStorageOfItem keeps other items' storages, such as OrderLine_2020 for item
                // Order, out of the result.
                if (!existingInRange.Contains(ning) && IsStorageOfItem(storageInfo, ning))
                {
                    outsideOfRange.Add(existingDb);
                }
            }

            return outsideOfRange;
        }

        public static IEnumerable<string> GetExistingStorageItemsOutsidePuffer(IDataStoringInfo storageInfo)
        {
            DateTimeOffset now = DateTimeOffset.Now;
            DateTimeOffset from = GetStartTimeFromRingPufferConfig(storageInfo, now);

            HashSet<string> existingFilesFromReality = GetStorageItems(storageInfo);
            HashSet<string> existingInRange = GetStorageNamesFromRange(storageInfo, from, now).ToHashSet();

            List<string> outsideOfRange = new List<string>();

            foreach (string existingFile in existingFilesFromReality)
            {
                string ning = existingFile.Replace(storageInfo.TargetInfo, string.Empty).Replace(@"\", string.Empty).Trim();

                if (!existingInRange.Contains(ning) && IsStorageOfItem(storageInfo, ning))
                {
                    outsideOfRange.Add(existingFile);
                }
            }

            return outsideOfRange;
        }

        /// <summary>
        /// Steps back RingPufferSize whole years or months while keeping day and time of day;
        /// AddMonths clamps the day, so 31 March minus one month lands on 28 or 29 February.
        /// </summary>
        private static DateTimeOffset GetStartTimeFromRingPufferConfig(IDataStoringInfo storageInfo, DateTimeOffset now)
        {
            if (storageInfo.Interval == StorageInterval.Year)
            {
                return now.AddYears(-storageInfo.RingPufferSize);
            }

            if (storageInfo.Interval == StorageInterval.Month)
            {
                return now.AddMonths(-storageInfo.RingPufferSize);
            }

            // default case, should not occur
            return now.AddYears(-storageInfo.RingPufferSize);
        }

        /// <summary>
        /// Any type other than SqLite or FileJson yields an empty set.
        /// </summary>
        private static HashSet<string> GetStorageItems(IDataStoringInfo storageInfo)
        {
            HashSet<string> existingStorage = new HashSet<string>();

            if (storageInfo.Typ == StorageType.SqLite)
            {
                existingStorage = SqLiteHelper.GetTableNamesSqLite(storageInfo).ToHashSet();
            }

            if (storageInfo.Typ == StorageType.FileJson)
            {
                existingStorage = FileStorageHelper.GetPotentialStorages(storageInfo).ToHashSet();
            }

            return existingStorage;
        }

        /// <summary>
        /// SqLite table names and JSON file names must be the item name optionally followed by its
        /// date suffix.
        /// </summary>
        public static IEnumerable<string> FindStorages(IDataStoringInfo storageInfo)
        {
            // The filter is lazy; a type other than SqLite or FileJson gets an empty list.
            if (storageInfo.Typ == StorageType.SqLite)
            {
                return SqLiteHelper.GetTableNamesSqLite(storageInfo)
                    .Where(item => IsStorageOfItem(storageInfo, item));
            }

            if (storageInfo.Typ == StorageType.FileJson)
            {
                return FileStorageHelper.GetPotentialStorages(storageInfo)
                    .Where(item => IsStorageOfItem(storageInfo, item));
            }

            return new List<string>();
        }

        /// <summary>
        /// Path.GetFileNameWithoutExtension drops any directory and the extension, so
        /// Order_2024_03.json is tested as Order_2024_03. A name matches when it equals Order
        /// exactly or starts with Order_ followed only by digits and underscores. OrderLine_2024
        /// fails the prefix test, and a bare Order_ passes because All is true on an empty rest.
        /// </summary>
        internal static bool IsStorageOfItem(IDataStoringInfo storageInfo, string item)
        {
            string name = Path.GetFileNameWithoutExtension(item);
            string prefix = storageInfo.StorageItemName + Delimiter;

            return name == storageInfo.StorageItemName
                || (name.StartsWith(prefix)
                    && name.Substring(prefix.Length).All(c => char.IsDigit(c) || Delimiter.Contains(c)));
        }

        /// <summary>
        /// Yields names oldest first, and an interval of None yields nothing. Year passes month 0,
        /// which the Year format never reads.
        /// </summary>
        public static IEnumerable<string> GetStorageNamesFromRange(IDataStoringInfo storageInfo, DateTimeOffset from, DateTimeOffset to)
        {
            if (storageInfo.Interval == StorageInterval.Year)
            {
                IEnumerable<int> times = GetYears(from, to);

                foreach (var time in times)
                {
                    yield return GetStorageItemName(storageInfo, time, 0);
                }
            }

            if (storageInfo.Interval == StorageInterval.Month)
            {
                IEnumerable<(int year, int month)> times = GetMonths(from, to);

                foreach (var time in times)
                {
                    yield return GetStorageItemName(storageInfo, time.year, time.month);
                }
            }
        }

        private static string GetFileEnding(IDataStoringInfo storageInfo)
        {
            string fileEnding = string.Empty;

            if (storageInfo.Typ == StorageType.FileJson)
            {
                fileEnding = ".json";
            }

            return fileEnding;
        }

        /// <summary>
        /// From November 2023 to February 2024 this yields (2023,11), (2023,12), (2024,1) and
        /// (2024,2). Only year and month are read, so a from and to in the same month give that one
        /// month.
        /// </summary>
        private static IEnumerable<(int year, int month)> GetMonths(DateTimeOffset from, DateTimeOffset to)
        {
            // Equal instants also throw, and because this is an iterator the check runs only when
            // enumeration starts.
            if (from >= to)
            {
                throw new ArgumentException("from cannot be higher than to.");
            }

            int fromMonth = from.Month;
            int toMonth = to.Month;
            int fromYear = from.Year;
            int toYear = to.Year;

            int startMonth = fromMonth; // For the first year, start from the 'fromMonth'

            for (int currentYear = fromYear; currentYear <= toYear; currentYear++)
            {
                int monthsThisYear = 12;

                if (currentYear == toYear)
                {
                    monthsThisYear = toMonth;
                }

                for (int i = startMonth; i <= monthsThisYear; i++)
                {
                    yield return (currentYear, i);
                }

                if (currentYear == toYear)
                {
                    break;
                }

                // For the rest of the years, start from January (month 1)
                startMonth = 1;
            }
        }

        /// <summary>
        /// Yields each calendar year from from.Year to to.Year inclusive, so 2014 through 2024
        /// gives 11 years; equal instants throw as in GetMonths.
        /// </summary>
        private static IEnumerable<int> GetYears(DateTimeOffset from, DateTimeOffset to)
        {
            if (from >= to)
            {
                throw new ArgumentException("from cannot be higher than to.");
            }

            int fromYear = from.Year;
            int toYear = to.Year;

            for (int currentYear = fromYear; currentYear <= toYear; currentYear++)
            {
                yield return currentYear;

                if (currentYear == toYear)
                {
                    break;
                }
            }
        }
    }
}
