/*
 * Drives composed actions by hand, calling Start once and then Update step by step, and checks run
 * order, weighted progress and whether a failed child ends a series.
 */
using System.Collections.Generic;
using BRIVETO.Action;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void SeriesRunsChildrenInOrderAndParallelWaitsForAllWithWeightedProgress()
    {
        var order = new List<string>();
        // Holds the master child's handle so the test can finish it later from outside the flow.
        ActionFunction pending = null;
        var flow = new SeriesAction(true)
            .AddChild(new ActionFunction(1, a => { order.Add("check"); a.Finish(); }))
            .AddChild(new ParallelAction()
                .AddChild(new ActionFunction(1, a => { order.Add("player"); a.Finish(); }))
                .AddChild(new ActionFunction(9, a => { order.Add("master"); pending = a; })))
            .AddChild(new ActionFunction(a => { order.Add("finish"); a.Finish(); }));

        flow.Start();
        // One update runs the first child and starts both parallel children. Value 11 is 1+1+9,
        // with the unweighted last child adding nothing. ValueDone 2 counts the two finished
        // weight-1 children.
        flow.Update();
        Assert.Equal(new[] { "check", "player", "master" }, order);
        Assert.Equal(11f, flow.Value);
        Assert.Equal(2f, flow.ValueDone);

        // The parallel step still waits on its pending weight-9 child, so the series is not done
        // yet.
        flow.Update();
        Assert.False(flow.IsDone);
        pending.Finish();
        flow.Update();
        Assert.Equal(new[] { "check", "player", "master", "finish" }, order);
        Assert.True(flow.IsDone && flow.Succeeded);
        Assert.Equal(11f, flow.ValueDone);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void AFailedChildStopsOnlyASeriesThatStopsOnFailure(bool stopOnFailure, bool lastRuns)
    {
        bool ran = false;
        var flow = new SeriesAction(stopOnFailure)
            .AddChild(new ActionFunction(1, a => a.Finish(false)))
            .AddChild(new ActionFunction(a => { ran = true; a.Finish(); }));

        flow.Start();
        flow.Update();
        Assert.True(flow.IsDone);
        // The failure leaves the series unsucceeded either way; the constructor flag decides only
        // whether the last child runs.
        Assert.False(flow.Succeeded);
        Assert.Equal(lastRuns, ran);
    }
}
