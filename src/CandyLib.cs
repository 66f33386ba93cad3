// The game library's namespace, opened by Game.6.cs; nothing src/ uses is declared in it.
namespace CandyLib
{
}
