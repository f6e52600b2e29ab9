using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    // The loose effect scripts' preview scenes run their effects over frames.
    public class EffectPreviewTests : System.IDisposable
    {
        public void Dispose() => Engine.ThrowOnException = false;

        // The gems are hidden one after another, 0.1 s apart, each playing its crash particles.
        [Fact]
        public void LineBoosterCrashPreviewExplodesItsGemsInTurn()
        {
            Engine.ThrowOnException = true;
            Boot.Start("hv_crash_test");
            var objs = Object.FindObjectOfType<hv_crash_test>().objs;
            Engine.RunFrames(8);
            Assert.False(objs[0].GetComponent<Renderer>().enabled);
            Assert.True(objs[0].GetComponentInChildren<ParticleSystem>().isPlaying);
            Assert.True(objs[1].GetComponent<Renderer>().enabled);
            Engine.RunFrames(12);
            Assert.All(objs, o => Assert.True(o.GetComponentInChildren<ParticleSystem>().isPlaying));
            Assert.All(objs, o => Assert.False(o.GetComponent<Renderer>().enabled));
        }
    }
}
