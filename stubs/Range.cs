// Stand-in for the reader platform (Brimerel.MIP.Platform.Common), not the real platform.
namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// An inclusive range of values.
    /// </summary>
    /// <typeparam name="T">The type of the values.</typeparam>
    public class Range<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Range{T}" /> class.
        /// </summary>
        /// <param name="min">The lowest value.</param>
        /// <param name="max">The highest value.</param>
        public Range( T min, T max )
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Gets the lowest value.
        /// </summary>
        public T Min { get; }

        /// <summary>
        /// Gets the highest value.
        /// </summary>
        public T Max { get; }
    }
}
