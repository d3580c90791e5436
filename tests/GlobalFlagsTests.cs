/*
 * Checks the global-flag store: it starts empty, survives a save and a restart through the
 * GlobalFlag file, and merging a second table picks values per flag. Table builds FlagTableData
 * and Value reads the live data back through a fresh FlagTable.
 */
using System.IO;
using UnityEngine;
using ViNoToolkit;
using Xunit;

public class GlobalFlagsTests : SceneTest
{
	/// <summary>
	/// Reads pairs as name then value, so the array length must be even; an odd length indexes past
	/// the end.
	/// </summary>
	static FlagTableData Table(params string[] pairs)
	{
		FlagTable t = ScriptableObject.CreateInstance<FlagTable>();
		for (int i = 0; i < pairs.Length; i += 2) t.SetStringValue(pairs[i], pairs[i + 1]);
		return new FlagTableData { flags = t.flags, stringValues = t.stringValues };
	}

	static string Value(string name)
	{
		FlagTable t = ScriptableObject.CreateInstance<FlagTable>();
		// Names that are absent come back null, which the merge test asserts.
		t.Load(GlobalFlagsManager.globalFlagsData);
		return t.GetStringValue(name);
	}

	[Fact]
	public void GlobalFlagsStartEmptyAreSavedAndLoadBackAtTheNextStart()
	{
		LocalSaveLoadManager local = Add<LocalSaveLoadManager>("Local");
		Add<GlobalFlagsManager>("GlobalFlags");
		EngineHost.Frame(2);
		Assert.Empty(GlobalFlagsManager.globalFlagsData.stringValues);

		GlobalFlagsManager.globalFlagsData = Table("GLOBAL_cg01", "1");
		local.Save(GlobalFlagsManager.CreateSaveGlobalsJob());
		EngineHost.Frame(2);
		Assert.True(File.Exists(Path.Combine(data, "HB", "GlobalFlag")));

		// The reset drops the engine state, and nulling the static data makes the restart read the
		// flags back from disk.
		EngineHost.Reset();
		EngineHost.SetPersistentDataPath(data);
		GlobalFlagsManager.globalFlagsData = null;
		Add<LocalSaveLoadManager>("Local");
		Add<GlobalFlagsManager>("GlobalFlags");
		EngineHost.Frame(2);
		Assert.Equal("1", Value("GLOBAL_cg01"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MergeKeepsLocalFlagsAndTakesNewOrUnlockedGlobalOnes()
	{
		GlobalFlagsManager.globalFlagsData = Table("GLOBAL_a", "0", "GLOBAL_b", "1", "name", "Hiyoko");
		// Traced: a goes 0 to 1 and b stays 1, so "1" wins either way; c is new and taken; d has
		// an empty value and other lacks the GLOBAL_ prefix, so neither is added.
		GlobalFlagsManager.MergeIntoGlobalData(Table("GLOBAL_a", "1", "GLOBAL_b", "0", "GLOBAL_c", "2", "GLOBAL_d", "", "other", "9"));

		Assert.Equal("1", Value("GLOBAL_a"));
		Assert.Equal("1", Value("GLOBAL_b"));
		Assert.Equal("2", Value("GLOBAL_c"));
		Assert.Equal("Hiyoko", Value("name"));
		Assert.Null(Value("GLOBAL_d"));
		Assert.Null(Value("other"));
	}
}
