// Stand-in for 2D Toolkit's tk2dRuntime.TileMap namespace (tk2d): nothing of it is used, one placeholder keeps the namespace.
namespace tk2dRuntime.TileMap
{
	public static class BuilderUtil
	{
	}
}
