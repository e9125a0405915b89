/*
 * Tests that run the game's classes in this process and drive time through the host's frame loop.
 * The static constructor prepares shared state once: a fresh data folder, the SDK and the tables.
 * Frames turns frame counts into elapsed time, Children snapshots a transform's children, and
 * Printed captures what an action writes to the console. Views, the SDK and the logging switch are
 * shared by every test, so each test destroys the views it opens and puts the SDK back when it
 * changes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

// The game's classes called directly, in this process, with frames run through the stand-in's loop.
[Collection("engine")]
public class EngineTests
{
	/// <summary>
	/// GAME_DATA is set before OnStart and Init so that both calls see the new empty temporary
	/// folder.
	/// </summary>
	static EngineTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory("engine").FullName);
		PGSdk.OnStart();
		TableManager.Instance.Init();
	}

	/// <summary>
	/// Each step is 1/60 s, so Frames(30) advances half a second.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.RunFrame(1f / 60);
	}

	static List<Transform> Children(Transform parent)
	{
		// A list is taken so later additions or removals under the parent do not change it; the
		// asserts then compare transforms by reference.
		return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToList();
	}

	/// <summary>
	/// The finally block puts the real writer back even when the action throws, so a failing test
	/// does not silence the tests that follow.
	/// </summary>
	static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return writer.ToString();
	}

	/// <summary>
	/// Timeline in frames: a paper is active by frame 31, lower by 41, still a child at 126 (about
	/// 2.1 s) and gone by 151, while another paper is active.
	/// </summary>
	[Fact]
	public void TargetViewPapersFallAndAreDestroyedWhileNewOnesCome()
	{
		ViewBase view = UIManager.Instance.OpenView("target");
		Transform effect = view.FindGO("center/effect").transform;
		Frames(31);
		// The last child is taken as the newest paper.
		Transform paper = effect.GetChild(effect.childCount - 1);
		Assert.True(paper.gameObject.activeSelf);
		float y = paper.localPosition.y;
		Frames(10);
		Assert.True(paper.localPosition.y < y);
		Frames(85);
		Assert.Contains(paper, Children(effect));
		Frames(25);
		Assert.DoesNotContain(paper, Children(effect));
		Assert.Contains(Children(effect), p => p.gameObject.activeSelf);
		UIManager.Instance.DestroyView("target");
	}

	/// <summary>
	/// Opening and destroying once first checks that a second open starts the recommend button at
	/// scale 0 again and grows it back to 1 within 30 frames.
	/// </summary>
	[Fact]
	public void ReopenedViewReplaysTheRecommendTween()
	{
		UIManager.Instance.OpenView("target");
		UIManager.Instance.DestroyView("target");
		ViewBase view = UIManager.Instance.OpenView("target");
		Transform recommend = view.FindGO("center/recommendBtn").transform;
		Assert.Equal(0, recommend.localScale.x);
		Frames(30);
		Assert.Equal(1, recommend.localScale.x);
		UIManager.Instance.DestroyView("target");
	}

	/// <summary>
	/// Logging starts off. One input and a validate leave it off; three inputs, two commits and a
	/// validate turn it on. After that, opening the view and clicking vol each print a fixed line.
	/// </summary>
	[Fact]
	public void ModuleViewEventAndClickAreLoggedOnceLoggingIsOn()
	{
		Assert.Equal(string.Empty, Printed(() => DebugUtil.Log("hidden")));
		DebugUtil.CodeInput();
		DebugUtil.CodeValidate();
		Assert.Equal(string.Empty, Printed(() => DebugUtil.Log("hidden")));
		foreach (Action tap in new Action[] { DebugUtil.CodeInput, DebugUtil.CodeInput, DebugUtil.CodeInput, DebugUtil.CodeCommit, DebugUtil.CodeCommit })
			tap();
		DebugUtil.CodeValidate();
		ViewBase view = null;
		Assert.Equal("cccc", Printed(() => view = UIManager.Instance.OpenView("xinjiemian")).Trim());
		GameObject vol = view.FindGO("center/vol");
		Assert.Equal("bbbb", Printed(() =>
		{
			// Every click handler on the object is called directly with a new PointerEventData,
			// without going through an event system.
			foreach (IPointerClickHandler handler in vol.GetComponents<IPointerClickHandler>())
				handler.OnPointerClick(new PointerEventData());
		}).Trim());
	}

	/// <summary>
	/// The draw is random, so 50 rounds are run. A request larger than the count gives every index
	/// once; only the set is fixed, hence the sort.
	/// </summary>
	[Fact]
	public void RandomSomeGivesDistinctIndexesBelowTheCount()
	{
		for (int i = 0; i < 50; i++)
		{
			List<int> some = MathUtil.RandomSome(6, 4);
			Assert.Equal(4, some.Distinct().Count());
			Assert.All(some, index => Assert.InRange(index, 0, 5));
		}
		Assert.Equal(new[] { 0, 1, 2 }, MathUtil.RandomSome(3, 5).OrderBy(i => i));
	}

	[Fact]
	public void LanguageFollowsTheSystemAndFallsBackToTheKey()
	{
		LangUtil.SetLanguage(SystemLanguage.ChineseTraditional);
		Assert.Equal("最高分", LangUtil.GetText("best"));
		LangUtil.SetLanguage(SystemLanguage.English);
		Assert.Equal("Best", LangUtil.GetText("best"));
		// A key missing from the tables comes back as the key itself.
		Assert.Equal("nosuchkey", LangUtil.GetText("nosuchkey"));
	}

	[Fact]
	public void BannerPickFollowsTheWeightsInTheSystemLanguage()
	{
		// Banners a and b are in the system language and c is not, so only A and B may be picked.
		// With weights 3 and 1, A is expected 3000 times in 4000, and 2800..3200 allows ±200.
		string language = PGSdkUtil.GetLanguage().ToString();
		object[] banners =
		{
			new Dictionary<string, object> { ["ads_id"] = "a", ["language"] = language, ["ads_desc"] = "A" },
			new Dictionary<string, object> { ["ads_id"] = "b", ["language"] = language, ["ads_desc"] = "B" },
			new Dictionary<string, object> { ["ads_id"] = "c", ["language"] = "Other", ["ads_desc"] = "C" },
		};
		PGAdManager manager = new PGAdManager();
		manager.ReadBannerAds(new List<string> { "a,3", "b,1", "c,5" }, banners);
		var picks = Enumerable.Range(0, 4000).Select(i => PGAdManager.GetLocalAds().desc).GroupBy(d => d).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(new[] { "A", "B" }, picks.Keys.OrderBy(k => k));
		Assert.InRange(picks["A"], 2800, 3200);
		// With only c listed, no banner matches the language and the pick is null.
		manager.ReadBannerAds(new List<string> { "c,5" }, banners);
		Assert.Null(PGAdManager.GetLocalAds());
		// OnStart is run again so later tests start from a freshly set up SDK.
		PGSdk.OnStart();
	}

	/// <summary>
	/// With two actions added, the expected counts (0, 2) mean the later action replaces the
	/// earlier one and runs once for each ad.
	/// </summary>
	[Fact]
	public void VideoAdRunsOnlyTheLastFinishActionOncePerAd()
	{
		int first = 0, second = 0;
		PGSdk.AddAdFinishAction(() => first++);
		PGSdk.AddAdFinishAction(() => second++);
		PGSdk.ShowAd(PGSdkAdsType.VideoAds);
		PGSdk.ShowAd(PGSdkAdsType.VideoAds);
		Assert.Equal((0, 2), (first, second));
	}

	[Fact]
	public void QrCodeReadsBackAsTheShareLink()
	{
		string link = PGSdk.GetShareUrl();
		// The QR image is encoded to PNG, loaded back with ImageSharp and decoded with ZXing.
		using (Image<Rgba32> image = SixLabors.ImageSharp.Image.Load<Rgba32>(PGSdk.GenQrCode(link, 256, 256, true).EncodeToPNG()))
		{
			// RGBA uses 4 bytes per pixel, so 256 × 256 × 4 = 262144 bytes.
			byte[] pixels = new byte[256 * 256 * 4];
			image.CopyPixelDataTo(pixels);
			LuminanceSource source = new RGBLuminanceSource(pixels, 256, 256, RGBLuminanceSource.BitmapFormat.RGBA32);
			Assert.Equal(link, new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text);
		}
	}
}
