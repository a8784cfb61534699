/// <summary>
/// Explore icon state of one foothold, gathered by SlgManager.CheckExploreIconNew for the PvE
/// tutorial.
/// </summary>
public class FhExploreIcon
{
	public int fhId;
	public bool isShow;
	public UiSlgBaseManager.ExploreIconType showType;
}
