/// <summary>
/// 서버 결과용 데이터
/// </summary>
public class ActionResult : ActionParam
{
	public ActionResult() { }
	public ActionResult(object value) : base(value) { }
	
	/// <summary>
	/// A missing key makes the cast to int fail.
	/// </summary>
	public int GetInt(string name)
	{
		int intValue = Get<int>(name);
		return intValue;
	}
	
	/// <summary>
	/// A missing key or a null value gives an empty string.
	/// </summary>
	public string GetString(string name)
	{
		string strValue = Get<string>(name);
		return (null != strValue) ? strValue : string.Empty;
	}
};
