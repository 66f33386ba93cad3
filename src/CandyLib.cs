// The game library's namespace, opened by Game.FloorsAndAssets.cs; nothing src/ uses is declared in it.
namespace CandyLib
{
}
