// Stand-in for the Prime31 plug-ins' namespace: AchievementsScreen.cs has `using Prime31;` but uses
// nothing from it. A namespace is only seen by the compiler when it holds a type, hence this one.
namespace Prime31
{
	internal static class NamespaceHolder
	{
	}
}
