using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InterfaceTests
{
    [Fact]
    public void FpsDisplayShowsSmoothedFrameTime()
    {
        Engine.Clear();
        GameObject display = new GameObject("Fps") { activeSelf = false };
        Text text = display.AddComponent<Text>();
        display.AddComponent<FpsDisplay>().interval = 0.5f;
        display.SetActive(true);
        for (int i = 0; i < 200; i++) Engine.Step(0.02f);
        Assert.Equal("20.0 ms (50 fps)", text.text);
    }
}
