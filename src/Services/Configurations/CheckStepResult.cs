namespace fenrivo.Services.Configurations
{
    /// <summary>
    /// Represents a result of a check step applied on a <see cref="FileNameConfiguration"/>.
    /// </summary>
    public class CheckStepResult
    {
        /// <summary>
        /// The value indicating whether to stop checking.
        /// </summary>
        public bool Should_stop { get; }

        /// <summary>
        /// Pass true to end the remaining file name checks.
        /// </summary>
        public CheckStepResult(bool shouldStop)
        {
            // Set once at construction; the result cannot be changed afterwards.
            Should_stop = shouldStop;
        }
    }
}
