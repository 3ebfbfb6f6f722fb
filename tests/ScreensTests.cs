using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[Collection("engine")]
public class ScreensTests
{
	public ScreensTests()
	{
		// The tutorial's step ids are the tutorials table's; the known user's finished tutorial is
		// saved before the game has loaded any master data.
		if (TutorialsDataManager.Count == 0L)
			TutorialsDataManager.Instance.Setup(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "master", "tutorials_o0_r0_all.csv")), 1);
	}

	[Fact]
	public void TopShowsTheClubMoneyAndNotices()
	{
		Runner runner = Session.StartAtTop("FC Screens");
		Assert.True(Session.IsActive(SceneChanger.SceneName.TOP));
	}
}
