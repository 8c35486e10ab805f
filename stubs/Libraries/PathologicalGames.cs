// Stand-in for the PathologicalGames namespace (the PoolManager pooling plugin): the game only names
// the namespace in a using directive, so it holds one empty type.
namespace PathologicalGames
{
	public static class PoolManager { }
}
