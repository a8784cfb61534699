/// <summary>
/// Holds one server entry as strings. InitFromJason copies seven LitJson keys into the fields, and
/// ServerZone is read from the "ZoneName" key rather than a same-named one. Every value, the port
/// included, is cast to string and not parsed.
/// </summary>
public struct ServerListStruct
{
	public string ServerZone;
	public string ServerId;
	public string ServerName;
	public string ServerIp;
	public string ServerPort;
	public string AnnouncementArea;
	public string ServerState;

	/********************************************/

	/***
	 * 从json数据中初始化struct
	 */
	public void InitFromJason(LitJson.JsonData data)
	{
		ServerZone = (string)data["ZoneName"];
		ServerId = (string)data["ServerId"];
		ServerName = (string)data["ServerName"];
		ServerIp = (string)data["ServerIp"];
		ServerPort = (string)data["ServerPort"];
		AnnouncementArea = (string)data["AnnouncementArea"];
		ServerState = (string)data["ServerState"];
	}
}
