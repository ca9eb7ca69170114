using System.IO;
using Xunit;

// The engine is static: tests run one at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	/// <summary>A fresh engine with the example's prefabs and scenes, saving under a new folder.</summary>
	public static string Fresh() {
		string dir = Directory.CreateTempSubdirectory("game-test").FullName;
		World.Register(dir);
		return dir;
	}
}
