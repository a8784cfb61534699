/*
 * Switches the training screen between a training background and a normal background. The mode is
 * kept in a static flag, so it can be set before any instance exists. The first instance to wake
 * registers itself as Active. The static switch methods always update the flag, and toggle the two
 * background objects only when Active is set. InitUIData reapplies whichever mode is stored.
 */
using VelbeRio.Table;

public class UITrainControlBG : UIControl
{
	public UnityEngine.Camera camera2d;
    public UnityEngine.GameObject trainningBG;
    public UnityEngine.GameObject normalBG;

    public static bool isTrainning;

    public static UITrainControlBG Active = null;

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        if(isTrainning)
        {
            SwtichToTrainning();
        }
        else
        {
            SwitchToNormal();
        }
    }

    private void Awake()
    {
        // Only the first instance registers; later instances are not touched by the static switch
        // methods.
        if(Active == null)
        {
            Active = this;
        }
    }

    /// <summary>
    /// 进入普通模式
    /// </summary>
    public static void SwitchToNormal()
    {
        isTrainning = false;

        if(Active != null)
        {
            Active.trainningBG.SetActive(false);
            Active.normalBG.SetActive(true);
        }
    }

    /// <summary>
    /// 进入训练
    /// </summary>
    public static void SwtichToTrainning()
    {
        isTrainning = true;

        if(Active != null)
        {
            Active.trainningBG.SetActive(true);
            Active.normalBG.SetActive(false);
        }
    }

    public override void ReleaseMemory()
    {
        base.ReleaseMemory();
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

	public void EnableCamera(bool isEnable)
	{
		camera2d.enabled = isEnable;
	}
}
