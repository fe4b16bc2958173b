/// <summary>
/// Fills its UILabel with the shop package goods count for index, but only when the Shop GUI script
/// object is available.
/// </summary>
public class LocalizeValue : UnityEngine.MonoBehaviour
{
    public int index = 0;
    public string unitName = string.Empty;

    // Use this for initialization
    void Start()
    {
        UnityEngine.Transform scriptObj = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Shop);
        if(scriptObj != null)
        {
            this.GetComponent<UILabel>().text = scriptObj.GetComponent<UI_Shop>().GetPackageGoodsCount(this.index);
        }
    }
}
