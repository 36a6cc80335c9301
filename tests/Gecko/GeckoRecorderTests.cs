/*
 * Checks that a recorder destroyed explicitly and later finalized leaves a second, live recorder
 * usable: after forced collection and finalizers, the second must still initialise.
 */
using System;
using System.Runtime.CompilerServices;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests
{
    public class GeckoRecorderTests
    {
        [Fact]
        public void DestroyedRecorderIsNotDestroyedAgainWhenFinalized()
        {
            CreateAndDestroyRecorder();
            var next = new GeckoRecorder();
            Assert.True(next.Create());
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(next.Init(IntPtr.Zero));
            next.Destroy();
        }

        /// <summary>
        /// NoInlining keeps the first recorder local to this frame, so it is unreachable once the
        /// call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CreateAndDestroyRecorder()
        {
            var recorder = new GeckoRecorder();
            Assert.True(recorder.Create());
            recorder.Destroy();
        }
    }
}
