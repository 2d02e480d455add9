using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class SceneTests
    {
        [Fact]
        public void StartSceneRunsTheStateMachine()
        {
            TestWorld.Reset();
            TestWorld.StartServers();
            TestWorld.BuildScene();
            FrameRunner.Step();
            Assert.NotNull(MSingletonBehaviour<MGlobalController>.mInstance);
            Assert.NotEqual(GameStates.STATE_NONE, MGlobalController.CurrentState);
        }
    }
}
