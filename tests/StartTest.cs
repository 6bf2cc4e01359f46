using Xunit;

public class StartTest
{
    [Fact]
    public void SessionLoadsASceneAndShowsIt()
    {
        var play = new Play("pref UltraRampAvailCash 700", "load CharSelection", "wait 0.1", "show");
        Assert.Contains("scene CharSelection", play.Lines);
        Assert.Contains("text HorizontalScrollSnap.toalCash = 700", play.Lines);
        Assert.Contains("active HorizontalScrollSnap", play.Lines);
        Assert.DoesNotContain(play.Lines, l => l.StartsWith("error"));
    }
}
