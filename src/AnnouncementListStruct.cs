/// <summary>
/// Holds one announcement's Id, Text and Link, each copied from the same-named LitJson key and cast
/// to string.
/// </summary>
public struct AnnouncementListStruct
{
	public string Id;		//ID
	public string Text;		//公告内容
	public string Link;		//公告链接

	/********************************************/

	/***
	 * 从json数据中初始化struct
	 */
	public void InitFromJason(LitJson.JsonData data)
	{
		Id = (string)data["Id"];
		Text = (string)data["Text"];
		Link = (string)data["Link"];
	}
}
