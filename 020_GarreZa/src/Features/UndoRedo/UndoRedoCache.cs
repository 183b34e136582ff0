using System;
using System.Linq;

namespace GarreZa.Features.UndoRedo
{
    /// <summary>
    /// class for caching a specific type for only a specified number of objects.
    /// providing new datasets can be easily performed by calling Add(Item) method.
    /// the current cached item can be accessed by CurrentItem property.
    /// for switching the current active item the Undo and Redo methods can be called.
    /// </summary>
    /// <typeparam name="T">
    /// the specific type
    /// </typeparam>
    class UndoRedoCache<T>
    {
        #region fields
        /// <summary>
        /// Ring buffer of length _capacity. Slots are reused in place and never shifted. The live
        /// range runs from _startIdx forward, with wrap, to _endIdx.
        /// </summary>
        private T[] _cache;
        private readonly int _capacity = 0;
        /// <summary>
        /// A value of -1 means nothing has been added yet, or the cache has been cleared. Redo and
        /// the first Add depend on this sentinel.
        /// </summary>
        private int _currentIndexPosition = -1;
        private int _startIdx = -1;
        private int _cntEntries = 0;
        private int _endIdx = 0;
        /// <summary>
        /// This is false after an Undo. The next Add then recounts entries, which drops everything
        /// that could have been redone.
        /// </summary>
        internal bool _cursorAtEnd = true;
        #endregion
        #region properties
        /// <summary>
        /// count of data sets stored in cache
        /// </summary>
        internal int CountEntries => _cntEntries;

        /// <summary>
        /// The current dataset beeing the active data
        /// </summary>
        internal T CurrentItem { get; private set; }

        /// <summary>
        /// Current active Index (position within cache)
        /// </summary>
        internal int CurrentIndex => _currentIndexPosition;

        /// <summary>
        /// Index of oldest dataset stored within cache
        /// </summary>
        internal int StartIndex => _startIdx;

        /// <summary>
        /// Index of youngest dataset stored within cache
        /// </summary>
        internal int EndIndex => _endIdx;

        #endregion
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="capacity">
        /// defines how many datasets can be cached starting from 1
        /// </param>
        public UndoRedoCache(int capacity)
        {
            // Capacity must be at least 1. With 0, the first Add indexes an empty array and
            // throws.
            _capacity = capacity;
            _cache = new T[capacity];
            CurrentItem = default;

        }
        #endregion
        #region methods
        /// <summary>
        /// the content of the cache is provided as a copy. 
        /// entries within the cache are not sorted or shifted by timestamp.
        /// </summary>
        /// <returns>
        /// cache as array of T
        /// </returns>
        internal T[] GetCopyCache()
        {
            T[] cacheCopy = new T[this._capacity];
            for (int i = 0; i < this._cache.Length; i++)
            {
                cacheCopy[i] = this._cache[i];
            }
            return cacheCopy;
        }

        /// <summary>
        /// resets the cache to an empty state
        /// </summary>
        internal void Clear()
        {
            _startIdx = -1;
            _currentIndexPosition = -1;
            _cntEntries = 0;
            CurrentItem = default;
        }

        /// <summary>
        /// switches the current data to the dataset stored in cache prior to the current active one. 
        /// <br>
        /// The switching is limited to the time point after the data has been added to the cache for the first time (after clearing is the first after undo).
        /// </br>
        /// </summary>
        /// <returns>
        /// the current dataset beeing active after undo has been performed.
        /// </returns>
        public T Undo()
        {
            //If Current Undo Stop Index is the oldest value is nothing to do...
            if (_currentIndexPosition == _startIdx)
                return this.CurrentItem;

            // Wraps from index 0 to the last slot, so undo can step back across the physical end
            // of the array.
            _currentIndexPosition = GetPreviousIndex(_currentIndexPosition, this._capacity);
            this.CurrentItem = _cache[_currentIndexPosition];
            _cursorAtEnd = _currentIndexPosition == _endIdx;
            return this.CurrentItem;
        }

        /// <summary>
        /// switches the current data to the dataset stored in cache after to the current active one. 
        /// <br>
        /// The switching is limited by the last added dataset.
        /// </br>
        /// </summary>
        /// <returns>
        /// the current dataset beeing active after redo has been performed.
        /// </returns>
        public T Redo()
        {
            //If Current UndoStop Index is the newst value is nothing to do...
            if (_currentIndexPosition == -1 || _currentIndexPosition == _endIdx)
                return this.CurrentItem;

            _currentIndexPosition = GetNextIndex(_currentIndexPosition, this._capacity);
            this.CurrentItem = _cache[_currentIndexPosition];
            _cursorAtEnd = _currentIndexPosition == _endIdx;
            return this.CurrentItem;
        }

        /// <summary>
        /// adds a dataset to the cache and makes it the current dataset beeing active
        /// </summary>
        /// <param name="item">
        /// the specific dataset which has to be cached.
        /// </param>
        internal void Add(T item)
        {
            // Writes after the current position, not after _endIdx. After an Undo, this overwrites
            // the first redoable slot.
            int indexNext = GetNextIndex(_currentIndexPosition, this._capacity);
            _cache[indexNext] = item;
            RefreshItemsAfterAdd(indexNext);
            _cursorAtEnd = _currentIndexPosition == _endIdx;
        }

        private void RefreshItemsAfterAdd(int indexPosition)
        {
            // The count and start are read before they change, so the count can be taken from the
            // old oldest entry up to the new slot.
            int cntEntriesOld = _cntEntries;
            int startIndexOld = _startIdx;
            _currentIndexPosition = indexPosition;

            // if there are no datasets we know current count of datasets on 1
            if (startIndexOld == -1)
                _cntEntries = 1;
            // of there are only undone redoable entries having the cursor before writing a new data, we have to recalculate the count of entries.
            else if (cntEntriesOld < _capacity || !_cursorAtEnd)
                _cntEntries = GetCountEntries(_startIdx, indexPosition, this._capacity);

            // setting index of oldest datset having a new current index
            _startIdx = GetStartIndex(_currentIndexPosition, _cntEntries, this._capacity);

            // the one aadded is the youngest.
            _endIdx = _currentIndexPosition;

            // updating the current item
            this.CurrentItem = _cache[_currentIndexPosition];

        }

        private void ShiftCacheToBegin()
        {

           
            T[] cacheCopy = GetCopyCache();

            this._cache = new T[this._capacity];
            for (int i = 0; i < this._cntEntries; i++)
            {
                int sourceIndex = i + this._startIdx;
                if (sourceIndex > _capacity - 1)
                {
                    sourceIndex = 0;
                }

                this._cache[i] = cacheCopy[sourceIndex];
            }

            _startIdx = 0;

            // endIndex now is at CurrentIndex since current index is end index
            _currentIndexPosition = this._cntEntries - 1;
            _endIdx = _currentIndexPosition;


        }

        /// <summary>
        /// The count is the distance from the oldest entry to the new slot, plus one, capped at
        /// capacity. For example, with start 0 and new index 1, the count is 2.
        /// </summary>
        private int GetCountEntries(int startIndexOld, int indexPosition, int capacity)
        {
            int itemsNothingToDoCnt = CalculateItemsBetweenIndices(startIndexOld, indexPosition,  capacity);

            int cntItems = itemsNothingToDoCnt + 1;
            if (cntItems > capacity)
                return capacity;
            else return cntItems;
        }

        private int CalculateItemsBetweenIndices(int indexFrom, int indexTo,  int capacity)
        {
            
            // A start of -1 means no entries exist, so the count becomes 2. RefreshItemsAfterAdd
            // handles that case before calling here, though.
            if (indexFrom == -1)
                return 1; // only current nothing to do
            int itemsBetweenIndexFromAndStopIndexCount = GetDiffIndex(indexFrom, indexTo, capacity);
            return itemsBetweenIndexFromAndStopIndexCount;
        }

        /// <summary>
        /// Walks backward from indexTo until it reaches indexFrom, with wrap. For example, with
        /// capacity 3, from 2 to 0 gives 1. The loop only ends when indexFrom is a valid slot.
        /// </summary>
        private int GetDiffIndex(int indexFrom, int indexTo,  int capacity)
        {
            if (indexFrom == indexTo)
                return 0;
            int currentIndex = indexTo;
            int cntDiff = 0;
            bool doLoop = true;
            // get Diff between index start and index at newValue -1
            while (doLoop)
            {
                if (currentIndex == 0)
                    currentIndex = capacity - 1;
                else
                    currentIndex--;
                cntDiff++;
                if (currentIndex == indexFrom)
                    doLoop = false;
            }
            return cntDiff;
        }

        /// <summary>
        /// Steps back countItemsBefore slots, wrapping below 0 to capacity-1. For example, with
        /// capacity 3, two slots before 0 is 1.
        /// </summary>
        private int GetIndexBefore(int indexFrom, int countItemsBefore,  int capacity)
        {
            int indexBefore = indexFrom;
            for (int i = 0; i < countItemsBefore; i++)
            {
                indexBefore--;
                if (indexBefore < 0)
                    indexBefore = capacity - 1;
            }
            return indexBefore;
        }

        private int GetStartIndex(int indexPosition, int cntEntries, int capacity)
        {
            int startIndex = GetIndexBefore(indexPosition, cntEntries - 1, capacity);
            return startIndex;
        }

        /// <summary>
        /// Any index at or past the last slot wraps to 0. This includes the -1 sentinel only when
        /// capacity is 0, so the first Add normally lands on slot 0.
        /// </summary>
        private int GetNextIndex(int index, int capacity)
        {
            if (index >= capacity - 1)
                return 0;
            else
                return index + 1;
        }

        private int GetPreviousIndex(int index, int capacity)
        {
            if (index <= 0)
                return capacity - 1;
            else
                return index - 1;
        }
        #endregion
    }
}
