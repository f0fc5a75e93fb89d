namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Whether the ends themselves count as inside is for each implementation to decide.
    /// </summary>
    public interface IRange<T>
    {
        /// <summary>
        /// The start of the range
        /// </summary>
        T Start { get; }

        /// <summary>
        /// the end of the range
        /// </summary>
        T End { get; }

        /// <summary>
        /// Determines whether the given value is in the range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><b>true</b> if the value is within the range, <b>false</b> otherwise.</returns>
        bool Includes(T value);

        /// <summary>
        /// Determines whether the given range is in the range.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns><b>true</b> if the value is within the range, <b>false</b> otherwise.</returns>
        bool Includes(IRange<T> range);

    }
}
