/// <summary>
/// Fade states; FadeIn is zero and so the default, while FadeNone is 2.
/// </summary>
public enum FadeState
{
	FadeIn,
	FadeOut,
	FadeNone,
}
