namespace IxreVik.Common.MyLogWrapper
{
    /// <summary>
    /// 关于 rust 的 log api 中, "level" 的定义:
    /// 
    /// #[repr(usize)]
    /// #[derive(Copy, Eq, Debug, Hash)]
    /// pub enum Level {
    ///     /// The "error" level.
    ///     ///
    ///     /// Designates very serious errors.
    ///     Error = 1, // This way these line up with the discriminants for LevelFilter below
    ///                // We can't use the Log enum for this so the discriminants line up.
    ///     /// The "warn" level.
    ///     ///
    ///     /// Designates hazardous situations.
    ///     Warn,
    ///     /// The "info" level.
    ///     ///
    ///     /// Designates useful information.
    ///     Info,
    ///     /// The "debug" level.
    ///     ///
    ///     /// Designates lower priority information.
    ///     Debug,
    ///     /// The "trace" level.
    ///     ///
    ///     /// Designates very low priority, often extremely verbose, information.
    ///     Trace,
    /// }
    /// </summary>
    public static class RustLogLevel
    {
        /// <summary>
        /// No constant is 0, and LogImp always produces one of these five values. Smaller numbers
        /// mean more severe messages, from Error = 1 to Trace = 5, matching the Rust Level
        /// discriminants quoted above.
        /// </summary>
        public const int Error = 1;
        public const int Warn = 2;
        public const int Info = 3;
        public const int Debug = 4;
        public const int Trace = 5;
    }
}
