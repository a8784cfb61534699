/// <summary>
/// Which loading screen UiLoading shows while GlobalFunction.LoadScene switches scenes.
/// </summary>
public enum LoadingBGType
{
	Normal,
	NVN,
}
