/*
 * Tests for RefCountedWrapper that use MyTestOb, a disposable that logs its creation, each use and
 * its disposal. Each test clones, clears, replaces or disposes wrappers and then calls Use on an
 * inner object it kept. Use logs an error when that object is already disposed, so the log output
 * shows when the inner object was released. TestGC instead leaves its wrappers undisposed and
 * forces a collection so finalization shows in the log.
 */
using System;

using TorteRa;
using IxreVik.Common;

namespace IxreVik.Common.Test
{
    public class TestRefCountedWrapper
    {
        static LogWrapper log = MyLogManager.GetLogger("IxreVik.Common.Test.TestRefCountedWrapper", true);

        private static readonly RefCountedWrapper<MyTestOb> mainData = new RefCountedWrapper<MyTestOb>();
        private static readonly RefCountedWrapper<MyTestOb> otherData = new RefCountedWrapper<MyTestOb>();

        static RefCountedWrapper<MyTestOb> TestForOkUse(int index)
        {
            // The clone is returned while the original wrapper is disposed by the using block, so
            // the caller only ever holds the clone.
            using (var rcw = new RefCountedWrapper<MyTestOb>(new MyTestOb(index)))
            {
                return rcw.Clone();
            }
        }

        public static void Test1()
        {
            log.Info($"Test1 - 全部使用完毕后, 自动释放内部对象");

            log.Info("Before TestForOkUse");
            MyTestOb? backupOb;
            using (var temp1 = TestForOkUse(102))
            {
                temp1.Inner?.Use();
                log.Info("After TestForOkUse");

                using (var temp2 = temp1.Clone())
                {
                    // temp3 is a using declaration, so it is disposed at the end of the enclosing
                    // block, before temp2 and then temp1.
                    using var temp3 = temp2.Clone();
                    temp3.Inner?.Use();

                    backupOb = temp3.Inner;
                    // backupOb keeps the object before Clear. After Clear, Inner is expected to be
                    // null, and an error is logged otherwise.
                    temp3.Clear();
                    if (temp3.Inner != null)
                    {
                        log.Error("temp3.Clear() fail.");
                    }
                }
            }

            log.Info("--全部释放完毕 1");
            // All three wrappers are disposed by this point, so the log shows whether object 102
            // has been disposed.
            backupOb?.Use(); // once out of 'using' self Dispose automatically
        }

        public static void Test1_2()
        {
            MyTestOb? ob = null;

            ob = new MyTestOb(103);
            // The test keeps its own reference to the object, so it can still call Use after the
            // wrapper is gone.
            using (new RefCountedWrapper<MyTestOb>(ob))
            {
                ob.Use();
            }

            log.Info("--全部释放完毕 1_2");
            ob.Use(); // once out of 'using' self Dispose automatically
        }

        public static void Test2()
        {
            log.Info($"Test2 - 测试全局对象不断指向新数据的情况");

            // mainData 为主对象, otherData 定期备份主对象数据
            // 偶尔遇到重写主对象, 但为了加快速度, 备份对象暂不同步 => mainData 自动创建一个新对象, 备份对象继续指向重写前的旧对象
            for (int i = 0; i < 100; i++)
            {
                mainData.Replace(new MyTestOb(i));
                // otherData is replaced with the mainData wrapper itself at i = 0, 10, …, 90, ten
                // times in all.
                if (i % 10 == 0)
                {
                    otherData.Replace(mainData);
                    otherData.Inner?.Use();
                }
            }

            // 主备对象均使用完毕后, 销毁
            var ob = mainData.Inner;
            // ob is read before both wrappers are disposed, so the Use call afterwards shows
            // through the log whether object 99 was released.
            mainData.Dispose();
            otherData.Dispose();

            ob?.Use();
        }

        public static void TestGC()
        {
            log.Info($"TestGC - 测试忘记调用 Dispose, GC 自动释放资源. (不推荐这么使用, 因为不能尽早释放资源, 这只是忘记手工释放后的一个保险措施而已.)");
            // The indexes -1, -2 and -3 are negative, so this test's objects stand apart from the
            // other tests' in the log. Each wrapper leaves scope without being disposed.
            for (int i = -1; i >= -3; i--)
            {
                var rcw = new RefCountedWrapper<MyTestOb>();
                rcw.Replace(new MyTestOb(i));
                rcw.Inner?.Use();
            }

            log.Info("GC.Collect()");
            // GC.Collect does not wait for finalizers, so the disposal lines may appear after this
            // call returns.
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Test object that logs its creation, each use and its first disposal, and marks itself
    /// disposed so a later Use can report misuse.
    /// </summary>
    class MyTestOb : IDisposable
    {
        static LogWrapper log = MyLogManager.GetLogger("IxreVik.Common.Test.MyTestOb", true);
        private bool _disposed;

        public int Index { get; set; }

        public MyTestOb(int index)
        {
            this.Index = index;
            log.Info($"Create MyTestOb, Index={this.Index}");
        }

        public void Use()
        {
            // After logging the error, Use still writes the debug line and never throws, so the
            // tests report misuse only through the log.
            if (_disposed)
            {
                log.Error($"Error Use MyTestOb, Index={this.Index}, _disposed==true");
            }

            log.Debug($"Use MyTestOb, Index={this.Index}");
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes disposal log only once, whether Dispose or the finalizer runs first.
            // The disposing argument does not change what happens.
            if (!_disposed)
            {
                log.Info($"-- Dispose MyTestOb, Index={this.Index}");

                _disposed = true;
            }
        }

        ~MyTestOb()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After an explicit Dispose the finalizer is suppressed, so it does not run for this
            // object.
            GC.SuppressFinalize(this);
        }
    }
}
