using MiniGame;
using Xunit;

/// <summary>
/// The daily training score: each scored hit of a mini-game is computed and recorded by the
/// game's MiniGameRecorder, and the record goes to the server with the save.
/// </summary>
public class MenusTests
{
    [Fact]
    public void DailyTrainingHitsAreScoredAndRecordedForTheSave()
    {
        MiniGameRecorder recorder = MiniGameRecorder.GetInstance();
        recorder.SetGameType(MiniGameDefine.GameType.TYPE_FLICK);
        recorder.SetDailyTrainingGames("turn-1");

        // Base and combo points, doubled by a chance ball of rate 2.
        Assert.Equal(30, recorder.CalcScore(10, 5, 3, 4, 2, 2));
        Assert.Equal(7, recorder.CalcScore(5, 2, 1, 2, 1, 1));
        recorder.AddScore(30);
        recorder.AddScore(7);

        Assert.Equal(2, recorder.GetDailyTrainingResults().Count);
        DailyTrainingResult first = recorder.GetDailyTrainingResults()[0];
        Assert.Equal(30, first.earn_point);
        Assert.Equal(3, first.combo_count);
        Assert.Equal(4, first.evaluation);
        Assert.Equal(2, first.chance_ball_rate);
        Assert.Contains("\"earn_point\":30", recorder.GetDailyTrainingResultsText());
        Assert.Equal(37, recorder.GetRank());
        Assert.Equal("TYPE_FLICK", recorder.GetRankKey());
        Assert.Equal("turn-1", recorder.GetDailyTrainingGames());

        // The server's next turn starts a new record.
        recorder.SetDailyTrainingGames("turn-2");
        Assert.Empty(recorder.GetDailyTrainingResults());
        Assert.Equal(0, recorder.GetRank());
    }
}
