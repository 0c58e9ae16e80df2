using System;

namespace Constants {
    /// <summary>
    /// Text pieces used when SQL statements are built by hand.
    /// </summary>
    public class StringConstants {
        /// <summary>
        /// The SQL string quote that SQLUtilities.ColumnValueFormat puts on both sides of a value.
        /// </summary>
        public const string charFieldLimiter = "'";

        /// <summary>
        /// Separates the values of an INSERT and the assignments of an UPDATE.
        /// </summary>
        public const string columnValueDelimiter = ", ";

        public StringConstants() {
        }
    }
}
