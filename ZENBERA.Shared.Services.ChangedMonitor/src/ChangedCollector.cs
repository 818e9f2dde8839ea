/*
 * Collects modified observable objects in one list reached through the shared Instance, which the
 * static constructor creates. Add ignores null and anything already present, HasChanged is true
 * while the list is non-empty, and Reset empties it.
 */
namespace ZENBERA.Shared.Services.ChangedMonitor
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Changed collector.
    /// </summary>
    public sealed class ChangedCollector
    {
        #region private fields

        /// <summary>
        /// Holds the items until Reset, so recorded objects stay referenced until then.
        /// </summary>
        private List<INotifyPropertyChanged> _collector = new List<INotifyPropertyChanged>();
        private static readonly ChangedCollector _instance;

        #endregion private fields

        #region Constructors

        static ChangedCollector()
        {
            // Runs once, before Instance is first read.
            _instance = new ChangedCollector();
        }

        #endregion

        #region public Methods

        /// <summary>
        /// add。
        ///     value in _collector param for add function.
        /// </summary>
        /// <param name="item">add.</param>
        public void Add(INotifyPropertyChanged item)
        {
            if (item == null) return;

            // Contains compares with Equals in a linear scan, so adding the same object twice
            // leaves one entry.
            if (!this._collector.Contains(item))
            {
                this._collector.Add(item);
            }
        }

        /// <summary>
        /// Reset collector。
        ///     reset.
        /// </summary>
        public void Reset()
        {
            _collector.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Determines whether has changed.
        /// </summary>
        /// <value><c>true</c> if has changed; otherwise, <c>false</c>.</value>
        public bool HasChanged
        {
            get
            {
                // After adding two objects Count is 2, giving true; after Reset it is 0, giving
                // false.
                return _collector.Count > 0;
            }
        }

        /// <summary>
        /// get instance.
        /// </summary>
        public static ChangedCollector Instance
        {
            get { return _instance; }
        }

        #endregion

    }

}
