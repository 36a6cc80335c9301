using Xunit;

namespace Gecko.Tests
{
    public class LiveViewTests : IClassFixture<RecorderFixture>
    {
        readonly RecorderFixture _rec;
        public LiveViewTests(RecorderFixture rec) { _rec = rec; }

        [Fact]
        public void ConnectingTwoCamerasCountsFramesOnBoth()
        {
            _rec.Connect(2);
            Assert.True(_rec.Form.m_RInfo[0].NumAcquiredFrames > 2);
            Assert.True(_rec.Form.m_RInfo[1].NumAcquiredFrames > 2);
        }
    }
}
