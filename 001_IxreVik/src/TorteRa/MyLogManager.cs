using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace TorteRa
{
    /// <summary>
    ///   Creates and manages instances of <see cref="LogWrapper" /> objects.
    /// </summary>
    public static class MyLogManager
    {
        /// <summary>
        /// 与 Microsoft.Extensions.Logging.ILoggerFactory 挂链接
        /// </summary>
        public static ILoggerFactory Factory;

        /// <summary>
        /// Each call creates a new LogWrapper; nothing is cached, so the same name yields separate
        /// instances.
        /// </summary>
        public static LogWrapper GetLogger(string loggerName, bool checkName = true)
        {
            return new LogWrapper(loggerName);
        }

        /// <summary>
      ///   Creates a logger named after the current class.
      /// </summary>
      /// <typeparam name="T">The <see cref="Type" /> whose name to use for the logger.</typeparam>
      /// <returns>The <see cref="LogWrapper" />.</returns>
        public static LogWrapper GetCurrentClassLogger<T>()
        {
            // Uses the namespace-qualified type name, e.g. "TorteRa.MyTcpLogger".
            return GetLogger(typeof (T).FullName, false);
        }
        
        /// <summary>
        ///   Creates a logger named after the currently-being-initialized class.
        /// </summary>
        /// <returns>The <see cref="LogWrapper" />.</returns>
        /// <remarks>
        ///   This is a slow-running method. 
        ///   Make sure you're not doing this in a loop.
        /// </remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LogWrapper GetCurrentClassLogger()
        {
            // Skip 1 leaves out this method's own frame, so the frame is the caller. NoInlining
            // keeps this method as its own frame for that count to hold.
            var frame = new StackFrame(1, false);
            var method = frame.GetMethod();
            // GetMethod can return null; a fixed name is used then.
            if (method != null)
            {
                return GetLogger(method.DeclaringType.FullName, false);
            }
            return GetLogger("CurrentClassLogger",false);
        }

        private static void ValidCallingMethod(MethodBase callingMethod)
        {
            // Any instance method is rejected; only static callers pass.
            if (!callingMethod.IsStatic)
            {
                Debugger.Break();
                throw new Exception("只应当在静态函数中或者静态变量初始化时调用 MyLogManager 的方法. 否则Release版本在某些电脑中会出错, 而且性能比较差.");
            }
        }
    }
}
